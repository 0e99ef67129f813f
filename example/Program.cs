/*
 * Main passes one input command per line to Host, and only "wait" advances the game, stepping
 * frames and then printing what is on screen; a bad line gets the usage text on standard error,
 * and the loop runs until input ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The start: builds the levels, loads level 0 and plays the commands read from standard input, one a line.
public static class Program {
  const string Usage = "commands: mouse X Y | press B | release B (0 left, 1 right) | key K | unkey K (W, A, S, D, Space) | wait N";

  public static void Main(string[] args) {
    Levels.Register(args.Contains("--keyboard"));
    // Puts the mouse at the centre of the 800 x 600 screen, the point to which the camera's own
    // position maps.
    Host.MoveMouse(400, 300);
    Host.Load(0);
    string line;
    while ((line = Console.ReadLine()) != null) {
      var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
      if (words.Length == 0) continue;
      try {
        switch (words[0]) {
          case "mouse": Host.MoveMouse(float.Parse(words[1]), float.Parse(words[2])); break;
          // B is added to Mouse0, so 0 gives Mouse0 and 1 gives Mouse1.
          case "press": Host.Press(KeyCode.Mouse0 + int.Parse(words[1])); break;
          case "release": Host.Release(KeyCode.Mouse0 + int.Parse(words[1])); break;
          case "key": Host.Press(Enum.Parse<KeyCode>(words[1])); break;
          case "unkey": Host.Release(Enum.Parse<KeyCode>(words[1])); break;
          case "wait":
            // At 0.02 seconds a frame, "wait 50" moves the game on by one second before printing.
            Host.Step(int.Parse(words[1]));
            PrintScreen();
            break;
          default: throw new FormatException();
        }
      } catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException || e is ArgumentException) {
        Console.Error.WriteLine(Usage);
      }
    }
  }

  // What a player would see: the level and time, the player, enemies and zombies, the progress, the camera and the texts.
  static void PrintScreen() {
    Console.WriteLine($"== {Application.loadedLevelName}, time {Time.time:0.00}");
    var player = GameObject.FindGameObjectWithTag("Player");
    if (player != null)
      Console.WriteLine($"player {(Vector2)player.transform.position}, screen {(Vector2)Camera.main.WorldToScreenPoint(player.transform.position)}, health {player.GetComponent<Health>().health}");
    foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy"))
      Console.WriteLine($"{enemy.name} {(Vector2)enemy.transform.position} {enemy.GetComponent<EnemyBehavior>().state}");
    foreach (var zombie in GameObject.FindGameObjectsWithTag("Zombie")) Console.WriteLine($"zombie {(Vector2)zombie.transform.position}");
    var progress = GameObject.Find("progress");
    if (progress != null) Console.WriteLine($"progress {progress.transform.localScale.x:0.00}");
    if (Camera.main != null) Console.WriteLine($"camera {(Vector2)Camera.main.transform.position}");
    // Distinct drops repeats, such as one string shown by several objects.
    foreach (var text in VisibleTexts().Distinct()) Console.WriteLine($"text: {text}");
  }

  /// <summary>
  /// Counts only objects that are active in hierarchy, each giving its first Text if that text is
  /// not empty.
  /// </summary>
  public static string[] VisibleTexts() =>
    Host.scene.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Text>()?.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
}
