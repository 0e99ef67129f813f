/*
 * Shows one message on three child Text objects for a given time, then blanks and hides them. Each
 * Announce call starts its own coroutine, so several calls run side by side without cancelling one
 * another.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Announcement : MonoBehaviour {
  GameObject[] textContainer;
  float wobbleSpeed = 100;
  float offsetDistance = 10; 
  float offset;
  Vector3[] startPos;

  // Use this for initialization
  void Start () {
    // The first three children are taken in order, and fewer than three children makes GetChild
    // throw.
    textContainer = new GameObject[] {
      transform.GetChild(0).gameObject,
      transform.GetChild(1).gameObject,
      transform.GetChild(2).gameObject
    };

    startPos = new Vector3[] {
      textContainer[0].transform.position,
      textContainer[1].transform.position,
      textContainer[2].transform.position
    };
	}
	
  // Update is called once per frame
  void Update () {
  }

  public void Announce(string text, float displayDuration) {
    StartCoroutine(AnnounceCo(text, displayDuration));
  }

  IEnumerator AnnounceCo(string text, float displayDuration) {
    // The children are looked up again here, so the coroutine does not depend on Start having
    // filled the array.
    textContainer = new GameObject[] {
      transform.GetChild(0).gameObject,
      transform.GetChild(1).gameObject,
      transform.GetChild(2).gameObject
    };

    foreach (var go in textContainer) {
      go.GetComponent<Text>().text = text;
      go.SetActive(true);
    }

    yield return new WaitForSeconds(displayDuration);
    // Each coroutine clears and hides all three children when its own wait ends, even if a later
    // call has put new text there since.
    foreach (var go in textContainer) {
      go.GetComponent<Text>().text = string.Empty;
      go.SetActive(false);
    }
  }

  IEnumerator AnnounceTest(string text, float displayDuration){
    Announce(text,displayDuration);
    return null;
  }
}
