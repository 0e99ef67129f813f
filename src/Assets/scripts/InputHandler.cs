/*
 * Turns mouse position and buttons into movement and action messages. Each frame, the mouse offset
 * from this object's screen position sets the direction and its length chooses acceleration or
 * deceleration, and button presses send Attack, FinishAttack and Dash.
 */
using UnityEngine;

public class InputHandler : MonoBehaviour {
  public int attackMouseButton = 0;
  public int dashMouseButton = 1;

  public float minMouseDistance = 10;
  public float maxMouseDistance = 100;

  float minMouseDistanceSqr = 100;

  // Use this for initialization
  void Start () {
    minMouseDistanceSqr = minMouseDistance * minMouseDistance;
  }

  void HandleMotionInput() {
    // The comparison happens in screen pixels, so both distance limits are in pixels.
    var screenPointPos = Camera.main.WorldToScreenPoint(transform.position);

    Vector2 cameraPointPos = screenPointPos;

    var mousePosition = (Vector2)Input.mousePosition;
    var mouseOffset = (mousePosition - cameraPointPos);

    var mouseDirection = mouseOffset.normalized;
    var mouseDistanceSqr = mouseOffset.sqrMagnitude;

    SendMessage("ChangeDirection", mouseDirection);

    // Recomputed every frame, so changes to minMouseDistance take effect at once.
    minMouseDistanceSqr = minMouseDistance * minMouseDistance;
    if (mouseDistanceSqr > minMouseDistanceSqr) {
      // This is a ratio of squared distances, so 50 pixels with a maximum of 100 gives 0.25, not
      // 0.5, and anything beyond 100 caps at 1.
      SendMessage("Accelerate", Mathf.Clamp(mouseDistanceSqr / (maxMouseDistance * maxMouseDistance), 0, 1));
    }
    else {
      SendMessage("Decelerate");
    }
  }

  void HandleActionInput() {
    if (Input.GetMouseButtonDown(attackMouseButton)) {
      SendMessage("Attack");
    }

    if (Input.GetMouseButtonUp(attackMouseButton)) {
      SendMessage("FinishAttack");
    }

    if (Input.GetMouseButtonDown(dashMouseButton)) {
      SendMessage("Dash");
    }
  }

  // Update is called once per frame
  void Update () {
    HandleMotionInput();
    HandleActionInput();
  }
}
