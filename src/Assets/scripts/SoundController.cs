/*
 * Loads every AudioClip under the Resources path "Audio/Sounds" at Start and groups them by the
 * part of the clip name before the first space. On request it plays a random clip from a named
 * category. Each Play spawns a temporary GameObject with its own AudioSource at this object's
 * position, with a slightly varied pitch, and destroys it after the clip's length. Other scripts
 * reach the instance by finding a GameObject named "SoundController".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class SoundController : MonoBehaviour {
  public static SoundController GetInstance() {
    return GameObject.Find("SoundController").GetComponent<SoundController>();
  }

  static AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float pitch=1.0f) {
    GameObject tempGO = new GameObject("TempAudio");
    tempGO.transform.position = pos;

    AudioSource aSource = tempGO.AddComponent<AudioSource>();
    aSource.clip = clip;
    aSource.pitch = pitch;

    aSource.Play();
    // The delay is the clip length at normal pitch, in seconds.
    Destroy(tempGO, clip.length);

    return aSource;
  }

  private IDictionary<string, List<AudioClip>> categories =
    new SortedDictionary<string, List<AudioClip>>();

  // Use this for initialization
  void Start() {
    var clips = Resources.LoadAll<AudioClip>("Audio/Sounds");
    foreach (var clip in clips) {
      var fileName = clip.name;
      // A name like "bite 01" gives category "bite"; a name with no space stops Start with an
      // exception.
      var spaceIndex = fileName.IndexOf(' ');
      if (spaceIndex == -1) {
        throw new UnityException("sound file \""+ fileName +
                                 "\" should have a category in their name, followed by a blank");
      }
      var category = fileName.Substring(0, spaceIndex);

      if (!categories.ContainsKey(category)) {
        categories[category] = new List<AudioClip>(8);
      }
      categories[category].Add(clip);
    }
  }

  public AudioClip AnyClip(string category) {
    if (categories.ContainsKey(category)) {
      var categoryList = categories[category];
      // Integer Random.Range excludes the upper bound, so i is always a valid index.
      var i = Random.Range(0 , categoryList.Count);
      var clip = categoryList[i];
      return clip;
    }
    // An unknown category throws rather than playing nothing.
    throw new UnityException("Could not find sound with category "+ category);
  }

  public void Play(string category) {
    // Pitch varies by up to 5% either way.
    PlayClipAt(AnyClip(category), transform.position, Random.Range(0.95f, 1.05f));
  }

}
