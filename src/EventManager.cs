/// <summary>
/// Central publish-subscribe hub: each game event has its own delegate type and a private multicast
/// field on one lazily created instance, reached through static Subscribe, Unsubscribe and Trigger
/// methods. Subscribe appends a handler with +=, Unsubscribe removes one with -=, and Trigger
/// invokes every attached handler synchronously in subscription order. A handler added twice runs
/// twice per trigger until removed twice, so every Subscribe needs a matching Unsubscribe, as in
/// OnDestroy or TearDown. Because triggering is synchronous, all handler effects are complete
/// before a Trigger call returns.
/// </summary>
public class EventManager
{
    /// <summary>
    /// Receives the object being destroyed; LevelObjectBase.Kill raises it and each live
    /// LevelObjectBase uses it to drop that object from its contacts.
    /// </summary>
    public delegate void ObjectDestroyedHandler(LevelObjectBase obj);
    /// <summary>
    /// Carries the dying mob's x and faction; LevelController may spawn a gravestone there for the
    /// Human faction.
    /// </summary>
    public delegate void MobDeathHandler(float xPosition, LevelObjectFaction faction);
    /// <summary>
    /// A mob asking to play a random sound; LevelController grants it only while under its
    /// concurrent-sound cap.
    /// </summary>
    public delegate void MobRandomSoundRequestHandler(MobBase mob);
    /// <summary>
    /// Marks one granted random sound as finished so LevelController lowers its running count.
    /// </summary>
    public delegate void MobRandomSoundCompleteHandler();
    /// <summary>
    /// A wandering zombie asks for a target; LevelController answers within the same call through
    /// FighterZombie.SearchComplete.
    /// </summary>
    public delegate void SeekEnemyHandler(FighterZombie zombie);
    /// <summary>
    /// LevelController handles this by creating a fighter zombie at x 0.
    /// </summary>
    public delegate void SpawnFighterZombieHandler();
    public delegate void GooLevelChangedHandler(int newLevel);
    /// <summary>
    /// CelestialOrbBezier raises sunset and sunrise at the end of arcs; knights flee on sunset and
    /// LevelController plays a battle cry on sunrise.
    /// </summary>
    public delegate void SunsetHandler();
    public delegate void SunriseHandler();
    /// <summary>
    /// Positions are x coordinates only; CameraFollow turns player moves into camera moves and
    /// Background follows the camera.
    /// </summary>
    public delegate void PlayerMovedHandler(float position);
    public delegate void CameraMovedHandler(float position);
    /// <summary>
    /// Level objects set or clear their paused flag, which makes their Update return early.
    /// </summary>
    public delegate void GamePausedHandler();
    public delegate void GameResumedHandler();


    /// <summary>
    /// Lock object used only while creating the single instance.
    /// </summary>
    private static object syncRoot = new object();
    private static EventManager instance;
    private ObjectDestroyedHandler objectDestroyedAction;
    private MobDeathHandler mobDeathAction;
    private MobRandomSoundRequestHandler mobRandomSoundRequestAction;
    private MobRandomSoundCompleteHandler mobRandomSoundCompleteAction;
    private SeekEnemyHandler seekEnemyAction;
    private SpawnFighterZombieHandler spawnFighterZombieAction;
    private GooLevelChangedHandler gooLevelChangedAction;
    private SunsetHandler sunsetAction;
    private SunriseHandler sunriseAction;
    private PlayerMovedHandler playerMovedAction;
    private CameraMovedHandler cameraMovedAction;
    private GamePausedHandler gamePausedAction;
    private GameResumedHandler gameResumedAction;

    private EventManager()
    {

    }

