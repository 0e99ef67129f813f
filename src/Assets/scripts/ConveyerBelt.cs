using UnityEngine;

public class ConveyerBelt : MonoBehaviour {
  float conveyerBeltSpeed = 5;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }

  void OnTriggerStay2D(Collider2D other) {
    string otherTag = other.tag;

    if (otherTag == "Player" || otherTag == "Enemy" || otherTag == "Zombie") {
      // Pushes along the belt's rotated up vector at 5 units per second, every frame the object
      // stays inside.
      other.gameObject.transform.Translate(transform.rotation * (Vector3)Vector2.up * Time.deltaTime * conveyerBeltSpeed);
    }
  }
}
