/*
 * Shows short text bubbles above a character, picking a random line from a table keyed by
 * character type plus situation. Start finds three panel children of the canvas-tagged object and
 * sets a prefix, "policeman" or "worker", from EnemyBehavior. Message handlers (state change,
 * bounce, being sucked, alert) reserve a hidden panel, set its text, usually play a sound and
 * start WaitToDeactivateBubble. Update positions the reserved panel above the character each frame
 * and shows it. After a bubble closes, canTalk stays false for the same duration again, and the
 * used panel is then marked unavailable for two more seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class Speech : MonoBehaviour {
  public GameObject[] panels;
  public bool[] panelsAvailablility;
  public GameObject canvas;
  /// <summary>
  /// Index into panels of the reserved bubble, or -1 when none; all handlers, Update and the
  /// coroutines share this one slot.
  /// </summary>
  public int chosenBubble = -1;
  public float bubbleDuration = 3f;

  /// <summary>
  /// False from the moment a bubble closes until the end of the following quiet period; Update and
  /// PoliceManStateChanged check it.
  /// </summary>
  private bool canTalk = true;

  GameObject player;

  /// <summary>
  /// Joined with suffixes such as "idle" or "dying" to key speechLines, and with "talk" to name a
  /// sound category.
  /// </summary>
  string prefix;

  /// <summary>
  /// Keys must match the prefix-plus-suffix strings built in the handlers; a missing key makes the
  /// lookup throw.
  /// </summary>
  Dictionary<string, string[]> speechLines = new Dictionary<string, string[]> {
    // worker still
    { "workeridle", new [] {
        "All work…",
        "No Play…",
        "What a day",
        "I Love Mondays",
        "Eh…",
        "Hm… What?",
        "Whoops!",
        "Hey There!",
        "Meh, Whatever…"
      }
    },
    { "workerfleeing", new [] {
        "AAHH!!",
        "IIEEH Vampire!!!",
        "ZOMBIEEES!!!!",
        "I Don’t Wanna Die!",
        "Help Me!",
        "Help!",
        "Oh S#!%!!!",
        "RUUN!",
        "Get Out!",
        "Get Out Quick!",
        "Run For Your Lives!"
     }
    },
    { "workeralert", new [] {
        "What?",
        "Who’s There?",
        "Hello?",
        "Helloooo?",
        "Who Are You?",
        "What Are You?",
        "I’ve Seen Movies Like This…",
        "That’s Strange…",
        "That’s Weird…",
        "What The…",
        "Am I Imagining Things?"
     }
    },
    { "workerdying", new [] {
        "AAAAAH!!!",
        "I’m Dying!!",
        "NOOOOO!!!",
        "EEEEEEEEHHH!!!",
        "OOOOOOOOHHH!!",
        "MAMAAA!!",
        "Not… Like… This…",
        "No… Not Like This…",
        "Never Say Die…",
        "See You On The Other Side…",
        "See You On The Other… BRAINS!!!",
        "How Can You Live Like That!",
        "You’re A Monster!",
        "You Monster!",
        "You Will Pay For That",
        "They Will Get You",
        "I Had It Coming…",
        "I Know I Deserve It",
        "Just Like The Eightball Said"
     }
    },

    // police still
     { "policemanidle", new [] {
        "Hm…",
        "Hey, Garry!",
        "Hey, Bob, Come Over Here!",
        "Hey, Steve!",
        "Yes, Bob?",
        "Yes, Garry?",
        "Man, I Hate Bob",
        "Patrol Time…",
        "Patrol Is Boring",
        "This Shift Will Never End",
        "Call The Captain!",
        "Come In I Have A 594",
        "Come In I Have A 3021",
        "I Have A Double 223 Here",
        "Roger",
        "Come On Man"
     }
    },

    { "policemanchasing", new [] {
        "Come Here You Freak!",
        "You Scum!",
        "Say Your Last Words!",
        "Now I Have You!!",
        "Man, You’re Ugly!",
        "Right Between The Eyes!",
        "You’re Surrounded!",
        "Call Backup, We Have Him!",
        "You Can Run, But You Can’t Hide!",
        "You Animal!",
        "I’ll Put You Down!",
        "You Die Now!",
        "Bang You’re Dead!",
        "Leave Him Alone!",
        "Leave Him, He’s Dead!"
     }
    },

    { "policemandying", new [] {
        "You Got Me Good…",
        "AARGGGH!!!",
        "AR...",
        "OOOAAAARRRGGG...",
        "F#<&",
        "You Piece Of…",
        "You’ll Never Get Me A…",
        "KIA…",
        "Tell My Wife….",
        "Zombified…",
        "You Never…",
        "HEEEELP!!!",
        "HELP ME!",
        "NOOOOO!",
        "I Dont Wanna… BRAINS",
        "BRAAAINSsSs",
        "HWAARGGHH!",
        "No, AH, OUCH, No!!",
        "Ah, Stop That!",
        "Man, Uncool!",
        "Eh, Naah, You Ah, Stop!"
     }
    },

    { "policemanalert", new [] {
        "Hm?? ",
        "That’s Strange…",
        "I’ve Heard Something!",
        "I’ve Seen It!",
        "It’s Somewhere…",
        "It’s Here… Somewhere",
        "I Know You’re Here",
        "It’s Close!",
        "There’s Something In The Shadows!",
        "You Lurk In The Shadows",
        "So… Close!",
        "Hm, Pay Attention!",
        "Squad, Alert!",
        "Group, Come Here!",
        "Charlie 101 Attention!",
        "Right Behind The Corner!"
     }
    },

    // zombie
     { "zombie", new [] {
        "Brains",
        "Brains!",
        "Brains!!",
        "Brains!!!",
        "BRAINS!",
        "BRAINS!!!",
        "BRAAAIINNSS!!",
        "BWWAAIINNSS!",
        "BWEERRNNSS!!",
        "MAAAAARRH!",
        "BRAAAAAGH!!!",
        "AAAAARRR!",
        "RRRAAAAAWRG",
        "Hraawa..Pfft",
        "Bwargl!",
        "Hwargl!"
     }
    }
  };

  // Use this for initialization
	void Start () {
    player = GameObject.FindGameObjectWithTag("Player");
    canvas = GameObject.FindGameObjectWithTag("canvas");

    // Instances that find the same canvas share these three panels; the handlers' activeSelf
    // checks skip a panel that is already showing.
    panels = new [] {
      canvas.transform.GetChild(0).gameObject,
      canvas.transform.GetChild(1).gameObject,
      canvas.transform.GetChild(2).gameObject
    };

    // Per-instance flags; BubbleCooldown clears one for two seconds after its bubble is used.
    panelsAvailablility = new bool[panels.Length];
    for (int i = 0; i < panelsAvailablility.Length; i++) {
      panelsAvailablility[i] = true;
    }

    EnemyBehavior enem = GetComponent<EnemyBehavior>();
    if (enem != null) {
      // Characters without EnemyBehavior are treated as policemen.
      prefix = GetComponent<EnemyBehavior>().canShoot ? "policeman" : "worker";
    } else {
      prefix = "policeman";
    }
	}

  void Update() {
    // The panel appears only while canTalk and its availability flag allow it; otherwise it stays
    // reserved but hidden.
    if (chosenBubble != -1 && canTalk && panelsAvailablility[chosenBubble]) {
      // Converts the world position to screen pixels and lifts the panel 45 pixels, every frame,
      // so the bubble follows the character.
      panels[chosenBubble].transform.position = Camera.main.WorldToScreenPoint(transform.position);
      panels[chosenBubble].transform.position += new Vector3(0, 45, 0);
      panels[chosenBubble].SetActive(true);
    }
  }

  void PoliceManStateChanged(PoliceManState newState) {
    for (int i = 0; i < panels.Length; i++) {
      // Speaks only within 10 units of the player and when no bubble is reserved; the first
      // hidden, available panel wins.
      if (!panels[i].activeSelf && chosenBubble == -1 && canTalk && DistanceToPlayer() < 10 && panelsAvailablility[i]) {
        chosenBubble = i;
        if (newState == PoliceManState.Idle) {
          panels[i].transform.GetChild(0).GetComponent<Text>().text = speechLines[prefix + "idle"][Random.Range(0, speechLines[prefix + "idle"].Length)];
          SoundController.GetInstance().Play(prefix + "talk");

        }

        // Chasing text always comes from the policeman table, whatever the prefix.
        if (newState == PoliceManState.Chasing) {
          panels[i].transform.GetChild(0).GetComponent<Text>().text = speechLines["policemanchasing"][Random.Range(0, speechLines["policemanchasing"].Length)];
          SoundController.GetInstance().Play(prefix + "talk");
        }
        // For states other than Idle and Chasing, the panel is still reserved and shown with
        // whatever text it already holds.
        StartCoroutine(WaitToDeactivateBubble(bubbleDuration));
        break;
      }
    }
  }

  void BouncedOff() {
    for (int i = 0; i < panels.Length; i++) {
      // Unlike PoliceManStateChanged, this ignores distance, canTalk and availability when
      // reserving; Update still waits for both before showing.
      if (!panels[i].activeSelf && chosenBubble == -1) {
        chosenBubble = i;
        panels[i].transform.GetChild(0).GetComponent<Text>().text = speechLines["zombie"][Random.Range(0, speechLines["zombie"].Length)];
        StartCoroutine(WaitToDeactivateBubble(bubbleDuration));
        break;
      }
    }
  }

  void SuckedOn() {
    for (int i = 0; i < panels.Length; i++) {
      if (!panels[i].activeSelf && chosenBubble == -1) {
        SoundController.GetInstance().Play("enemydamage");
        chosenBubble = i;
        // Draws from "workerdying" or "policemandying" according to prefix.
        panels[i].transform.GetChild(0).GetComponent<Text>().text = speechLines[prefix + "dying"][Random.Range(0, speechLines[prefix + "dying"].Length)];
        StartCoroutine(WaitToDeactivateBubble(bubbleDuration));
        break;
      }
    }
  }

  void  GetAlerted() {
    for (int i = 0; i < panels.Length; i++) {
      if (!panels[i].activeSelf && chosenBubble == -1) {
        // Always uses policeman lines and sound, regardless of prefix.
        SoundController.GetInstance().Play("policemantalk");
        chosenBubble = i;
        panels[i].transform.GetChild(0).GetComponent<Text>().text = speechLines["policemanalert"][Random.Range(0, speechLines["policemanalert"].Length)];
        StartCoroutine(WaitToDeactivateBubble(bubbleDuration));
        break;
      }
    }
  }

  /// <summary>
  /// Timeline with bubbleDuration 3: bubble visible 0–3 s, canTalk false 3–6 s, then the panel is
  /// unavailable 6–8 s while canTalk is already true.
  /// </summary>
  IEnumerator WaitToDeactivateBubble(float waitingTime) {
    yield return new WaitForSeconds(waitingTime);
    // Captured so the cooldown can lock this panel after chosenBubble is cleared.
    int usedBubble = chosenBubble;
    panels[chosenBubble].SetActive(false);
    chosenBubble = -1;
    canTalk = false;
    yield return new WaitForSeconds(waitingTime);
    StartCoroutine(BubbleCooldown(usedBubble));
    canTalk = true;
  }

  float DistanceToPlayer() {
    return Vector3.Distance(transform.position, player.transform.position);
  }

  IEnumerator BubbleCooldown(int panelNumber) {
    // -1 means no bubble was reserved, so there is nothing to lock.
    if (panelNumber != -1) {
      panelsAvailablility[panelNumber] = false;
      yield return new WaitForSeconds(2);
      panelsAvailablility[panelNumber] = true;
    }
  }

  void Death() {
    // Hides any reserved bubble, frees the slot and turns canTalk off.
    if (chosenBubble != -1) {
      panels[chosenBubble].SetActive(false);
    }
    chosenBubble = -1;
    canTalk = false;
  }

  void Infect () {
    // Same effect as Death.
    if (chosenBubble != -1) {
      panels[chosenBubble].SetActive(false);
    }
      chosenBubble = -1;
      canTalk = false;
  }
}
