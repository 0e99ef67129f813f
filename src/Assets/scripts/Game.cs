/*
 * Runs the wave sequence. It counts enemies across all Wave children of the object named Waves to
 * size progress steps, launches waves in order with an announcement, a siren and alarm lights, and
 * reacts to Death and WaveEnded messages. After a loss or a win it waits for a left click and
 * reloads the scene, and the static firstWave carries the wave to resume at across that reload.
 */
using UnityEngine;

public class Game : MonoBehaviour {
  /// <summary>
  /// Static, so it survives Application.LoadLevel; Start reads it once and resets it to 0.
  /// </summary>
  static int firstWave = 0;

  Wave[] waves;

  public Color alarm1LightColor = Color.white;
  public Color alarm2LightColor = Color.white;
  public Color alarm3LightColor = Color.red;

  int currentWaveIdx = -1;

	Announcement announcement;

	float progressIncrement;
	ProgressBar progress;
  bool gameOver;

  GameObject[] lights;

  GameObject player;

  bool won;

  // Use this for initialization
  void Start () {
    player = GameObject.FindGameObjectWithTag("Player");

    int numEnemies = 0;

    // NextWave pre-increments the index, so starting one below the wanted index lands on that
    // wave.
    currentWaveIdx = firstWave - 1;
    firstWave = 0;

    progress = GameObject.Find("progress").GetComponent<ProgressBar>();

    var wavesTransform = GameObject.Find("Waves").transform;
    waves = new Wave[wavesTransform.childCount];

    for (int i = 0; i < waves.Length; i++) {
      waves[i] = wavesTransform.GetChild(i).GetComponent<Wave>();

      foreach (var wavePart in waves[i].waveParts) {
        numEnemies += wavePart.count;
      }
    }

    announcement = GameObject.Find("AnnouncementCanvas").GetComponent<Announcement>();

		// Each killed enemy advances the bar by 1/total; waves of 4, 6 and 10 enemies give 0.05
		// per kill.
		progressIncrement = 1f / numEnemies;

    lights = GameObject.FindGameObjectsWithTag("Light");

    NextWave();
	}

  void Won() {
    // A duration of 1e7 seconds keeps the message up until the click reloads the scene.
    announcement.Announce("You cleared all waves! Not bad! [LEFT CLICK] to restart the game!", 1e7f);
    won = true;
    gameOver = true;
  }

	void Death(GameObject corpse) {
		if (corpse.tag == "Enemy") {
			progress.AddToProgress(progressIncrement);
		} 
		else if (corpse.tag == "Player") {
      announcement.Announce("You died! [LEFT CLICK] to restart wave!", 1e7f);
      gameOver = true;

      corpse.SetActive(false);
		}
	}

	void WaveEnded() {
    if (currentWaveIdx >= waves.Length - 1) {
      Won();
    }
    else {
      NextWave();
    }
	}

  void NextWave() {
    var wave = waves[++currentWaveIdx];

    int numEnemies = 0;
    // Progress restarts at the share of all earlier waves; with waves of 4, 6 and 10, starting
    // wave index 2 sets (4 + 6) * 0.05 = 0.5.
    for (int i = 0; i < currentWaveIdx; i++) {
      foreach (var wavePart in waves[i].waveParts) {
        numEnemies += wavePart.count;
      }
    }

    progress.SetProgress(numEnemies * progressIncrement);

    wave.SendMessage("Launch");

    announcement.Announce(wave.announceText, 3);
    SoundController.GetInstance().Play("siren");

    Color color;
    float frequency;

    // The first wave gets steady lights, the second flashes at frequency 1, and every later wave
    // uses alarm3LightColor at 3.3.
    switch (currentWaveIdx) {
      case 0:
        color = alarm1LightColor;
        frequency = -1;
        break;

      case 1:
        color = alarm2LightColor;
        frequency = 1;
        break;

      default:
        color = alarm3LightColor;
        frequency = 3.3f;
        break;
    }

    // Lights are searched again for each wave, so the ones present at that moment get the new
    // color.
    lights = GameObject.FindGameObjectsWithTag("Light");

    foreach (var light in lights) {
      light.SendMessage("ColorChange", color);
      light.SendMessage("ColorFlash", frequency);
    }
  }

  void RestartWave() {
    player.SetActive(true);
    player.GetComponent<Health>().health = 3;

    // Clear all enemies
    ClearCurrentWave();

    // Stepping the index back makes NextWave relaunch the same wave.
    currentWaveIdx--;

    // Restart the wave
    NextWave();
  }

  void ClearCurrentWave() {
    var wave = waves[currentWaveIdx];

    // Remove all enemies
    foreach (Transform child in wave.transform) {
      Destroy(child.gameObject);
    }
  }
	// Update is called once per frame
	void Update () {
    // After a death the current index is stored so the reloaded scene resumes there; after a win,
    // play starts again from the first wave.
    if (gameOver && Input.GetMouseButtonDown(0)) {
      if (!won) {
        // Restart the wave
        firstWave = currentWaveIdx;
      }
      else {
        firstWave = 0;
      }
      // Restart the game
      Application.LoadLevel(Application.loadedLevel);
    }
  }
}
