/*
 * Keeps a stack of inactive instances of one prefab, parented under this object, and hands them
 * out on demand. Start pre-creates initialCount instances. Obtain pops the most recently freed
 * one, or instantiates a new one when the stack is empty, then positions it and sends it
 * "Obtained" with this pool. Free sends "Freed", deactivates and reparents the object and pushes
 * it back. Obtain and Free need Start to have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool : MonoBehaviour {
  public GameObject prefab;
  public int initialCount = 50;

  private List<GameObject> freeList;

	void Start () {
    freeList = new List<GameObject>();

    // Create initial instances
    for (int i = 0; i < initialCount; ++i) {
      GameObject obj = Instantiate(prefab) as GameObject;
      obj.transform.parent = transform;

      obj.SetActive(false);
      freeList.Add(obj);
    }
	}

  public GameObject Obtain(Vector3 position) {
    int lastIndex = freeList.Count - 1;
    GameObject go;

    // Taking from the end of the list makes removal cheap.
    if (lastIndex >= 0) {
      go = freeList[lastIndex];
      freeList.RemoveAt(lastIndex);

      go.SetActive(true);
    } else {
      // When the stack is empty the pool grows; a fresh instance is already active.
      go = Instantiate(prefab) as GameObject;
      go.transform.parent = transform;
    }

    // Spawn the object at the specified position
    go.transform.position = position;

    // Inform the gameObject that it has been obtained
    go.SendMessage("Obtained", this, SendMessageOptions.DontRequireReceiver);

    return go;
  }

  public void Free(GameObject go) {
    go.SendMessage("Freed", this, SendMessageOptions.DontRequireReceiver);

    go.SetActive(false);
    go.transform.parent = transform;

    // The freed object is the next one Obtain returns.
    freeList.Add(go);
  }

}
