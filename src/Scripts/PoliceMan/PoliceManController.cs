using UnityEngine;

public enum PoliceManState
{
    Idle = 0,
    Walking,
	Shooting,
	Chasing,
	Stunned
}
