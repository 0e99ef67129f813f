/*
 * Spawns enemies from pools in timed parts, parents them under this object, and reports when none
 * of its children is still active. Launch starts one coroutine per WavePart. Each coroutine waits
 * the part's time offset, then obtains count enemies near random child points of the part's spawn
 * parent. Death messages from members go through IsWaveOver, which sends "WaveEnded" up the
 * hierarchy when every child except the corpse is inactive.
 */
using UnityEngine;
using System;
using System.Collections;
using Random = UnityEngine.Random;

public class Wave : MonoBehaviour {
  public string[] announceTexts;
  public WavePart[] waveParts;
  public float minSpawnOffset = 1f;
  public float maxSpawnOffset = 3f;

  public string announceText {
    get {
      // An empty announceTexts makes this indexing throw.
      return announceTexts[Random.Range(0, announceTexts.Length)];
    }
  }

  void Launch() {
    foreach (WavePart wavePart in waveParts) {
      StartCoroutine("LaunchWavePart", wavePart);
    }
  }

  IEnumerator LaunchWavePart(WavePart part) {
    yield return new WaitForSeconds(part.timeOffset);

    int i = 0;
    while (i < part.count) {
      Transform spawnPoints = part.spawnPointsParent;
      Vector2 spawnPoint = spawnPoints.GetChild(Random.Range(0, spawnPoints.childCount)).transform.position;

      // insideUnitCircle has length up to 1, scaled by 1–3 by default, so the offset is at most 3
      // units.
      spawnPoint += Random.insideUnitCircle * Random.Range(minSpawnOffset, maxSpawnOffset);

      GameObject policeMan = part.pool.Obtain(spawnPoint);
      // As a child, the enemy is counted by IsWaveOver, and Death sent upwards from it reaches
      // this Wave.
      policeMan.transform.parent = transform;
      i++;
    }
  }

  bool IsWaveOver(GameObject corpse) {
    for (int i = 0; i < transform.childCount; ++i) {
      // The corpse is skipped because it is still active when its Death message arrives.
      if (transform.GetChild(i).gameObject.activeSelf && transform.GetChild(i).gameObject != corpse) {
        return false;
      }
    }
    return true;
  }

  void Death(GameObject corpse) {
    Debug.Log("Death");
    if (IsWaveOver(corpse)) {
      Debug.Log("Wave ended");
      SendMessageUpwards("WaveEnded");
    }
  }
}
