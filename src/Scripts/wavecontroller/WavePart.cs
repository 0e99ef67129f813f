/*
 * Serializable grouping of a spawn-point parent, time offset, Pool and count, editable in Unity's
 * Inspector.
 */
using UnityEngine;

[System.Serializable]
public struct WavePart
{		
	public Transform spawnPointsParent;
	public float timeOffset;
	public Pool pool;
	public int count;
}
