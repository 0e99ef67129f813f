/*
 * Fades a UI image in, holds it, then fades it out whenever a Hurt or Death message arrives.
 * Attacked records the time and lays the attack, sustain and decay phases end to end, and Update
 * measures the time since then to pick the phase and its alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackFeedback : MonoBehaviour {

  public float attackTime = 0.05f;
  public float sustainTime = 0.1f;
  public float decayTime = 0.2f;


  /// <summary>
  /// Starting far in the past keeps the first frames outside any animation, so the image stays
  /// transparent.
  /// </summary>
  float lastAttackedTime = -10000;
  float fullAnimationTime;
  float attackStart;
  float attackEnd;
  float sustainStart;
  float sustainEnd;
  float decayStart;
  float decayEnd;

  Image image;
  Color originalColor;

  void Attacked() {
    lastAttackedTime = Time.time;

    // With the defaults, 0.05 + 0.1 + 0.2 makes the flash last 0.35 seconds.
    fullAnimationTime = attackTime + sustainTime + decayTime;

    attackStart = 0;
    attackEnd = attackTime;
    sustainStart = attackTime;
    sustainEnd = sustainStart + sustainTime;
    decayStart = sustainEnd;
    decayEnd = decayStart + decayTime;

    sustainStart = attackTime;
  }

  void Hurt() {
    Attacked();
  }

  void Death() {
    Attacked();
  }

  // Use this for initialization
  void Start () {
    image = GetComponent<Image>();
    originalColor = image.color;
  }
	
  // Update is called once per frame
  void Update () {
    float t = Time.time - lastAttackedTime;

    if (t < fullAnimationTime) {
      image.gameObject.SetActive(true);
      Color c = originalColor;

      if (t < attackEnd) {
        float lt = (t - attackStart) / (attackEnd - attackStart);
        c.a = Mathf.SmoothStep(0, originalColor.a, lt);
      }
      else if (t < sustainEnd) {
        // Do not modify alpha
      }
      else {
        // With the defaults, t = 0.25 gives lt = (0.25 - 0.15) / 0.2 = 0.5, so alpha is halfway
        // back toward zero.
        float lt = (t - decayStart) / (decayEnd - decayStart);
        c.a = Mathf.SmoothStep(originalColor.a, 0, lt);
      }

      image.color = c;
    }
    else {
      // Outside the animation the alpha is forced to 0; the object is not deactivated.
      Color c = originalColor;
      c.a = 0;

      image.color = c;
    }
  }
}
