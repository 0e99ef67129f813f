/*
 * Colors a light and the radius sprite of its first child. The radius either holds at the color's
 * alpha or pulses between 0 and that alpha, and Game drives both through ColorChange and
 * ColorFlash.
 */
using UnityEngine;

public class Licht : MonoBehaviour {

  GameObject lichtradius;
  SpriteRenderer rend;
  SpriteRenderer rendLichtradius;
  float timeOffset;
  float maxAlpha;
  float frequency = -1;

  // Use this for initialization
  void Start () {
    lichtradius = transform.GetChild(0).gameObject;
    rend = GetComponent<SpriteRenderer>();
    rendLichtradius = lichtradius.GetComponent<SpriteRenderer>();
    // A random phase keeps separate lights from pulsing in step.
    timeOffset = Random.Range(-Mathf.PI/10,Mathf.PI/10);
  }
  
  // Update is called once per frame
  void Update () {
    // A frequency of -1 means steady; otherwise PingPong climbs and falls between 0 and maxAlpha
    // at the given rate.
    rendLichtradius.color = new Color(rendLichtradius.color.r, rendLichtradius.color.g, rendLichtradius.color.b, (frequency != -1)
      ? Mathf.PingPong(Time.time * frequency + timeOffset, maxAlpha)
      : maxAlpha);
  }

  void ColorChange(Color c) {
    maxAlpha = c.a;

    rend.color = c;
    // Update replaces this 0.5 alpha on the next frame.
    rendLichtradius.color = new Color(c.r, c.g, c.b, 0.5f);
  }

  void ColorFlash(float frequency) {
    this.frequency = frequency;
  }
}
