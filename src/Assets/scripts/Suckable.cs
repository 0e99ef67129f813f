/*
 * Tracks how long a character has been sucked on, shows that time as a coloured bar over it, and
 * spawns and thickens blood splatters. On release it either resets or replaces the character with
 * a zombie. SuckedOn receives the total elapsed time on each call. SuckStop maps that time through
 * suckThresholds to an index: 0 means no effect, and 1 or more picks the pool at index minus one
 * among the Pool components of the object named zombiePoolsName. Infect forces index 1 by setting
 * the time to the first threshold.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class Suckable : MonoBehaviour {
  public string zombiePoolsName;
  public Color[] barColors;
  private Pool[] zombiePools;
  public Transform bar;
  private GameObject[] bloodsplattersPrefabs;
  private GameObject[] bloodsplatters;

  float suckTime = 0f;
  public float suckIncrement = 0.1f;
  public float[] suckThresholds = { 0.5f, 1f, 2f };

  float splatterRange = 1f;

  void Start() {
    zombiePools = GameObject.Find(zombiePoolsName).GetComponents<Pool>();
    bloodsplattersPrefabs = new GameObject[2] { (GameObject)Resources.Load("bloodSplatter01"), (GameObject)Resources.Load("bloodSplatter02") };
  }

  /// <summary>
  /// With thresholds {0.5, 1, 2}: 0.3 s gives 0, 0.7 gives 1, 1.5 gives 2, and 2 or more gives 3,
  /// the array length.
  /// </summary>
  int SuckIndex() {
    for (int i = 0; i < suckThresholds.Length; i++) {
      if (suckTime < suckThresholds[i]) {
        return i;
      }
    }

    return suckThresholds.Length;
  }

  void SuckedOn(float suckTime) {
    // Zero marks a new suck: create 1 or 2 splatters (integer Range excludes 3), offset by up to
    // splatterRange in x and y and by 1 in z.
    if (this.suckTime == 0) {
      bloodsplatters = new GameObject[UnityEngine.Random.Range(1, 3)];
      for (int i = 0; i < bloodsplatters.Length; i++) {

        bloodsplatters[i] = Instantiate(bloodsplattersPrefabs[UnityEngine.Random.Range(0, bloodsplattersPrefabs.Length)]) as GameObject;
        bloodsplatters[i].transform.position = transform.position + new Vector3(UnityEngine.Random.Range(0f, splatterRange), UnityEngine.Random.Range(0f, splatterRange), 1);
      }
    } else {
      // Range(0, 3) yields 0–2 and the loop is inclusive, so 1–3 MoreBlood calls on randomly
      // chosen splatters.
      int noConstraintHits = UnityEngine.Random.Range(0, 3);
      for (int i = 0; i <= noConstraintHits; i++) {
        bloodsplatters[UnityEngine.Random.Range(0, bloodsplatters.Length)].GetComponent<BloodSprite>().MoreBlood();
      }
    }

    this.suckTime = suckTime;

    bar.gameObject.SetActive(true);
    // Only the local copy is capped. At or past the last threshold no band matches below, and the
    // bar keeps its previous colour and scale.
    if (suckTime > suckThresholds[suckThresholds.Length - 1]) {
      suckTime = suckThresholds[suckThresholds.Length - 1];
    }

    float low = 0f, up = 0f;
    // Each band runs from the previous threshold to the next: 0.75 s falls in band 1 (0.5–1) and
    // scales the bar to 0.5. Indexing suckThresholds by i requires barColors to be no longer than
    // suckThresholds.
    for (int i = 0; i < barColors.Length; i++) {
      low = up;
      up = suckThresholds[i];

      if (suckTime < up) {
        bar.GetComponent<SpriteRenderer>().color = barColors[i];
        Vector3 barSize = bar.localScale;
        barSize.x = (suckTime - low) / (up - low);
        bar.localScale = barSize;
        break;
      }
    }
  }

  void Infect() {
    suckTime = suckThresholds[0];
    SuckStop();
  }

  void SuckStop() {
    int zombification = SuckIndex();

    if (zombification == 0) {
      suckTime = 0;
      bar.gameObject.SetActive(false);
    } else {
      // The corpse is this object, sent while it is still active, so a parent Wave can exclude it
      // when checking for living members.
      SendMessageUpwards("Death", gameObject, SendMessageOptions.DontRequireReceiver);

      GameObject player = GameObject.FindGameObjectWithTag("Player");
      // The zombie is launched straight away from the player.
      Vector2 dir = (transform.position - player.transform.position).normalized;

      int zombiePoolId = zombification - 1;
      GameObject go = zombiePools[zombiePoolId].Obtain(transform.position);
      go.SendMessage("Launch", dir);

      // The character is deactivated, not destroyed; suckTime is not reset on this path.
      gameObject.SetActive(false);
    }
  }
}
