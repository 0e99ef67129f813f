/*
 * Moves a pooled bullet in a straight line and returns it to its pool on any collision. On
 * Obtained it aims at the player's current position; Launch can replace that direction and first
 * moves the bullet by bulletInitialOffset. Colliders tagged Player or Zombie are sent ApplyDamage
 * before the bullet is freed.
 */
using UnityEngine;

public class scrBullet : MonoBehaviour {

  private GameObject player;
  private Vector3 dir;
  public float bulletSpeed;
  public float bulletDamage;
  public float bulletInitialOffset = 3.0f;

  private Pool pool;

  void Obtained(Pool pool) {
    this.pool = pool;
    player = GameObject.FindGameObjectWithTag("Player");
    // Pool.Obtain sets the position before sending Obtained, so this aims from the spawn point.
    dir = player.transform.position - transform.position;
    dir.Normalize();
  }

  void Launch(Vector2 direction) {
    dir = direction;
    transform.Translate(dir * bulletInitialOffset);
  }

  void Update() {
    // Translate uses local space by default.
    transform.Translate(dir * Time.deltaTime * bulletSpeed);
  }

  void OnCollisionEnter2D(Collision2D col) {
    if (col.gameObject.tag == "Player" || col.gameObject.tag == "Zombie") {
      col.gameObject.SendMessage("ApplyDamage", bulletDamage, SendMessageOptions.DontRequireReceiver);
    }
    // The bullet returns to the pool whatever it hits.
    pool.Free(gameObject);
  }

}
