/*
 * Shows a progress value by setting this object's X scale and tinting an Image from a gradient. It
 * also sends the value to each object tagged "ProgressReactive" found at Start, as an
 * "UpdateStressFactor" message. AddToProgress accumulates through SetProgress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {
  public Image bar;
  public Gradient colorProgress;

  private float progress = 0.0f;
  private GameObject[] progressReactiveObjs;

  void Start() {
    progressReactiveObjs = GameObject.FindGameObjectsWithTag("ProgressReactive");

    SetProgress(this.progress);
  }

  public void SetProgress(float progress) {
    // Only the upper bound is capped at 1; negative values pass through.
    this.progress = progress > 1.0f ? 1.0f : progress;
    gameObject.transform.localScale = new Vector3(this.progress, gameObject.transform.localScale.y, gameObject.transform.localScale.z);
    bar.color = colorProgress.Evaluate(this.progress);

    foreach (GameObject go in progressReactiveObjs) {
      // Sends the argument, not the capped field: SetProgress(1.4) scales to 1 but sends 1.4.
      go.SendMessage("UpdateStressFactor", progress);
    }
  }

  public void AddToProgress(float add) {
    SetProgress(progress + add);
  }

}
