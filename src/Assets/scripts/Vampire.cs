/*
 * Handles the player's dash and bite. A dash swaps MotionController metrics for a short time. An
 * attack locks onto the nearest enemy in range, moves onto it and freezes both. Each frame Update
 * ends an expired dash, sends the victim the time since the attack began as "SuckedOn", and angles
 * the arrow child from the movement direction while a victim is held. FinishAttack releases the
 * victim, sends it "SuckStop", and applies -1 damage to the vampire if the victim deactivated
 * itself. WatcherEnter and WatcherExit messages maintain the list of enemies in range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Vampire : MonoBehaviour {
  public float dashCooldownTime = 0.4f;
  public float attackStopTime = 1f;
  public float dashDuration = 0.2f;
  public float preZombificationOffset = 0.2f;
  public MotionMetrics dashMotionMetrics;

  private MotionMetrics originalMotionMetrics;
  public float lastAttackTime;
  private float lastDashTime;
  private bool dashing;

  private Animator animator;
  private SoundController sound;
  private GameObject victim;
  private Transform arrow;
  private ParticleSystem particles;
  private float maxAttackDistanceSqr;

  private List<GameObject> enemiesInRange = new List<GameObject>();
  private ParticleSystem dashParticles;

	void Start () {
    animator = GetComponent<Animator>();
    // Starting at minus the cooldown lets the first dash happen immediately.
    lastDashTime = -dashCooldownTime;
    originalMotionMetrics = GetComponent<MotionController>().metrics;
    sound = SoundController.GetInstance();
    arrow = transform.GetChild(0);
    particles = transform.FindChild("BloodParticles").GetComponent<ParticleSystem>();
    maxAttackDistanceSqr = transform.FindChild("AttackRadius").GetComponent<CircleCollider2D>().radius;
    dashParticles = transform.FindChild("DustDashParticles").GetComponent<ParticleSystem>();
	}

  void Dash() {
    float now = Time.time;

    // With a cooldown of 0.4, a dash at 1.0 s allows the next one only after 1.4 s.
    if (now - lastDashTime > dashCooldownTime) {
      dashing = true;
      // UpdateDash restores the metrics saved in Start after dashDuration.
      SendMessage("ChangeMotionMetrics", dashMotionMetrics);
      lastDashTime = now;
      sound.Play("dash");
      dashParticles.Play();
    }
  }

  void UpdateDash() {
    if (dashing) {
      float now = Time.time;
      if (now - lastDashTime > dashDuration) {
        dashing = false;
        SendMessage("ChangeMotionMetrics", originalMotionMetrics);
        // Ends the dash in MotionController, where the caller's acceleration is honoured again.
        SendMessage("DashEnd");

        dashParticles.Stop();
      }
    }
  }

  void UpdateAttack() {
    if (victim != null) {
      // Total time since Attack, not a per-frame delta; Suckable treats it as accumulated suck
      // time.
      float attackTime = Time.time - lastAttackTime;
      victim.SendMessage("SuckedOn", attackTime, SendMessageOptions.DontRequireReceiver);
    }
  }

  void Attack() {
    animator.SetTrigger("Attack");
    sound.Play("bite");

    StartCoroutine("ShakeLater");

    // Reset on every Attack, even with a victim already held, so a repeated attack restarts the
    // suck timer.
    lastAttackTime = Time.time;

    if (victim == null) {
      victim = NearestEnemy();

      if (victim != null) {
        sound.Play("dash");
        // Places the vampire 0.2 units above the victim.
        transform.position = victim.transform.position + new Vector3(0f,0.2f);
      }
    }

    if (victim != null) {
      // A kinematic body is not moved by forces while the vampire is held on the victim.
      GetComponent<Rigidbody2D>().isKinematic = true;
      SendMessage("Freeze");
      victim.SendMessage("Freeze", SendMessageOptions.DontRequireReceiver);
      particles.Play();
    }
  }

  IEnumerator ShakeLater() {
    yield return new WaitForSeconds(0.2f);

    Camera.main.SendMessage("Shake", 0.1f);
  }

  void FinishAttack() {
    animator.SetTrigger("StopAttack");

    if (victim != null) {
      Vector3 orientation = GetComponent<MotionController>().direction;
      // Positions the victim ahead of the vampire before SuckStop, so a spawned zombie appears at
      // that point.
      victim.transform.position = transform.position + orientation * preZombificationOffset;
      victim.SendMessage("Unfreeze", SendMessageOptions.DontRequireReceiver);
      victim.SendMessage("SuckStop", SendMessageOptions.DontRequireReceiver);
      // SuckStop deactivates the victim only when it zombifies, so inactive here means the bite
      // succeeded.
      if (!victim.activeSelf) {
        GetComponent<Health>().ApplyDamage(-1);
      }
      GetComponent<Rigidbody2D>().isKinematic = false;
      SendMessage("Unfreeze");

      victim = null;
      particles.Stop();
    }
  }

  void Update() {
    UpdateDash();
    UpdateAttack();

    if (victim != null) {
      Vector2 vampireDir = GetComponent<MotionController>().direction;
      arrow.gameObject.SetActive(true);
      Vector3 arrowEulerAngles = arrow.transform.eulerAngles;
      // Vector2.Angle is unsigned (0–180), so right (1,0) gives -90 and left (-1,0) also gives
      // -90.
      arrowEulerAngles.z = -Vector2.Angle(Vector2.up, vampireDir);
      arrow.transform.eulerAngles = arrowEulerAngles;
    } else {
      arrow.gameObject.SetActive(false);
    }
  }

  GameObject NearestEnemy() {
    float minDistanceSqr = 1000000;
    GameObject nearest = null;

    Vector3 vampirePos = transform.position;

    foreach (GameObject go in enemiesInRange) {
      // Inactive entries stay in the list but are skipped.
      if (go.activeSelf) {
        float distanceSqr = (go.transform.position - vampirePos).sqrMagnitude;
        // minDistanceSqr keeps the closest so far; the second test also requires the entry to be
        // under maxAttackDistanceSqr.
        if (distanceSqr < minDistanceSqr && distanceSqr < maxAttackDistanceSqr) {
          nearest = go;
          minDistanceSqr = distanceSqr;
        }
      }
    }

    return nearest;
  }

  void WatcherEnter(CollisionEvent obj) {
    enemiesInRange.Add(obj.target);
  }

  void WatcherExit(CollisionEvent obj) {
    // List.Remove drops only the first matching entry.
    enemiesInRange.Remove(obj.target);
  }

  void ChangeDirection(Vector2 newDirection) {
    Vector3 scale = transform.localScale;
    // An X of exactly zero counts as facing right.
    if (newDirection.x < 0) {
      scale.x = -Mathf.Abs(scale.x);
    } else {
      scale.x = Mathf.Abs(scale.x);
    }
    transform.localScale = scale;

  }

}
