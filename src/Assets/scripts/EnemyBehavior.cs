/*
 * Drives a police enemy through stunned, idle, walking, chasing and shooting states. Trigger zones
 * reporting through WatcherEnter and WatcherExit move it into chasing and shooting, timers in
 * Update switch it between idle and walking, and suction messages stun it. Movement is handed off
 * by sending ChangeDirection, Accelerate and Decelerate to sibling components. Bullets come from a
 * pool found by name, and on Death the enemy returns itself to the pool that handed it out.
 */
using System;
using UnityEngine;

public enum PoliceManState { Stunned, Idle, Walking, Chasing, Shooting }

public class EnemyBehavior : MonoBehaviour
{
    /// <summary>
    /// This is the delay before the first shot after entering Shooting; later shots use
    /// shootInterval.
    /// </summary>
    public float firstShotDelay = 0.05f;
    public float shootInterval = 0.5f;
    public float suckIncrement = 0.1f;

    public PoliceManState state;
    public bool canShoot = true;

    /// From 0 to 1, chances to move around
    public float mobility = .8f;

    public float minWalkTime = 0.5f;
    public float maxWalkTime = 1.5f;

    public float minIdleTime = 1.0f;
    public float maxIdleTime = 2.3f;

    /// <summary>
    /// Counts down by Time.deltaTime; it serves as the idle or walk timer and as the time left
    /// before the next shot.
    /// </summary>
    float remainingStateDuration;

    Pool bulletPool;
    Pool ownPool;
    Transform victim;
    Animator animator;

