/*
 * Drives a zombie ally that paces around its spawn point, asks for the nearest enemy, walks toward
 * it along x within plus or minus maxRange, and strikes human-faction contacts on a cooldown.
 * While wandering it raises a seek request whenever no search is pending; LevelController answers
 * synchronously through SearchComplete, which either stores a target and ends wandering or leaves
 * it wandering to ask again next frame. When the target is gone it resumes wandering around its
 * current position, and it occasionally requests a random sound.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FighterZombie : MobBase
{
    public int wanderDistance = 5;
    public float maxRange = 21f;
    public AudioSource attackSound;

    bool wandering = true;
    int facing;
    bool searchingForEnemies;
    float spawnPosition;
    GameObject target;
    SpriteRenderer zombieSpriteRenderer;
    bool attacking;
    float attackTimeout;

    public override LevelObjectFaction ObjectFaction
    {
        get
        {
            return LevelObjectFaction.Zombie;
        }
    }

    public override LevelObjectType ObjectType
    {
        get
        {
            return LevelObjectType.Zombie;
        }
    }

    void Awake()
    {
        Init();
    }

    public override void Init()
    {
        base.Init();

        zombieSpriteRenderer = GetComponent<SpriteRenderer>();

        spawnPosition = transform.position.x;

        var rng = new System.Random();
        // Next(0, 2) yields 0 or 1, so facing ends as -1 with flipX false or 1 with flipX true.
        facing = rng.Next(0, 2);
        if (facing == 0)
        {
            facing = -1;
            zombieSpriteRenderer.flipX = false;
        }
        else
        {
            zombieSpriteRenderer.flipX = true;
        }
    }

    /// <summary>
    /// Clearing searchingForEnemies lets Update issue a fresh search; a null result keeps the
    /// zombie wandering.
    /// </summary>
    public void SearchComplete(GameObject newTarget)
    {
        searchingForEnemies = false;
        if(newTarget != null)
        {
            wandering = false;
            target = newTarget;
        }
    }

    void Start()
    {

    }

    void Update()
    {
        if (paused)
            return;

        if(attacking && Time.time >= attackTimeout)
        {
            attacking = false;
        }

        var rand = new System.Random();
        // Next(100) < 1 is a 1-in-100 chance per frame, asked only while no granted sound is
        // playing.
        if(!IsPlayingRandomSound() && rand.Next(100) < 1)
            EventManager.TriggerMobRandomSoundRequest(this);

        if (wandering && !searchingForEnemies)
        {
            // Set before triggering because the handler calls SearchComplete, which clears it,
            // inside this call; set afterward it would stay true and no later search would run.
            searchingForEnemies = true;
            EventManager.TriggerSeekEnemy(this);
        }

        if (wandering)
        {
            WanderAction();
        }
        else
        {
            var enemyContacts = ContactObjects.Where(o => o.ObjectFaction == LevelObjectFaction.Human);
            
            if (enemyContacts.Any())
            {
                if (!attacking)
                {
                    AttackAction(enemyContacts);
                }
            }
            else if(target != null)
            {
                SeekAction();
            }
            else
            {
                // A destroyed target GameObject compares equal to null under Unity's object
                // equality, so the zombie lands here and recentres its pacing range on where it
                // stands.
                wandering = true;
                spawnPosition = transform.position.x;
            }
        }
    }

    private bool AttackAction(IEnumerable<LevelObjectBase> enemyContacts)
    {
        Debug.Log(name + ": Attacking");
        // Any non-destroyed human contact will do; there is no type preference.
        LevelObjectBase target = enemyContacts.FirstOrDefault(o => !o.Destroyed);
        if (target != null)
        {
            attacking = true;
            attackTimeout = Time.time + AttackCooldownInSeconds;
            target.TakeDamage(this, Damage);
            return true;
        }

        return false;
    }

    void SeekAction()
    {
        // Only x is compared and moved; a step that would cross either maxRange bound is skipped
        // entirely, so the zombie stops just short of it.
        if ((transform.position.x - target.transform.position.x) < 0)
        {
            facing = 1;
            zombieSpriteRenderer.flipX = true;
            if ((transform.position.x + Speed * Time.deltaTime) <= maxRange)
            {
                transform.Translate(Vector3.right * Speed * Time.deltaTime);
            }
        }
        else
        {
            facing = -1;
            zombieSpriteRenderer.flipX = false;
            if ((transform.position.x + -1 * Speed * Time.deltaTime) >= -1 * maxRange)
            {
                transform.Translate(Vector3.left * Speed * Time.deltaTime);
            }
        }
    }

    void WanderAction()
    {
        // Turns when the next step would pass maxRange or when the distance from spawnPosition
        // reaches wanderDistance.
        if (((transform.position.x + facing*Speed*Time.deltaTime) > maxRange) || (System.Math.Abs(transform.position.x - spawnPosition) >= wanderDistance))
        {
            facing *= -1;
        }

        // facing's sign alone picks the direction; flipX true goes with moving right.
        if(facing < 0)
        {
            zombieSpriteRenderer.flipX = false;
            transform.Translate(Vector3.left * Speed * Time.deltaTime);
        }
        else
        {
            zombieSpriteRenderer.flipX = true;
            transform.Translate(Vector3.right * Speed * Time.deltaTime);
        }
    }
}
