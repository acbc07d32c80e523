/*
 * Drives a knight that walks toward the tower, strikes zombie-faction contacts on a cooldown, and
 * on sunset heads for the nearest "Spawn" object and removes itself. Update picks one of three
 * modes each frame: fleeing, attacking while in contact, or advancing. Init, called from Awake,
 * finds the "Tower" and "Necromancer" objects by name and subscribes to sunset; TearDown drops
 * that subscription.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyBehavior : MobBase
{
    Transform Tower;
    Transform Necromancer;
    Transform fleeSpawner;
    public float fleeSpeed = 1.5f;
    public AudioSource attackSound;

    bool isFleeing;
    bool attacking;
    float attackTimeout;

    SpriteRenderer knightSpriteRenderer;
    Animator animator;

    bool isIdle;
    bool isWalking;

    const int STATE_IDLE = 0;
    const int STATE_ATTACK = 1;

    int _currentAnimationState;

    /// <summary>
    /// Order is priority: AttackAction tries each type in turn and hits the first live contact of
    /// that type.
    /// </summary>
    LevelObjectType[] attackPreference = new LevelObjectType[]
    {
        LevelObjectType.Wall,
        LevelObjectType.Zombie,
        LevelObjectType.Tower,
        LevelObjectType.Player,
    };

    public override LevelObjectFaction ObjectFaction
    {
        get
        {
            return LevelObjectFaction.Human;
        }
    }

    public override LevelObjectType ObjectType
    {
        get
        {
            return LevelObjectType.Knight;
        }
    }


    void Awake()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        EventManager.SubscribeSunset(RunAway);

        Tower = GameObject.Find("Tower").transform;
        Necromancer = GameObject.Find("Necromancer").transform;

        knightSpriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        changeState(STATE_IDLE);

        isFleeing = false;
        attacking = false;
    }

    protected override void TearDown()
    {
        base.TearDown();

        EventManager.UnsubscribeSunset(RunAway);
    }

    void Update()
    {
        if (paused)
            return;

        if (isFleeing)
        {
            FleeAction();
        }
        else
        {
            // The attacking flag only blocks new strikes until attackTimeout; while zombies stay
            // in contact the knight neither moves nor strikes during the cooldown.
            if (attacking)
            {
                if (Time.time >= attackTimeout)
                {
                    attacking = false;
                }
            }

            // Only zombie-faction objects count; contact with anything else leaves the knight
            // advancing.
            var enemyContacts = ContactObjects.Where(o => o.ObjectFaction == LevelObjectFaction.Zombie);

            if (enemyContacts.Any())
            {
                if (!attacking)
                {
                    AttackAction(enemyContacts);
                }
            }
            else
            {
                AdvanceAction();
            }
        }
    }

    void FleeAction()
    {
        // The target keeps the spawn point's x but the necromancer's y, so the knight walks toward
        // the necromancer's ground line.
        Vector3 fleePosition = new Vector3(fleeSpawner.position.x, Necromancer.position.y, 0);
        Vector3 direction = fleePosition - transform.position;

        // flipX is true whenever the knight is left of the target x or less than 1 unit right of
        // it.
        if ((transform.position.x - fleeSpawner.position.x) < 1)
        {
            knightSpriteRenderer.flipX = true;
        }
        else
        {
            knightSpriteRenderer.flipX = false;
        }

        direction = direction.normalized;

        // Within 1 unit of the spawn point's x at the necromancer's height, the knight removes
        // itself instead of stepping on.
        if (Vector2.Distance(fleePosition, transform.position) > 1f)
        {
            transform.position = transform.position + direction * fleeSpeed * Time.deltaTime;
        }
        else
        {
            // Leaving through Kill skips HPZero, so no mob-death event is raised and no gravestone
            // roll happens for a fleeing knight.
            Kill();
        }
    }

    /// <summary>
    /// Returns false when no contact matches a preferred type or all matches are destroyed;
    /// attacking then stays false and the next frame tries again.
    /// </summary>
    bool AttackAction(IEnumerable<LevelObjectBase> enemyContacts)
    {
        foreach (var objType in attackPreference)
        {
            var target = enemyContacts.FirstOrDefault(o => o.ObjectType == objType && !o.Destroyed);
            if (target != null)
            {
                attacking = true;
                attackTimeout = Time.time + AttackCooldownInSeconds;
                animator.SetTrigger("KnightAttack");
                attackSound.Play();
                target.TakeDamage(this, Damage);
                return true;
            }
        }

        return false;
    }

    void AdvanceAction()
    {
        // Same walk as FleeAction but toward the tower; unlike fleeing, arriving leaves the knight
        // in place.
        Vector3 tower = new Vector3(Tower.position.x, Necromancer.position.y, 0);
        Vector3 direction = tower - transform.position;

        if ((transform.position.x - Tower.position.x) < 1)
        {
            knightSpriteRenderer.flipX = true;
        }
        else
        {
            knightSpriteRenderer.flipX = false;
        }

        direction = direction.normalized;

        // Halts within 1 unit of the tower's x at the necromancer's height.
        if (Vector2.Distance(tower, transform.position) > 1f)
        {
            transform.position = transform.position + direction * Speed * Time.deltaTime;
        }
    }

    void RunAway()
    {
        // Clearing attacking ends any pending cooldown; the closest spawn is picked once, at the
        // moment of sunset.
        isFleeing = true;
        attacking = false;

        GameObject[] spawn = GameObject.FindGameObjectsWithTag("Spawn");

        fleeSpawner = GetClosestObjectType(spawn);
    }

    /// <summary>
    /// Squared distances keep the same ordering as real ones without a square root; an empty array
    /// returns null.
    /// </summary>
    Transform GetClosestObjectType(GameObject[] objectType)
    {
        Transform tMin = null;
        float minDist = Mathf.Infinity;
        Vector3 currentPos = transform.position;
        foreach (GameObject t in objectType)
        {
            Vector3 diff = t.transform.position - currentPos;
            float curDist = diff.sqrMagnitude;
            if (curDist < minDist)
            {
                minDist = curDist;
                tMin = t.transform;
            }
        }
        return tMin;
    }

    /// <summary>
    /// _currentAnimationState defaults to 0, equal to STATE_IDLE, so a first call with STATE_IDLE
    /// returns before touching the animator.
    /// </summary>
    void changeState(int state)
    {
        if (_currentAnimationState == state)
        {
            return;
        }
        switch (state)
        {
            // The state constant is written directly as the animator's "State" integer.
            case STATE_IDLE:
                animator.SetInteger("State", STATE_IDLE);
                break;
            case STATE_ATTACK:
                animator.SetInteger("State", STATE_ATTACK);
                break;
            default:
                break;
        }
        _currentAnimationState = state;
    }
}
