// Stands in for the Unity engine: components that hold state only (nothing is rendered, no sound is output),
// the camera's orthographic projection onto an 800 x 600 screen, and AudioSource.Play writing the clip's name.
using System;

namespace UnityEngine {
  public class Sprite : Object { }
  public class Material : Object { }

  public class AudioClip : Object {
    public float length;
  }

  public class Renderer : Component {
    /// <summary>
    /// Bounds come from the absolute local scale alone and stay centred on the origin, unlike
    /// Unity, which gives the world-space box around the drawn sprite.
    /// </summary>
    public Bounds bounds {
      get {
        var s = transform.localScale;
        return new Bounds { size = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) };
      }
    }
  }

  public class SpriteRenderer : Renderer {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public struct AnimatorStateInfo {
    public float length;
  }

  public class Animator : Component {
    public float clipLength;
    public string trigger; // the last trigger set

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { length = clipLength };
    public void SetTrigger(string name) => trigger = name;
  }

  public class ParticleSystem : Component {
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
  }

  public class AudioSource : Component {
    public AudioClip clip;
    public float pitch = 1;

    public void Play() => Console.WriteLine("sound: " + clip.name);
  }

  public class Camera : Component {
    public float orthographicSize = 5;
    public float aspect => 800f / 600;

    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

    // Screen pixels, (0, 0) bottom left.
    public Vector3 WorldToScreenPoint(Vector3 position) {
      var offset = position - transform.position;
      return new Vector3(400 + offset.x / (orthographicSize * aspect) * 400, 300 + offset.y / orthographicSize * 300);
    }
  }

  public class RectTransform : Component {
    public Vector2 sizeDelta;
  }
}

namespace UnityEngine.UI {
  public class Image : Component {
    public Color color = Color.white;
  }

  public class Text : Component {
    public string text = "";
  }
}
