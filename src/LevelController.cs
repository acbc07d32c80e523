/*
 * Populates the level and shares audio limits: it scatters gravestones at Start and answers events
 * by spawning fighter zombies and gravestones, finding enemies for zombies, capping concurrent
 * random mob sounds and playing a knight battle cry at sunrise. Spawned objects are parented under
 * this controller's transform, and its event subscriptions last from Awake to OnDestroy.
 */
using UnityEngine;

public class LevelController : MonoBehaviour
{

    public Transform[] graveStoneSource;
    public Transform fighterZombieSource;
    public int day = 1;
    public int graveSpawnMultiplier = 5;
    public int initialGravestoneRange = 10;
    public float gravestoneY = -1.92f;
    public float fighterZombieY = -1.92f;
    public AudioSource[] knightBattleCry;
    public int maxRandomMobSounds = 5;
    public int graveStoneSpawnChance = 40;

    /// <summary>
    /// Granted random mob sounds not yet reported complete; raised by CheckRandomMobSoundLimit and
    /// lowered by CompleteRandomMobSound.
    /// </summary>
    private int currentRandomSounds;

    private void Awake()
    {
        currentRandomSounds = 0;
        EventManager.SubscribeSpawnFighterZombie(SpawnFighterZombie);
        EventManager.SubscribeSeekEnemy(SeekEnemy);
        EventManager.SubscribeMobRandomSoundRequest(CheckRandomMobSoundLimit);
        EventManager.SubscribeMobRandomSoundComplete(CompleteRandomMobSound);
        EventManager.SubscribeMobDeath(HandleKnightDeath);
        EventManager.SubscribeSunrise(FireRandomKnightBattleCry);
    }

    private void OnDestroy()
    {
        EventManager.UnsubscribeSpawnFighterZombie(SpawnFighterZombie);
        EventManager.UnsubscribeSeekEnemy(SeekEnemy);
        EventManager.UnsubscribeMobRandomSoundRequest(CheckRandomMobSoundLimit);
        EventManager.UnsubscribeMobRandomSoundComplete(CompleteRandomMobSound);
        EventManager.UnsubscribeMobDeath(HandleKnightDeath);
        EventManager.UnsubscribeSunrise(FireRandomKnightBattleCry);
    }

    private void CheckRandomMobSoundLimit(MobBase mob)
    {
        // At the cap the request is dropped silently; the mob's playing flag stays false, so it
        // may ask again later.
        if (currentRandomSounds < maxRandomMobSounds)
        {
            mob.PlayRandomSound();
            currentRandomSounds++;
        }
    }

    private void CompleteRandomMobSound()
    {
        currentRandomSounds--;
    }

    private void FireRandomKnightBattleCry()
    {
        var rng = new System.Random();
        // Next(Length) gives an index from 0 to Length - 1.
        var index = rng.Next(knightBattleCry.Length);
        knightBattleCry[index].Play();
    }

    private void HandleKnightDeath(float xPosition, LevelObjectFaction faction)
    {
        if(faction == LevelObjectFaction.Human)
        {
            var rng = new System.Random();
            // With graveStoneSpawnChance 40, draws 0 to 39 out of 0 to 99 succeed, a 40 percent
            // chance.
            if(rng.Next(100) < graveStoneSpawnChance)
            {
                // Deaths strictly inside (-3, 3) are pushed out by sign: -1.5 becomes -3, while 0
                // and 2.9 become 3; -3 and 3 themselves stay.
                if (xPosition < 0f && xPosition > -3f)
                    xPosition = -3f;
                else if (xPosition < 3f && xPosition >= 0f)
                    xPosition = 3f;
                var startSpawnIndex = rng.Next(graveStoneSource.Length);
                var startSpawn = Instantiate(graveStoneSource[startSpawnIndex], new Vector3(xPosition, gravestoneY, 0), Quaternion.identity);
                startSpawn.transform.parent = transform;
            }
        }
    }

    private void SeekEnemy(FighterZombie zombie)
    {
        // Nearest by x distance alone among "Enemy"-tagged objects; candidates 10000 or more away
        // are ignored, a tie keeps the first found, and with none SearchComplete receives null.
        GameObject[] targets = GameObject.FindGameObjectsWithTag("Enemy");
        float thisZombieX = zombie.transform.position.x;
        GameObject closestTarget = null;
        float shortestDistance = 10000f;
        foreach(GameObject target in targets)
        {
            if(System.Math.Abs(target.transform.position.x - thisZombieX) < shortestDistance)
            {
                closestTarget = target;
                shortestDistance = System.Math.Abs(target.transform.position.x - thisZombieX);
            }
        }
        zombie.SearchComplete(closestTarget);
    }

    private void SpawnFighterZombie()
    {
        // Zombies always appear at x 0 and height fighterZombieY.
        var source = Instantiate(fighterZombieSource, new Vector3(0, fighterZombieY, 0), Quaternion.identity);
        source.transform.parent = transform;
    }

    void Start()
    {
        var rng = new System.Random();
        int direction = 1;

        for (int i = 0; i < graveSpawnMultiplier; i++)
        {
            var index = rng.Next(graveStoneSource.Length);
            // Next(3, initialGravestoneRange) excludes the upper bound, so range 10 gives 3 to 9;
            // direction alternates, so five stones put three on the right and two on the left.
            var randomGravestone = Instantiate(graveStoneSource[index], new Vector3(rng.Next(3, initialGravestoneRange) * direction, gravestoneY, 0), Quaternion.identity);
            randomGravestone.transform.parent = transform;
            direction *= -1;
        }
    }

    void Update()
    {

    }

    internal void InitializeLevel()
    {

    }
}
