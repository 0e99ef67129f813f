/*
 * Jitters the main camera around its starting position for a short time. Shake takes a strength
 * from 0 to 1, and pressing Space triggers a full shake.
 */
using UnityEngine;
using System.Collections;
 
public class CameraShake : MonoBehaviour
{
  public float minMagnitude = 0.04f;
  public float maxMagnitude = 0.2f;

  float duration = 0.1f;
  float magnitude = 0.1f;

  // Use this for initialization
  void Start () {
	}
	
	// Update is called once per frame
	void Update () {
    if (Input.GetKeyDown(KeyCode.Space)) {
      Shake(1);
    }
  }

  void Shake(float magnitude) {
    // The argument is a fraction from 0 to 1; for example, 0.4 gives 0.04 + 0.4 * 0.16 = 0.104.
    this.magnitude = Mathf.Lerp(minMagnitude, maxMagnitude, magnitude);
    StartCoroutine(ShakeCo());
  }
 
  IEnumerator ShakeCo() {
    float elapsed = 0.0f;

    Vector3 originalCamPos = Camera.main.transform.position;
     
    while (elapsed < duration)
    {       
      elapsed += Time.deltaTime;          
 
      float percentComplete = elapsed / duration;         
      // The shake stays at full strength for the first 75% of the duration, then fades linearly;
      // at 87.5%, 4 * 0.875 - 3 = 0.5 gives a damper of 0.5.
      float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);
 
      // map value to [-1, 1]
      float x = Random.value * 2.0f - 1.0f;
      float y = Random.value * 2.0f - 1.0f;
      x *= magnitude * damper;
      y *= magnitude * damper;
 
      Camera.main.transform.position = originalCamPos + new Vector3(x, y, originalCamPos.z);
         
      yield return null;
    }                
    // Restoring the recorded position means the shake leaves no drift.
    Camera.main.transform.position = originalCamPos;
  }
}