    /* -- Initialization -- */
    void Start()
    {
        bulletPool = GameObject.Find("BulletPool").GetComponent<Pool>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// The pool that obtained this enemy; Death frees into it, so it must be set before the enemy
    /// can die.
    /// </summary>
    void Obtained(Pool ownPool)
    {
        this.ownPool = ownPool;
    }

    /* -- Event handling -- */

    void Death()
    {
        ownPool.Free(gameObject);
    }

    /* -- State machine -- */

    void ChangeState(PoliceManState newState)
    {
        // Don't do anything if nothing is going to change. Gets rid of a lot of
        // bugs.
        if (newState != state)
        {
            state = newState;
            SendMessage("PoliceManStateChanged", newState, SendMessageOptions.DontRequireReceiver);

            // Walking and chasing share the Walk trigger, and idle and stunned share Halt.
            if (newState == PoliceManState.Walking || newState == PoliceManState.Chasing)
            {
                animator.SetTrigger("Walk");
            }
            else if (newState == PoliceManState.Shooting)
            {
                animator.SetTrigger("Shoot");
            }
            else if (newState == PoliceManState.Idle || newState == PoliceManState.Stunned)
            {
                animator.SetTrigger("Halt");
            }
        }
    }
    
    void ChangeToHarmlessState()
    {
        // With mobility 0.8, about four in five transitions choose walking.
        if (UnityEngine.Random.Range(0, 1.0f) < mobility)
        {
            ChangeToWalking();
        }
        else
        {
            ChangeToIdle();
        }
    }

    void ChangeToHarmlessIfTimeIsUp()
    {
        remainingStateDuration -= Time.deltaTime;

        if (remainingStateDuration < 0)
        {
            ChangeToHarmlessState();
        }
    }

    void ChangeToWalking()
    {
        ChangeState(PoliceManState.Walking);

        remainingStateDuration = UnityEngine.Random.Range(minWalkTime, maxWalkTime);
        // The vector lies inside the unit circle and is not normalized.
        var direction = UnityEngine.Random.insideUnitCircle;

        SendMessage("ChangeDirection", direction, SendMessageOptions.DontRequireReceiver);

        // Flip
        var scale = transform.localScale;
        // A positive x direction gives a negative scale.x and a negative one gives a positive
        // scale.x; Mathf.Sign returns 1 for 0.
        scale.x = -Mathf.Abs(scale.x) * Mathf.Sign(direction.x);
        transform.localScale = scale;

        SendMessage("Accelerate", -1.0f, SendMessageOptions.DontRequireReceiver);
    }

    void ChangeToIdle()
    {
        ChangeState(PoliceManState.Idle);

        remainingStateDuration = UnityEngine.Random.Range(minIdleTime, maxIdleTime);
        SendMessage("Decelerate", SendMessageOptions.DontRequireReceiver);
    }

    void ChangeToChase()
    {
        ChangeState(PoliceManState.Chasing);
        // Aims once right away; Update keeps re-aiming while the enemy is chasing.
        UpdateChase();

        SendMessage("Accelerate", -1);
    }

    void UpdateChase()
    {
        // Turn to the victim
        if (victim == null)
        {
            // Falls back to the object tagged Player when no zone has reported a target yet.
            victim = GameObject.FindGameObjectWithTag("Player").transform;
        }
        Vector2 dir = (victim.position - transform.position).normalized;
        SendMessage("ChangeDirection", dir);

        var scale = transform.localScale;
        scale.x = -Mathf.Abs(scale.x) * Mathf.Sign(dir.x);
        transform.localScale = scale;
    }

    /** Collision detection overrides */

    void WatcherEnter(CollisionEvent obj)
    {
        if (obj.watcherKey == "ShootRadius")
        {
            if (canShoot)
            {
                ChangeState(PoliceManState.Shooting);

                SendMessage("Decelerate");
                // The first shot comes after firstShotDelay rather than a full interval.
                remainingStateDuration = firstShotDelay;
            }
        }
        else if (obj.watcherKey == "ChaseRadius")
        {
            ChangeToChase();
        }
        else if (obj.watcherKey == "AlertRadius")
        {
            SendMessage("GetAlerted");
        }

        // The target is stored after the key is handled, so a chase started here first aims at the
        // previously stored victim, or at the Player if none.
        victim = obj.target.transform;
    }

    void WatcherExit(CollisionEvent obj)
    {
        if (obj.watcherKey == "ShootRadius")
        {
            // Leaving the shoot zone falls back to chasing, and leaving the chase zone ends
            // pursuit.
            ChangeToChase();
        }
        else if (obj.watcherKey == "ChaseRadius")
        {
            ChangeToHarmlessState();
        }

    }

    /* -- Actions -- */
    
    void Shoot()
    {
        var direction = (victim.position - transform.position).normalized;
        var bullet = bulletPool.Obtain(transform.position);
        bullet.SendMessage("Launch", (Vector2)direction);
        SoundController.GetInstance().Play("shot");
    }

    /* -- Messages hook -- */
    void SuckedOn()
    {
        SendMessage("Decelerate");
        // The state is set directly rather than through ChangeState, so no state message or
        // animator trigger is sent; Update then does nothing until SuckStop.
        state = PoliceManState.Stunned;
    }

    void SuckStop()
    {
        ChangeToHarmlessState();
    }

    /* -- Main logic -- */


    void Update()
    {
        switch (state)
        {
            case PoliceManState.Idle:
                ChangeToHarmlessIfTimeIsUp();
                break;

            case PoliceManState.Shooting:
                // A deactivated victim ends shooting and sends the enemy back to a harmless state.
                if (victim.gameObject.activeSelf)
                {
                    remainingStateDuration -= Time.deltaTime;

                    if (remainingStateDuration < 0)
                    {
                        Shoot();
                        // With the defaults, shots fire 0.05 s after entering Shooting and then
                        // every 0.5 s.
                        remainingStateDuration = shootInterval;
                    }
                }
                else
                {
                    ChangeToHarmlessState();
                }

                break;

            case PoliceManState.Chasing:
                UpdateChase();
                break;

            case PoliceManState.Walking:
                ChangeToHarmlessIfTimeIsUp();
                break;

            case PoliceManState.Stunned:
                break;

            default:
                break;
        }
    }
}
