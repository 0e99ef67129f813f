/*
 * Reads four configurable keys and sends the resulting direction with Accelerate or Decelerate,
 * but only on frames when one of those keys is pressed or released.
 */
using System;
using UnityEngine;

public class KeyboardInputHandler : MonoBehaviour {
  public KeyCode upKey = KeyCode.W;
  public KeyCode leftKey = KeyCode.A;
  public KeyCode downKey = KeyCode.S;
  public KeyCode rightKey = KeyCode.D;

  Vector2 direction = Vector2.zero;
	
	// Update is called once per frame
	void Update () {
	  var directionChanged = 
	    Input.GetKeyDown(upKey) || Input.GetKeyUp(upKey) || 
	    Input.GetKeyDown(leftKey) || Input.GetKeyUp(leftKey) || 
	    Input.GetKeyDown(downKey) || Input.GetKeyUp(downKey) || 
	    Input.GetKeyDown(rightKey) || Input.GetKeyUp(rightKey);
	  
    if (directionChanged) {
      // Opposite keys cancel, so left and right together give 0.
      var xDirection = (Input.GetKey(leftKey) ? -1 : 0) + (Input.GetKey(rightKey) ? 1 : 0);
      var yDirection = (Input.GetKey(downKey) ? -1 : 0) + (Input.GetKey(upKey) ? 1 : 0);

      direction = new Vector2(xDirection, yDirection);

      // Diagonals are normalized; up and right together give about (0.707, 0.707), the same length
      // as a straight move.
      if (xDirection != 0 && yDirection != 0) {
        direction.Normalize();
      }

      SendMessage("ChangeDirection", direction);

      if (xDirection != 0 || yDirection != 0) {
        SendMessage("Accelerate");
      }
      else {
        // Releasing all keys, or holding only opposing pairs, sends Decelerate.
        SendMessage("Decelerate");
      }
    }

  }

}
