/*
 * Pulses a sprite's alpha with a sine wave whose speed and midpoint rise with a stress factor from
 * 0 to 1, set through the Progressed message.
 */
using UnityEngine;

public class GlowController : MonoBehaviour
{
  public float glowVariation = 0.2f;
  public float glowCycleLengthMax = 2.0f;
  public float glowCycleLengthMin = 0.2f;

  SpriteRenderer sprRenderer;

  float glowCenterMin;
  float glowCenterMax;

  public float stressFactor = 0;

	// Use this for initialization
	void Start () {
    sprRenderer = GetComponent<SpriteRenderer>();

    // This keeps center ± variation within 0 to 1; with 0.2, the center ranges from 0.2 to 0.8.
    glowCenterMin = glowVariation;
    glowCenterMax = 1 - glowVariation;
	}

  void Progressed(float progress) {
    UpdateStressFactor(progress);
  }

  void UpdateStressFactor(float stressFactor) {
    this.stressFactor = stressFactor;
  }
	
	// Update is called once per frame
	void Update () {
    var glowCycleLength = Mathf.Lerp(glowCycleLengthMax, glowCycleLengthMin, stressFactor);
    var glowCenter = Mathf.Lerp(glowCenterMin, glowCenterMax, stressFactor);

    var color = sprRenderer.color;
    // The period is 2 * glowCycleLength seconds, which with the defaults is 4 s at stress 0 and
    // 0.4 s at stress 1.
    color.a = glowCenter + Mathf.Sin(Time.time * Mathf.PI * (1/glowCycleLength)) * glowVariation;

    sprRenderer.color = color;
  }
}
