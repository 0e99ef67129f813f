// Stands in for the Unity engine: vectors, rotations about the z axis (the only ones this 2D game turns), colours and maths.
using System;
using System.Globalization;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 zero => new Vector2(0, 0);
    public static Vector2 up => new Vector2(0, 1);

    public float sqrMagnitude => x * x + y * y;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector2 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public void Normalize() => this = normalized;

    public static float Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;
    public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
    /// <summary>
    /// A zero vector gives 90 degrees here, because its normalized form is zero and the dot is 0;
    /// Unity returns 0 for that case.
    /// </summary>
    public static float Angle(Vector2 from, Vector2 to) =>
      (float)(Math.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * Mathf.Rad2Deg);
    public static Vector2 Reflect(Vector2 direction, Vector2 normal) => direction - normal * (2 * Dot(direction, normal));

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
  }

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);

    public float sqrMagnitude => x * x + y * y + z * z;
    public float magnitude => (float)Math.Sqrt(sqrMagnitude);
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
    public void Normalize() => this = normalized;

    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
  }

  public struct Quaternion {
    internal float angle; // degrees about the z axis

    /// <summary>
    /// Only the z part of the axis is kept, and it multiplies the angle, so a turn about x or y
    /// does nothing here and a non-unit axis scales the angle; Unity turns about any axis and
    /// normalises it first.
    /// </summary>
    public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { angle = angle * axis.z };

    public static Vector3 operator *(Quaternion q, Vector3 v) {
      double rad = q.angle * Mathf.PI / 180, cos = Math.Cos(rad), sin = Math.Sin(rad);
      return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
    }
  }

  public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color white => new Color(1, 1, 1);
    public static Color red => new Color(1, 0, 0);
    public static Color cyan => new Color(0, 1, 1);
    public static Color magenta => new Color(1, 0, 1);
  }

  public struct GradientColorKey {
    public Color color;
    public float time;

    public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
  }

  public class Gradient {
    public GradientColorKey[] colorKeys;

    // The colour at time t, blended between the colour keys around it.
    public Color Evaluate(float t) {
      // Alpha is blended from the colour keys here, while a Unity gradient takes alpha from its
      // separate alpha keys.
      for (int i = 1; i < colorKeys.Length; i++)
        if (t < colorKeys[i].time) {
          GradientColorKey from = colorKeys[i - 1], to = colorKeys[i];
          float k = Mathf.Clamp((t - from.time) / (to.time - from.time), 0, 1);
          return new Color(Mathf.Lerp(from.color.r, to.color.r, k), Mathf.Lerp(from.color.g, to.color.g, k),
                           Mathf.Lerp(from.color.b, to.color.b, k), Mathf.Lerp(from.color.a, to.color.a, k));
        }
      return colorKeys[colorKeys.Length - 1].color;
    }
  }

  public struct Bounds {
    public Vector3 size;
  }

  public static class Mathf {
    public const float PI = (float)Math.PI;
    public const float Rad2Deg = 180 / PI;

    public static float Abs(float f) => Math.Abs(f);
    public static float Sign(float f) => f >= 0 ? 1 : -1;
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float PingPong(float t, float length) => length - Abs(t - (float)Math.Floor(t / (2 * length)) * 2 * length - length);

    // Eases in and out between from and to.
    public static float SmoothStep(float from, float to, float t) {
      t = Clamp(t, 0, 1);
      return Lerp(from, to, t * t * (3 - 2 * t));
    }
  }

  public static class Random {
    static System.Random random = new System.Random();

    public static void InitState(int seed) => random = new System.Random(seed);
    public static float value => (float)random.NextDouble();
    public static float Range(float min, float max) => min + value * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);

    public static Vector2 insideUnitCircle {
      get {
        double angle = value * 2 * Math.PI, radius = Math.Sqrt(value);
        return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
      }
    }
  }
}
