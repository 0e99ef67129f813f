/*
 * Moves this object along a direction vector at a speed recomputed on every physics step from a
 * three-state machine. Other scripts drive it through messages. Accelerate and Decelerate switch
 * the state unless the object is frozen, and Freeze and Unfreeze lock or release it. Dash and
 * DashEnd toggle whether a caller-supplied acceleration is honoured, and ChangeMotionMetrics swaps
 * the limits. FixedUpdate updates speed first, then displaces the transform in the XY plane.
 */
using UnityEngine;

[System.Serializable]
public struct MotionMetrics {
  public float maxSpeed;
  public float acceleration;
  public float friction;

  public MotionMetrics(float maxSpeed, float acceleration, float friction) {
    this.maxSpeed = maxSpeed;
    this.acceleration = acceleration;
    this.friction = friction;
  }
}

public class MotionController : MonoBehaviour {
  public enum MotionState {
    Accelerating,
    Decelerating,
    Frozen
  }

  public float speed = 0.0f;
  /// <summary>
  /// Acceleration passed to Accelerate; the default argument -1 means metrics.acceleration is used
  /// instead.
  /// </summary>
  private float _acceleration;

  public MotionMetrics metrics = new MotionMetrics(3.0f, 10.0f, 15.0f);
  public Vector2 direction = Vector2.up;
  public MotionState motionState = MotionState.Decelerating;
  /// <summary>
  /// While false (between Dash and DashEnd), _acceleration is ignored and metrics.acceleration is
  /// used.
  /// </summary>
  bool mouseDistanceThrottleEnabled = true;

  void Start() {
  }

  void Freeze() {
    motionState = MotionState.Frozen;
  }

  void Unfreeze() {
    motionState = MotionState.Decelerating;
  }

  void Dash() {
    mouseDistanceThrottleEnabled = false;
  }

  void DashEnd() {
    mouseDistanceThrottleEnabled = true;
  }

  void UpdateSpeed() {
    switch (motionState) {
    case MotionState.Accelerating:
      float acceleration = (mouseDistanceThrottleEnabled && _acceleration != -1) ?
          _acceleration : metrics.acceleration;

      // Lerp closes a fraction acceleration*deltaTime of the gap to maxSpeed, e.g. speed 0,
      // maxSpeed 3, acceleration 10, deltaTime 0.02 gives 0.6; the clamp caps speed at once if
      // metrics were switched to a smaller maxSpeed.
      speed = Mathf.Clamp(Mathf.Lerp(speed, metrics.maxSpeed, acceleration * Time.deltaTime), 0.0f, metrics.maxSpeed);
      break;
    case MotionState.Decelerating:
      // Decelerating stops the object instantly instead of easing down.
      speed = 0.0f;
      break;
    case MotionState.Frozen:
      // Frozen keeps the last speed, and FixedUpdate skips movement.
      break;
    }
  }

	void OnCollisionEnter2D() {
	  // Any collision zeroes speed; in Accelerating state it ramps up again from 0.
	  speed = 0.0f;
	}

  void FixedUpdate() {
    UpdateSpeed();

    if (motionState != MotionState.Frozen) {
      Vector2 displace = direction * speed * Time.deltaTime;
      transform.position = transform.position + new Vector3(displace.x, displace.y, 0.0f);
    }
  }

  void Accelerate(float acceleration = -1f) {
    // Prevents spontaneous unfreeze of the player when pressing accelerate
    if (motionState != MotionState.Frozen) {
      // Stored even when -1, so a later call without an argument falls back to the metrics value.
      _acceleration = acceleration;
      motionState = MotionState.Accelerating;
    }
  }

  void Decelerate() {
    // Same guard as Accelerate: only Unfreeze leaves Frozen.
    if (motionState != MotionState.Frozen) {
      motionState = MotionState.Decelerating;
    }
  }

  void ChangeDirection(Vector2 newDirection) {
    direction = newDirection;
  }

  void ChangeMotionMetrics(MotionMetrics newMetrics) {
    metrics = newMetrics;
  }

}
