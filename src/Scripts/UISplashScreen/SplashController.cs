/*
 * Waits once for the Animator's current base-layer state to play through, then sets the ToControls
 * trigger on that same Animator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
	void Start ()
	{	
		Animator anim = GetComponent<Animator>();
		AnimatorStateInfo aInfo = anim.GetCurrentAnimatorStateInfo(0);
		// The state's length is in seconds, matching WaitForSeconds.
		float length = aInfo.length;

		StartCoroutine("TriggerLater", length);
	}

	IEnumerator TriggerLater(float delay)
	{

		yield return new WaitForSeconds (delay);

		print ("changing");
		GetComponent<Animator> ().SetTrigger ("ToControls");
	}
	
	void Update () 
	{
	}
}
