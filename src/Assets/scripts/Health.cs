/*
 * Tracks hit points. Positive damage lowers them, plays a sound, sends Hurt or Death to
 * messageTarget and shakes the camera for the player, while zero or negative damage heals up to
 * the starting value. On death, the object also sends Death upward with itself as the argument
 * after a yield.
 */
using UnityEngine;
using System.Collections;

public class Health : MonoBehaviour {
  public int health;
  public GameObject messageTarget;
  int initialHealth;

  Animator anim;

	// Use this for initialization
	void Start () {
    // The inspector value at Start becomes the heal cap.
    initialHealth = health;
  }
	
  public void ApplyDamage(int dmg) {
    health -= dmg;

    // Healing never sends Hurt or Death, even when health is already at or below zero.
    if (dmg > 0) {
      if (health <= 0) {
        if(gameObject.tag == "Player"){
          SoundController.GetInstance().Play("vampiredeath");
        }else{
          SoundController.GetInstance().Play("zombiedamage");
        }
        StartCoroutine("Death");

        if (messageTarget != null) {
          messageTarget.SendMessage("Death");
        }
        if(gameObject.tag == "Player"){
          // A death shakes at full strength, and a hit that is survived shakes at 0.4.
          Camera.main.SendMessage("Shake", 1f);
        }
      }
      else {
        if(gameObject.tag == "Player"){
          SoundController.GetInstance().Play("vampiredamage");
        }else{
          SoundController.GetInstance().Play("zombiedamage");
        }
        if (messageTarget != null) {
          messageTarget.SendMessage("Hurt");
        }
        if(gameObject.tag == "Player"){
          Camera.main.SendMessage("Shake", 0.4f);
        }
      }
    } else if (health > initialHealth) {
      health = initialHealth;
    }
  }
  
	IEnumerator Death() {
		// Wait for underlying scripts to do their stuff
		yield return new WaitForSeconds(0);
		// Receivers further up get the dying object itself, which lets a handler such as
		// Game.Death check its tag.
		SendMessageUpwards("Death", gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
