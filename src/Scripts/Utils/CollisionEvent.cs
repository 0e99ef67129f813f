/*
 * Carries a target GameObject and a string watcherKey together as one value.
 */
using UnityEngine;

public struct CollisionEvent
{
	public GameObject target;
	public string watcherKey;
}
