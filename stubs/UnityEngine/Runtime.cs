// Stands in for the Unity engine: time, input set by the host, levels, resources, the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public static class Time {
    public static float time { get; internal set; }
    public static float deltaTime => 0.02f;
  }

  public enum KeyCode { A, D, S, W, Space, Mouse0, Mouse1 }

  // GetKey and GetMouseButton hold until released; the Down and Up forms answer in the one frame after the change.
  public static class Input {
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
    static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

    public static Vector3 mousePosition { get; internal set; }

    internal static void NextFrame() {
      (down, pressed) = (pressed, new HashSet<KeyCode>());
      (up, released) = (released, new HashSet<KeyCode>());
    }

    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
    public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
  }

  // A level loads at the end of the frame that asks for it.
  public static class Application {
    public static int loadedLevel { get; internal set; }
    public static string loadedLevelName => Host.levels[loadedLevel].name;
    public static void LoadLevel(int index) => Host.pendingLevel = index;
    public static void LoadLevel(string name) => LoadLevel(Host.levels.FindIndex(l => l.name == name));
  }

  public static class Resources {
    internal static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();
    public static Object Load(string path) => assets.FirstOrDefault(a => a.path == path).asset;
    public static T[] LoadAll<T>(string path) where T : Object =>
      assets.Where(a => a.path.StartsWith(path + "/")).Select(a => a.asset).OfType<T>().ToArray();
  }

  public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
    public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
  }

  public class UnityException : Exception {
    public UnityException(string message) : base(message) { }
  }

  public class ExecuteInEditMode : Attribute { }
}
