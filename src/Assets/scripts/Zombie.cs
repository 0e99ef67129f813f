/*
 * Drives a pooled zombie. Obtained records its pool and resets its lifetime, Launch sets its
 * travel direction, and FixedUpdate moves it at constant speed. Update counts the lifetime down
 * and applies very large damage once it runs out; Death returns the corpse to the pool. Hitting an
 * "Enemy" sends that object "Infect"; hitting "Geometry" reflects the direction about the first
 * contact normal and sends "BouncedOff".
 */
using UnityEngine;

public class Zombie : MonoBehaviour {
  public float speed = 5.0f;
  public float lifeTime = 20.0f;
  public float remainingLifeTime;
  private Pool ownPool;
  private Vector2 direction;

  void Obtained(Pool ownPool) {
    this.ownPool = ownPool;
    remainingLifeTime = lifeTime;
  }

  void Death(GameObject corpse) {
    // Frees the corpse argument into the pool recorded in Obtained.
    ownPool.Free(corpse);
  }

  void Launch(Vector2 direction) {
    this.direction = direction;
  }

  void FixedUpdate() {
    Vector2 displace = direction * speed * Time.deltaTime;
    // Translate defaults to local space, so any rotation of the zombie turns its path.
    transform.Translate(new Vector3(displace.x, displace.y, 0));
  }

	void Update () {
    remainingLifeTime -= Time.deltaTime;
    if (remainingLifeTime < 0) {
      // Sent every frame while the remaining time is negative.
      GetComponent<Health>().ApplyDamage(100000);
    }
  }

  // as a rigidbody it needs to have bounciness and size set
  void OnCollisionEnter2D(Collision2D collision) {
    string otherTag = collision.collider.tag;
    if (otherTag == "Enemy") {
      GameObject other = collision.collider.gameObject;
      other.SendMessage("Infect");
    } else if (otherTag == "Geometry") {
      Vector2 normal = collision.contacts[0].normal;
      // Direction (1,0) hitting a wall with normal (-1,0) becomes (-1,0).
      direction =  Vector2.Reflect(direction, normal);
      SendMessage("BouncedOff");
    }
  }
}
