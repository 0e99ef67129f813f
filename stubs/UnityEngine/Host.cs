// Stands in for the Unity engine: the host's part. The program that plays the game (the start, the tests) registers the
// levels and the assets, loads a level, presses keys and buttons, moves the mouse and steps the frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public static class Host {
    public static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
    internal static readonly List<Routine> routines = new List<Routine>();
    internal static readonly List<(GameObject go, float at)> destroys = new List<(GameObject, float)>();
    internal static int pendingLevel = -1;
    static int frame;

    internal class Routine {
      public MonoBehaviour owner;
      public IEnumerator body;
      public float until;
      public int frame;
    }

    public static void Reset() {
      levels.Clear();
      Resources.assets.Clear();
      Input.held.Clear();
      Input.pressed.Clear();
      Input.released.Clear();
      Input.mousePosition = Vector3.zero;
      frame = 0;
      Time.time = 0;
      Load(-1);
    }

    public static void AddLevel(string name, Action build) => levels.Add((name, build));

    // An asset lies outside the scene (no Start, no Update, not found); Instantiate copies it in. A path registers it with Resources.
    public static T Asset<T>(T asset, string path = null) where T : Object {
      if (asset is GameObject go) Remove(go);
      if (path != null) Resources.assets.Add((path, asset));
      return asset;
    }

    // Drops every object of the scene and runs the level's builder.
    public static void Load(int index) {
      scene.Clear();
      routines.Clear();
      destroys.Clear();
      Physics2D.touching.Clear();
      pendingLevel = -1;
      Application.loadedLevel = index;
      if (index >= 0) levels[index].build();
    }

    public static void Press(KeyCode key) {
      Input.held.Add(key);
      Input.pressed.Add(key);
    }

    public static void Release(KeyCode key) {
      Input.held.Remove(key);
      Input.released.Add(key);
    }

    public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y);

    public static void Step(int frames = 1) {
      for (int n = 0; n < frames; n++) {
        frame++;
        Time.time = frame * Time.deltaTime;
        Input.NextFrame();
        for (int i = 0; i < scene.Count; i++)
          foreach (var c in scene[i].components.ToArray())
            if (c is MonoBehaviour m && !m.started && scene[i].activeInHierarchy) {
              m.started = true;
              Call(m, "Start");
            }
        Each("FixedUpdate");
        Physics2D.Step();
        Each("Update");
        foreach (var r in routines.ToArray())
          if (routines.Contains(r) && r.frame < frame && Time.time >= r.until - 1e-4f) {
            bool alive = false;
            Safe(() => alive = Advance(r));
            if (!alive) routines.Remove(r);
          }
        foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-4f).ToList()) {
          destroys.Remove(d);
          Remove(d.go);
        }
        if (pendingLevel >= 0) Load(pendingLevel);
      }
    }

    internal static bool Advance(Routine r) {
      r.frame = frame;
      if (!r.body.MoveNext()) return false;
      r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
      return true;
    }

    static void Remove(GameObject go) {
      go.transform.parent = null;
      foreach (var t in Tree(go.transform)) {
        scene.Remove(t.gameObject);
        routines.RemoveAll(r => r.owner.gameObject == t.gameObject);
      }
    }

    static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.Cast<Transform>().SelectMany(Tree));

    static void Each(string message) {
      foreach (var go in scene.ToArray())
        foreach (var c in go.components.ToArray())
          if (c is MonoBehaviour m && m.started && go.activeInHierarchy) Call(m, message);
    }

    static void Call(Component c, string message) {
      foreach (var method in GameObject.Methods(c.GetType(), message))
        Safe(() => GameObject.Invoke(c, method, null));
    }

    // An error thrown inside a script's callback is written as Unity's console would, and the frame goes on.
    internal static void Safe(Action action) {
      try {
        action();
      } catch (Exception e) {
        Console.Error.WriteLine(e.GetType().Name + ": " + e.Message);
      }
    }
  }
}
