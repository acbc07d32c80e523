/*
 * Plays each job of the game end to end. Every test starts from the scene that the GameTest
 * constructor builds after resetting the engine host and the EventManager singleton. It drives
 * that scene only through Press, Click, Walk and timed runs, each of which advances frames, then
 * checks panels, positions, HP, counts and sounds on the scene's objects. A pressed key counts as
 * down for a single frame, so each Press runs its own Frame. The tests share static state such as
 * Time.timeScale and event subscriptions, which is why the assembly turns off parallel test runs.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.StructureControllers;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, played through the example's scene.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void MenusSwitchPanelsAndMusic()
    {
        GameController game = scene.Game;
        // Before Start is clicked, Escape is expected to leave the start menu in place with the
        // level inactive, not to open the pause panel.
        Press(KeyCode.Escape);
        Assert.True(game.StartPanel.activeSelf && !game.PausePanel.activeSelf);
        Assert.False(scene.Level.gameObject.activeSelf);
        Click("Credits");
        Assert.True(game.CreditPanel.activeSelf && !game.StartPanel.activeSelf);
        Assert.True(game.CreditsMusic.isPlaying && !game.TitleMusic.isPlaying);
        // B works as back from the credits: it returns to the start panel and swaps the credits
        // music for the title music.
        Press(KeyCode.B);
        Assert.True(game.StartPanel.activeSelf && !game.CreditPanel.activeSelf);
        Assert.True(game.TitleMusic.isPlaying && !game.CreditsMusic.isPlaying);
        bool quit = false;
        // Application.Quit only raises the quitting event, so the test sees the Quit button work
        // through this handler without the process ending.
        Application.quitting += () => quit = true;
        Click("Quit");
        Assert.True(quit);
        // The menu stays usable after Quit, so Start still opens the game panel and activates the
        // level.
        Click("Start");
        Assert.True(game.GamePanel.activeSelf && !game.StartPanel.activeSelf);
        Assert.True(scene.Level.gameObject.activeInHierarchy);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        StartGame();
        int paused = 0, resumed = 0;
        // Subscribing after StartGame means only the pauses and resumes below are counted.
        EventManager.SubscribeGamePaused(() => paused++);
        EventManager.SubscribeGameResumed(() => resumed++);
        Press(KeyCode.Escape);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(scene.Game.PausePanel.activeSelf);
        Assert.False(scene.Level.gameObject.activeSelf);
        Assert.Equal(1, paused);
        // With timeScale at 0, Time.deltaTime is 0 in every frame, so a second of walking must
        // move neither the player nor the sun.
        Vector3 sun = scene.Sun.transform.position;
        Walk(1f, 1f);
        Assert.Equal(0f, X(scene.Player));
        Assert.Equal(sun, scene.Sun.transform.position);
        Press(KeyCode.Escape);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(scene.Game.GamePanel.activeSelf && scene.Level.gameObject.activeSelf);
        Assert.Equal(1, resumed);
        // The Resume button is the second way back; the two routes together must give exactly two
        // pauses and two resumes.
        Press(KeyCode.Escape);
        Click("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(scene.Level.gameObject.activeSelf);
        Assert.Equal((2, 2), (paused, resumed));
    }

    [Fact]
    public void WalkingMovesThePlayerAndTheCameraFollowsPastTheDeadZone()
    {
        StartGame();
        var sprite = scene.Player.GetComponent<SpriteRenderer>();
        // Four units per second at full axis puts the player at 4, still inside the camera's dead
        // zone, so the camera stays at 0.
        Walk(1f, 1f);
        Assert.Equal(4f, X(scene.Player), 0.01);
        Assert.False(sprite.flipX);
        Assert.Equal(0f, X(scene.Camera));
        // The player reaches 6 and the camera is expected at 1, so once past the dead zone the
        // camera trails the player by 5 units, and the sky follows the camera exactly.
        Walk(1f, 0.5f);
        Assert.Equal(1f, X(scene.Camera), 0.01);
        Assert.Equal(X(scene.Camera), X(scene.Sky));
        // Walking left flips the sprite and takes the player to -4, exactly 5 left of the camera
        // at 1, so the camera has not moved yet.
        Walk(-1f, 2.5f);
        Assert.True(sprite.flipX);
        Assert.Equal(1f, X(scene.Camera), 0.01);
        // One more second to -8 drags the camera to -3, again 5 units behind the player.
        Walk(-1f, 1f);
        Assert.Equal(-3f, X(scene.Camera), 0.01);
        Assert.Equal(X(scene.Camera), X(scene.Sky));
        Walk(1f, 10f);
        // Forty units of walking must stop the player at outerBounds, no more than 0.08 short of
        // it and never past it.
        Assert.InRange(X(scene.Player), scene.Player.outerBounds - 0.08f, scene.Player.outerBounds);
    }

    [Fact]
    public void SpaceAtAGravestoneGivesOneGoo()
    {
        // Graves 3 to 6 units out keep the player clear of the walls at ±8; a wall entered after
        // the grave would become the target.
        scene.Level.initialGravestoneRange = 7;
        // Passing the scene's own multiplier instead of the default 0 lets gravestones spawn for
        // this test.
        StartGame(scene.Level.graveSpawnMultiplier);
        GravestoneController[] graves = All<GravestoneController>();
        Assert.Equal(scene.Level.graveSpawnMultiplier, graves.Length);
        Assert.All(graves, g => Assert.InRange(System.Math.Abs(X(g)), 3f, 6f));
        // The player starts at 0, so walking for distance / Speed seconds stops it on the nearest
        // grave to the right.
        Walk(1f, graves.Where(g => X(g) > 0).Min(X) / scene.Player.Speed);
        Press(KeyCode.Space);
        Assert.Equal("1", scene.GooText.text);
        // After the second press that grave is gone within half a second, and the goo text still
        // reads 1 after a third press at the same spot.
        Press(KeyCode.Space);
        EngineHost.Run(0.5f);
        Assert.Equal(graves.Length - 1, All<GravestoneController>().Length);
        Press(KeyCode.Space);
        Assert.Equal("1", scene.GooText.text);
    }

    [Fact]
    public void SpaceAtAWallWithGooBuildsIt()
    {
        StartGame();
        var wall = scene.RightWall;
        // Two seconds at 4 units per second brings the player to the right wall at 8, which shows
        // its halo.
        Walk(1f, 2f);
        Assert.True(wall.Halo.activeSelf);
        // With no goo the press must leave the wall at level 1 and play no build sound.
        Press(KeyCode.Space);
        Assert.Equal(1, wall.CurrentLevel);
        Assert.False(wall.buildSound.isPlaying);
        scene.Player.AddGoo(1);
        Press(KeyCode.Space);
        Assert.Equal(2, wall.CurrentLevel);
        Assert.True(wall.buildSound.isPlaying);
        Assert.Equal("0", scene.GooText.text);
        Assert.True(wall.Halo.activeSelf);
        // The halo that shows is the current level's; the level 1 state's halo has to be off.
        Assert.False(wall.spriteStateMap[1].Halo.activeSelf);
        // Walking back to 4 leaves the wall's reach, and the halo goes off.
        Walk(-1f, 1f);
        Assert.False(wall.Halo.activeSelf);
    }

    [Fact]
    public void SpaceAtTheTowerCallsAFighterZombieOrRebuildsIt()
    {
        StartGame();
        // Damage equal to the tower's current HP is expected to drop it to level 0, not to remove
        // it.
        scene.Tower.TakeDamage(scene.Player, scene.Tower.CurrentHP);
        Assert.Equal(0, scene.Tower.CurrentLevel);
        scene.Player.AddGoo(1);
        // While the tower is below level 1, goo rebuilds it and calls no zombie; only the next goo
        // calls one, at the tower's x of 0.
        Press(KeyCode.Space);
        Assert.Equal(1, scene.Tower.CurrentLevel);
        Assert.Empty(All<FighterZombie>());
        scene.Player.AddGoo(1);
        Press(KeyCode.Space);
        FighterZombie zombie = Assert.Single(All<FighterZombie>());
        Assert.Equal(0f, X(zombie));
        Assert.Equal("0", scene.GooText.text);
    }

    [Fact]
    public void TheSunBringsDayAndNightWithTheirSkyAndMusic()
    {
        StartGame();
        int sunrises = 0, sunsets = 0;
        EventManager.SubscribeSunrise(() => sunrises++);
        EventManager.SubscribeSunset(() => sunsets++);
        MusicPlayer music = scene.Music;
        Assert.True(music.nightLoop.isPlaying);
        // Ten seconds into the night the sky's red channel is expected between 0.4 and 0.55.
        EngineHost.Run(10f);
        Assert.InRange(scene.Sky.GetComponent<SpriteRenderer>().color.r, 0.4f, 0.55f);
        RunUntil(() => sunrises == 1, 11f);
        Assert.Equal(0, sunsets);
        Assert.True(music.dayIntro.isPlaying && !music.nightLoop.isPlaying);
        // The day intro must give way to the day loop within 3.1 seconds of sunrise.
        EngineHost.Run(3.1f);
        Assert.True(music.dayLoop.isPlaying && !music.dayIntro.isPlaying);
        RunUntil(() => sunsets == 1, 20f);
        Assert.True(music.nightLoop.isPlaying && !music.dayLoop.isPlaying);
        // Cloud1 started at -6 and only moves left, so it is right of 0 only after wrapping.
        Assert.InRange(X(scene.Clouds[0]), 0f, scene.Clouds[0].OuterBounds);
    }

    [Fact]
    public void KnightsMarchAtSunriseFightAndFleeAtSunset()
    {
        StartGame();
        foreach (GameObject spawn in GameObject.FindGameObjectsWithTag("Spawn"))
            spawn.transform.position += Vector3.up * 2f;
        bool night = false;
        EventManager.SubscribeSunset(() => night = true);
        // Two seconds left puts the player at the left wall at -8, which the knights reach first.
        Walk(-1f, 2f);
        WallController wall = scene.LeftWall;
        RunUntil(() => All<EnemyBehavior>().Length == 1, 21f);
        Assert.Equal(-20f, X(All<EnemyBehavior>()[0]));
        Assert.Contains(scene.Level.knightBattleCry, cry => cry.isPlaying);
        // After one spawn delay a second knight appears, and four are out three seconds later, all
        // marching right of their spawn.
        EngineHost.Run(scene.Spawner.spawnDelayInSeconds);
        Assert.Equal(2, All<EnemyBehavior>().Length);
        EngineHost.Run(3f);
        Assert.Equal(4, All<EnemyBehavior>().Length);
        Assert.All(All<EnemyBehavior>(), knight => Assert.True(X(knight) > -20f));
        RunUntil(() => wall.CurrentHP < wall.MaxHP, 10f);
        // The first hit takes exactly one knight's Damage from the wall and none from the player
        // standing there.
        Assert.Equal(wall.MaxHP - scene.Knight.Damage, wall.CurrentHP);
        Assert.Equal(scene.Player.MaxHP, scene.Player.CurrentHP);
        // No second hit lands within the next 0.9 seconds.
        EngineHost.Run(0.9f);
        Assert.Equal(wall.MaxHP - scene.Knight.Damage, wall.CurrentHP);
        Walk(1f, 2f);
        RunUntil(() => night, 20f);
        Dictionary<EnemyBehavior, float> before = All<EnemyBehavior>().ToDictionary(k => k, X);
        EngineHost.Run(1f);
        // At sunset every knight must be further left after one second, fleeing toward its spawn
        // at -20.
        Assert.All(before, pair => Assert.True(X(pair.Key) < pair.Value));
        RunUntil(() => All<EnemyBehavior>().Length == 0, 10f);
        RunUntil(() => All<EnemyBehavior>().Length == 1, 21f);
        // All knights leave, and the next day's first knight is expected at 20.
        Assert.Equal(20f, X(All<EnemyBehavior>()[0]));
    }

    [Fact]
    public void AFighterZombieChasesAndHitsTheNearestKnight()
    {
        StartGame();
        // The near knight stands 12 right of the zombie's start at 0, the far one 14 left, so the
        // zombie must head right.
        var near = Object.Instantiate(scene.Knight, new Vector3(12f, Scene.Ground, 0f), Quaternion.identity);
        var far = Object.Instantiate(scene.Knight, new Vector3(-14f, Scene.Ground, 0f), Quaternion.identity);
        scene.Player.AddGoo(1);
        Press(KeyCode.Space);
        FighterZombie zombie = Assert.Single(All<FighterZombie>());
        EngineHost.Run(0.2f);
        Assert.True(X(zombie) > 0f);
        // Moving right is expected to show the sprite flipped.
        Assert.True(zombie.GetComponent<SpriteRenderer>().flipX);
        RunUntil(() => near.CurrentHP < near.StartingHP, 6f);
        // Exactly one hit of the zombie's Damage reaches the near knight, and the far one is left
        // untouched.
        Assert.Equal(near.StartingHP - zombie.Damage, near.CurrentHP);
        Assert.Equal(far.StartingHP, far.CurrentHP);
        // With no target left, it wanders on from where it lost the last one.
        near.TakeDamage(scene.Player, near.CurrentHP);
        far.TakeDamage(scene.Player, far.CurrentHP);
        // The extra 0.04 seconds give the destroy delay time to finish before the zombie's
        // position is read.
        EngineHost.Run(near.DestroyDelay + 0.04f);
        float lost = X(zombie);
        Assert.True(lost > zombie.wanderDistance);
        EngineHost.Run(1f);
        Assert.True(System.Math.Abs(X(zombie) - lost) > 1f);
    }

    [Fact]
    public void DamageDropsStructuresKnocksThePlayerAndKillsKnights()
    {
        StartGame();
        WallController wall = scene.LeftWall;
        // An overshoot of 2 drops the wall one level with the 2 carried over as a deficit, so it
        // stands at level 0 with MaxHP - 2 and is not destroyed yet.
        wall.TakeDamage(scene.Knight, wall.MaxHP + 2);
        Assert.Equal((0, wall.MaxHP - 2, false), (wall.CurrentLevel, wall.CurrentHP, wall.Destroyed));
        wall.TakeDamage(scene.Knight, wall.MaxHP - 2);
        Assert.True(wall.Destroyed);
        Assert.Equal(StructureController.DESTROYED_STRUCTURE_LAYER, wall.gameObject.layer);

        Necromancer player = scene.Player;
        // A hit from the left wall at -8 knocks the player right, more than 0.3 in half a second.
        player.TakeDamage(scene.LeftWall, 2);
        EngineHost.Run(0.5f);
        Assert.True(X(player) > 0.3f);
        // This second hit lands inside the invulnerability time, so HP must still be only 2 down.
        player.TakeDamage(scene.LeftWall, 2);
        Assert.Equal(player.MaxHP - 2, player.CurrentHP);
        EngineHost.Run(player.HitInvulnerabilityTime);
        float x = X(player);
        // Once invulnerability has ended, a hit from the right wall counts and knocks the player
        // left.
        player.TakeDamage(scene.RightWall, 2);
        EngineHost.Run(0.5f);
        Assert.Equal(player.MaxHP - 4, player.CurrentHP);
        Assert.True(X(player) < x - 0.3f);

        scene.Level.graveStoneSpawnChance = 100;
        var deaths = new List<(float, LevelObjectFaction)>();
        EventManager.SubscribeMobDeath((position, faction) => deaths.Add((position, faction)));
        // A knight at -1.2 lies in the centre strip, so its gravestone is expected pushed out to
        // -3 on the same side.
        var knight = Object.Instantiate(scene.Knight, new Vector3(-1.2f, Scene.Ground, 0f), Quaternion.identity);
        knight.TakeDamage(player, knight.CurrentHP);
        // The death event carries the knight's x and the Human faction, and the knight is
        // deactivated at once.
        Assert.Equal((-1.2f, LevelObjectFaction.Human), Assert.Single(deaths));
        Assert.False(knight.gameObject.activeSelf);
        Assert.Equal(-3f, X(Assert.Single(All<GravestoneController>())));
        EngineHost.Run(knight.DestroyDelay);
        // The knight is destroyed only after DestroyDelay, and then compares equal to null.
        Assert.True(knight == null);
    }
}
