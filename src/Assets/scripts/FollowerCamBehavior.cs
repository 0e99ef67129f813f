/*
 * Smoothly follows a target and keeps the orthographic view inside the rectangle spanned by two
 * marker transforms. Start converts the markers into bounds for the camera centre, and Update
 * clamps the target position to those bounds and eases toward it.
 */
using UnityEngine;

public class FollowerCamBehavior : MonoBehaviour {
  public Transform target;
  public Transform upperLeft;
  public Transform lowerRight;
  public float camSpeed = 5;

  float upperBoundX;
  float lowerBoundX;
  float upperBoundY;
  float lowerBoundY;

  // Use this for initialization
  void Start () {
    var cam = GetComponent<Camera>();
    float halfHeight = cam.orthographicSize;
    // With orthographicSize 5 and a 16:9 aspect, the half-width is about 8.89 units.
    float halfWidth = cam.orthographicSize * cam.aspect;

    // Shrinking the rectangle by half the view keeps the view edges inside it; if the rectangle is
    // narrower than the view, the lower bound exceeds the upper one.
    upperBoundX = lowerRight.position.x - halfWidth;
    lowerBoundX = upperLeft.position.x + halfWidth;
    upperBoundY = upperLeft.position.y - halfHeight;
    lowerBoundY = lowerRight.position.y + halfHeight;
  }

  // Update is called once per frame
  void Update () {
    Debug.DrawRay(new Vector3(0, lowerBoundY), new Vector3(1, 0), Color.cyan);
    Debug.DrawRay(new Vector3(0, upperBoundY), new Vector3(1, 0), Color.magenta);

    var destination = transform.position;
    destination.x = Mathf.Clamp(target.position.x, lowerBoundX, upperBoundX);
    destination.y = Mathf.Clamp(target.position.y, lowerBoundY, upperBoundY);

    // Moves a fraction deltaTime * camSpeed of the remaining gap each frame, so the approach slows
    // as the camera closes in.
    transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * camSpeed);
  }
}