    public static EventManager Instance
    {
        get
        {
            // Double-checked locking: the outer check skips the lock once the instance exists, and
            // the inner one stops two threads that both saw null from creating two instances.
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new EventManager();
                        instance.Init();
                    }
                }
            }
            return instance;
        }
    }

    void Init()
    {

    }

    public static void SubscribeObjectDestroyed(ObjectDestroyedHandler handler)
    {
        Instance.objectDestroyedAction += handler;
    }

    public static void UnsubscribeObjectDestroyed(ObjectDestroyedHandler handler)
    {
        // Removing a handler that was never added leaves the invocation list unchanged.
        Instance.objectDestroyedAction -= handler;
    }

    public static void TriggerObjectDestroyed(LevelObjectBase obj)
    {
        // With no subscribers the field is null, so this check turns a trigger into a no-op.
        if (Instance.objectDestroyedAction != null)
        {
            Instance.objectDestroyedAction(obj);
        }
    }

    public static void SubscribeMobDeath(MobDeathHandler handler)
    {
        Instance.mobDeathAction += handler;
    }

    public static void UnsubscribeMobDeath(MobDeathHandler handler)
    {
        Instance.mobDeathAction -= handler;
    }

    public static void TriggerMobDeath(float xPosition, LevelObjectFaction faction)
    {
        if (Instance.mobDeathAction != null)
        {
            Instance.mobDeathAction(xPosition, faction);
        }
    }

    public static void SubscribeMobRandomSoundRequest(MobRandomSoundRequestHandler handler)
    {
        Instance.mobRandomSoundRequestAction += handler;
    }

    public static void UnsubscribeMobRandomSoundRequest(MobRandomSoundRequestHandler handler)
    {
        Instance.mobRandomSoundRequestAction -= handler;
    }

    public static void TriggerMobRandomSoundRequest(MobBase mob)
    {
        if (Instance.mobRandomSoundRequestAction != null)
        {
            Instance.mobRandomSoundRequestAction(mob);
        }
    }

    public static void SubscribeMobRandomSoundComplete(MobRandomSoundCompleteHandler handler)
    {
        Instance.mobRandomSoundCompleteAction += handler;
    }

    public static void UnsubscribeMobRandomSoundComplete(MobRandomSoundCompleteHandler handler)
    {
        Instance.mobRandomSoundCompleteAction -= handler;
    }

    public static void TriggerMobRandomSoundComplete()
    {
        if (Instance.mobRandomSoundCompleteAction != null)
        {
            Instance.mobRandomSoundCompleteAction();
        }
    }

    public static void SubscribeSeekEnemy(SeekEnemyHandler handler)
    {
        Instance.seekEnemyAction += handler;
    }

    public static void UnsubscribeSeekEnemy(SeekEnemyHandler handler)
    {
        Instance.seekEnemyAction -= handler;
    }

    public static void TriggerSeekEnemy(FighterZombie zombie)
    {
        if (Instance.seekEnemyAction != null)
        {
            Instance.seekEnemyAction(zombie);
        }
    }

    public static void SubscribeSpawnFighterZombie(SpawnFighterZombieHandler handler)
    {
        Instance.spawnFighterZombieAction += handler;
    }

    public static void UnsubscribeSpawnFighterZombie(SpawnFighterZombieHandler handler)
    {
        Instance.spawnFighterZombieAction -= handler;
    }

    public static void TriggerSpawnFighterZombie()
    {
        if (Instance.spawnFighterZombieAction != null)
        {
            Instance.spawnFighterZombieAction();
        }
    }

    public static void SubscribeGooLevelChanged(GooLevelChangedHandler handler)
    {
        Instance.gooLevelChangedAction += handler;
    }

    public static void UnsubscribeGooLevelChanged(GooLevelChangedHandler handler)
    {
        Instance.gooLevelChangedAction -= handler;
    }

    public static void TriggerGooLevelChanged(int newLevel)
    {
        if (Instance.gooLevelChangedAction != null)
        {
            Instance.gooLevelChangedAction(newLevel);
        }
    }

    public static void SubscribeSunset(SunsetHandler handler)
    {
        Instance.sunsetAction += handler;
    }

    public static void UnsubscribeSunset(SunsetHandler handler)
    {
        Instance.sunsetAction -= handler;
    }

    public static void TriggerSunset()
    {
        if (Instance.sunsetAction != null)
        {
            Instance.sunsetAction();
        }
    }

    public static void SubscribeSunrise(SunriseHandler handler)
    {
        Instance.sunriseAction += handler;
    }

    public static void UnsubscribeSunrise(SunriseHandler handler)
    {
        Instance.sunriseAction -= handler;
    }

    public static void TriggerSunrise()
    {
        if (Instance.sunriseAction != null)
        {
            Instance.sunriseAction();
        }
    }

    public static void SubscribePlayerMoved(PlayerMovedHandler handler)
    {
        Instance.playerMovedAction += handler;
    }

    public static void UnsubscribePlayerMoved(PlayerMovedHandler handler)
    {
        Instance.playerMovedAction -= handler;
    }

    public static void TriggerPlayerMoved(float position)
    {
        if (Instance.playerMovedAction != null)
        {
            Instance.playerMovedAction(position);
        }
    }

    public static void SubscribeCameraMoved(CameraMovedHandler handler)
    {
        Instance.cameraMovedAction += handler;
    }

    public static void UnsubscribeCameraMoved(CameraMovedHandler handler)
    {
        Instance.cameraMovedAction -= handler;
    }

    public static void TriggerCameraMoved(float position)
    {
        if (Instance.cameraMovedAction != null)
        {
            Instance.cameraMovedAction(position);
        }
    }

    public static void SubscribeGamePaused(GamePausedHandler handler)
    {
        Instance.gamePausedAction += handler;
    }

    public static void UnsubscribeGamePaused(GamePausedHandler handler)
    {
        Instance.gamePausedAction -= handler;
    }

    public static void TriggerGamePaused()
    {
        if (Instance.gamePausedAction != null)
        {
            Instance.gamePausedAction();
        }
    }

    public static void SubscribeGameResumed(GameResumedHandler handler)
    {
        Instance.gameResumedAction += handler;
    }

    public static void UnsubscribeGameResumed(GameResumedHandler handler)
    {
        Instance.gameResumedAction -= handler;
    }

    public static void TriggerGameResumed()
    {
        if (Instance.gameResumedAction != null)
        {
            Instance.gameResumedAction();
        }
    }
}
