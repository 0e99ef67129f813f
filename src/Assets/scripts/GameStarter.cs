using UnityEngine;

public class GameStarter : MonoBehaviour {
	// Update is called once per frame
	void Update () {
	  // Held buttons count, so the load is requested every frame until the scene changes.
	  if (Input.GetMouseButton(0)) {
      Application.LoadLevel("Factory");
	  }
	}
}
