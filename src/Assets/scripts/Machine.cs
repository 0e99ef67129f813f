/*
 * Spawns a random junk prefab at this position every 3 to 10 seconds and gives it a small random
 * push.
 */
using UnityEngine;
using System.Collections;

public class Machine : MonoBehaviour {
  // Use this for initialization
  void Start () {
    StartCoroutine(ProduceJunkCo());
    
  }

  IEnumerator ProduceJunkCo() {
    yield return new WaitForSeconds(Random.Range(3f,10f));
    // The integer Range excludes its upper bound, so the prefabs are junk1 through junk7.
    GameObject junk = Instantiate(Resources.Load("junk"+Random.Range(1,8).ToString())) as GameObject;
    junk.transform.position = transform.position;
    junk.GetComponent<Rigidbody2D>().AddForce(Random.insideUnitCircle * 100);
    // Each spawn starts the next wait as a new coroutine.
    StartCoroutine(ProduceJunkCo());
  }
	

	void Update () {
	  
	}
}
