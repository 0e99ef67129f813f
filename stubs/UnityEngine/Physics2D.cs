// Stands in for the Unity engine: 2D physics with circles only. Bodies move by their velocity; overlapping colliders
// get trigger or collision messages; nothing pushes them apart.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
  public class Collider2D : Component {
    public bool isTrigger;
  }

  public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
  }

  public class Rigidbody2D : Component {
    public Vector2 velocity;
    public float angularVelocity;
    public bool isKinematic;

    public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    public void AddTorque(float torque) => angularVelocity += torque * Time.deltaTime;
  }

  public struct ContactPoint2D {
    public Vector2 normal;
  }

  public class Collision2D {
    public Collider2D collider;
    public GameObject gameObject;
    public ContactPoint2D[] contacts;
  }

  static class Physics2D {
    internal static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

    internal static void Step() {
      var active = Host.scene.Where(go => go.activeInHierarchy).ToList();
      foreach (var body in active.SelectMany(go => go.GetComponents<Rigidbody2D>()))
        body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);

      var colliders = active.SelectMany(go => go.GetComponents<CircleCollider2D>()).ToList();
      var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
      for (int i = 0; i < colliders.Count; i++)
        for (int j = i + 1; j < colliders.Count; j++) {
          CircleCollider2D a = colliders[i], b = colliders[j];
          if (a.gameObject == b.gameObject ||
              Vector2.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
          now.Add((a, b));
          bool trigger = a.isTrigger || b.isTrigger;
          // Contacts are reported without any Rigidbody2D, and a solid overlap sends only
          // OnCollisionEnter2D, unlike Unity, which needs a rigidbody on one side and also sends
          // OnCollisionStay2D and OnCollisionExit2D.
          if (!touching.Contains((a, b))) {
            if (trigger) Both(a, b, "OnTriggerEnter2D");
            else {
              Collide(a, b);
              Collide(b, a);
            }
          } else if (trigger) Both(a, b, "OnTriggerStay2D");
        }
      foreach (var (a, b) in touching.Where(p => !now.Contains(p)))
        if (a.isTrigger || b.isTrigger) Both(a, b, "OnTriggerExit2D");
      touching = now;
    }

    static void Both(Collider2D a, Collider2D b, string message) {
      Host.Safe(() => a.gameObject.Send(message, b));
      Host.Safe(() => b.gameObject.Send(message, a));
    }

    // The contact's normal points from the other collider towards this one.
    static void Collide(Collider2D self, Collider2D other) {
      var normal = ((Vector2)(self.transform.position - other.transform.position)).normalized;
      var collision = new Collision2D { collider = other, gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
      Host.Safe(() => self.gameObject.Send("OnCollisionEnter2D", collision));
    }
  }
}
