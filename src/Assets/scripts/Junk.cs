/*
 * Makes junk react to triggers. Anything other than level geometry or other junk knocks it away
 * with a random spin, while overlapping geometry stops it dead.
 */
using UnityEngine;

public class Junk : MonoBehaviour {

  void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

  void OnTriggerEnter2D(Collider2D other) {

    if (other.gameObject.tag != "Geometry" && other.gameObject.tag != "junk") {
      // The push is 100 times the offset between the two centres, so it grows with that distance.
      gameObject.GetComponent<Rigidbody2D>().AddForce((transform.position - other.transform.position) * 100);
      gameObject.GetComponent<Rigidbody2D>().AddTorque(Random.Range(0f, 100f));
    } else if (other.gameObject.tag == "Geometry") {
      gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
      gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;
    } 

  }

  void OnTriggerStay2D(Collider2D other) {

    // Zeroing every frame of contact keeps the junk still for as long as it overlaps geometry.
    if (other.gameObject.tag == "Geometry") {
      gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
      gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;
    }

  }
}
