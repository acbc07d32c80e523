/*
 * Checks the rules that the jobs rest on, with related cases grouped in each test: event
 * subscription counts, handlers of destroyed objects, rebuild and heal rules, knight targeting and
 * flight, the zombie sound cap and where gravestones fall. Each test builds its case directly
 * through EventManager triggers, TakeDamage, PowerUp and prefabs placed on the ground, instead of
 * playing the game through to that point.
 */
using System.Linq;
using Assets.Scripts.StructureControllers;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, related cases together.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Places a prefab copy at height Scene.Ground and the given x, so a case can set exact
    /// distances.
    /// </summary>
    static T Spawn<T>(T prefab, float x) where T : Component =>
        Object.Instantiate(prefab, new Vector3(x, Scene.Ground, 0f), Quaternion.identity);

    [Fact]
    public void EachSubscriptionRunsOnceAndEachUnsubscribeRemovesOne()
    {
        int calls = 0;
        EventManager.SunsetHandler handler = () => calls++;
        // A trigger with no subscribers must simply do nothing.
        EventManager.TriggerSunset();
        EventManager.SubscribeSunset(handler);
        EventManager.SubscribeSunset(handler);
        EventManager.TriggerSunset();
        Assert.Equal(2, calls);
        EventManager.UnsubscribeSunset(handler);
        EventManager.TriggerSunset();
        Assert.Equal(3, calls);
        // Unsubscribing more often than the handler was subscribed has no further effect and must
        // not fail.
        EventManager.UnsubscribeSunset(handler);
        EventManager.UnsubscribeSunset(handler);
        EventManager.TriggerSunset();
        Assert.Equal(3, calls);
    }

    [Fact]
    public void DestroyedObjectsNoLongerHandleEvents()
    {
        StartGame();
        Object.Destroy(scene.Level.gameObject);
        Object.Destroy(scene.GooText.transform.parent.gameObject);
        // This frame lets the destruction take effect before any event fires.
        EngineHost.Frame();
        EventManager.TriggerSunrise();
        EventManager.TriggerPlayerMoved(50f);
        EventManager.TriggerCameraMoved(50f);
        EventManager.TriggerGooLevelChanged(5);
        EngineHost.Frame();
        Assert.Empty(All<EnemyBehavior>());
        Assert.DoesNotContain(scene.Level.knightBattleCry, cry => cry.isPlaying);
        Assert.False(scene.Music.dayIntro.isPlaying);
        Assert.Equal((0f, 0f), (X(scene.Camera), X(scene.Sky)));
        // None of the destroyed objects' handlers may react: no knight, battle cry or day music,
        // camera and sky left at 0, and the goo text still 0.
        Assert.Equal("0", scene.GooText.text);
    }

    [Fact]
    public void StructuresRebuildWithTheDeficitAndOnlyHealAtMaxLevel()
    {
        StartGame();
        WallController wall = scene.RightWall;
        // Two hits totalling 2 MaxHP + 3 destroy the wall and leave a deficit of 3.
        wall.TakeDamage(scene.Knight, wall.MaxHP);
        wall.TakeDamage(scene.Knight, wall.MaxHP + 3);
        Assert.True(wall.Destroyed);
        Assert.True(wall.PowerUp());
        Assert.Equal((1, wall.MaxHP - 3, false), (wall.CurrentLevel, wall.CurrentHP, wall.Destroyed));
        Assert.Equal(StructureController.STRUCTURE_LAYER, wall.gameObject.layer);
        // Below the top level a PowerUp only raises the level and keeps HP at MaxHP - 3.
        Assert.True(wall.PowerUp());
        Assert.Equal((2, wall.MaxHP - 3), (wall.CurrentLevel, wall.CurrentHP));
        Assert.True(wall.PowerUp());
        // Only at level 2 does PowerUp heal to MaxHP; with both level and HP full it returns
        // false.
        Assert.Equal((2, wall.MaxHP), (wall.CurrentLevel, wall.CurrentHP));
        Assert.False(wall.PowerUp());
    }

    [Fact]
    public void KnightsHitByPreferenceOncePerCooldownAndFleeToTheNearestSpawn()
    {
        StartGame();
        EventManager.TriggerSpawnFighterZombie();
        FighterZombie zombie = Assert.Single(All<FighterZombie>());
        // A knight at 0.5 can reach the zombie, the tower and the player, and is expected to hit
        // the zombie first.
        EnemyBehavior knight = Spawn(scene.Knight, 0.5f);
        EngineHost.Run(0.04f);
        Assert.Equal(zombie.StartingHP - knight.Damage, zombie.CurrentHP);
        zombie.TakeDamage(knight, zombie.CurrentHP);
        EngineHost.Run(knight.AttackCooldownInSeconds + 0.04f);
        TowerController tower = scene.Tower;
        Assert.Equal(tower.StartingHP - knight.Damage, tower.CurrentHP);
        // Half a cooldown after its hit on the tower, no second hit may land, and the player is
        // still untouched.
        EngineHost.Run(knight.AttackCooldownInSeconds / 2);
        Assert.Equal(tower.StartingHP - knight.Damage, tower.CurrentHP);
        Assert.Equal(scene.Player.MaxHP, scene.Player.CurrentHP);
        EventManager.TriggerSunset();
        EngineHost.Run(1f);
        // At sunset a knight at 0.5 flees right, toward the spawn at 20.
        Assert.True(X(knight) > 1.5f);
    }

    [Fact]
    public void ZombieSoundsStopAtTheCapAndAFinishedSoundFreesItsSlot()
    {
        StartGame();
        scene.Level.maxRandomMobSounds = 1;
        EventManager.TriggerSpawnFighterZombie();
        EventManager.TriggerSpawnFighterZombie();
        FighterZombie[] zombies = All<FighterZombie>();
        RunUntil(() => zombies.Any(z => z.IsPlayingRandomSound()), 30f);
        FighterZombie playing = zombies.Single(z => z.IsPlayingRandomSound());
        FighterZombie other = zombies.Single(z => z != playing);
        // With the cap at one sound, the request is refused while the other zombie's sound plays,
        // and granted once it has finished.
        EventManager.TriggerMobRandomSoundRequest(other);
        Assert.False(other.IsPlayingRandomSound());
        RunUntil(() => !playing.IsPlayingRandomSound(), 3f);
        EventManager.TriggerMobRandomSoundRequest(other);
        Assert.True(other.IsPlayingRandomSound());
    }

    [Fact]
    public void OnlyKnightsLeaveGravestonesAndThoseOffTheCentreStrip()
    {
        StartGame();
        scene.Level.graveStoneSpawnChance = 100;
        // With a 100 percent chance, graves inside the centre strip move out to ±3 on their own
        // side, with 0 going to +3, while those at -3 and 5 stay where they are.
        foreach (float x in new[] { 0f, 2.9f, -3f, 5f })
            Spawn(scene.Knight, x).TakeDamage(scene.Player, 100);
        // A dead zombie leaves no grave, and with the chance at 0 neither does a knight.
        Spawn(scene.Zombie, 6f).TakeDamage(scene.Knight, 100);
        scene.Level.graveStoneSpawnChance = 0;
        Spawn(scene.Knight, 7f).TakeDamage(scene.Player, 100);
        Assert.Equal(new[] { -3f, 3f, 3f, 5f }, All<GravestoneController>().Select(X).OrderBy(x => x));
    }
}
