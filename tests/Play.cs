using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Plays the Factory level as the start builds it, through the stand-in's host.
static class Play {
  public static void Factory(bool keyboard = false) {
    Host.Reset();
    Levels.Register(keyboard);
    // A fixed seed makes wandering and spawning repeat on every run, so the frame counts in the
    // tests hold.
    UnityEngine.Random.InitState(1);
    Host.MoveMouse(400, 300);
    Host.Load(1);
    Host.Step(3);
  }

  public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
  public static GameObject[] Enemies => GameObject.FindGameObjectsWithTag("Enemy");
  public static GameObject Enemy(string name) => Array.Find(Enemies, e => e.name == name);

  // The texts of the speech bubbles that are showing.
  public static string[] Bubbles => GameObject.FindGameObjectWithTag("canvas").transform.Cast<Transform>()
    .Where(p => p.gameObject.activeSelf).Select(p => p.GetChild(0).GetComponent<Text>().text).ToArray();

  public static (string output, string error) Capture(Action action) {
    // The console writers are restored in the finally block, so an action that throws does not
    // leave later output redirected.
    TextWriter output = new StringWriter(), error = new StringWriter(), stdout = Console.Out, stderr = Console.Error;
    Console.SetOut(output);
    Console.SetError(error);
    try {
      action();
    } finally {
      Console.SetOut(stdout);
      Console.SetError(stderr);
    }
    return (output.ToString(), error.ToString());
  }

  // Runs the frames and returns what they printed; no error may be written.
  public static string Run(int frames) {
    var (output, error) = Capture(() => Host.Step(frames));
    Assert.Equal("", error);
    return output;
  }

  /// <summary>
  /// The key is held for the given frames, then one more frame runs so the release is seen. Output
  /// from both is returned.
  /// </summary>
  public static string Click(KeyCode key, int frames = 1) {
    Host.Press(key);
    var output = Run(frames);
    Host.Release(key);
    return output + Run(1);
  }
}
