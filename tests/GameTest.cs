using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the example's scene on a reset stand-in and EventManager, runs its first frame, and
/// plays it as the player does.
/// </summary>
public abstract class GameTest
{
    internal readonly Scene scene;

    protected GameTest()
    {
        EngineHost.Reset();
        typeof(EventManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        scene = Scene.Build();
        EngineHost.Frame();
    }

    protected static void Click(string button)
    {
        UnityEngine.Object.FindObjectsOfType<Button>().Single(b => b.name == button).onClick.Invoke();
        EngineHost.Frame();
    }

    protected static void Press(KeyCode key)
    {
        EngineHost.Press(key);
        EngineHost.Frame();
    }

    protected static void Walk(float axis, float seconds)
    {
        EngineHost.SetAxis("Horizontal", axis);
        EngineHost.Run(seconds);
        EngineHost.SetAxis("Horizontal", 0f);
    }

    /// <summary>
    /// Sets graveSpawnMultiplier, 0 unless asked, so that no gravestone lies where a test walks.
    /// </summary>
    protected void StartGame(int gravestones = 0)
    {
        scene.Level.graveSpawnMultiplier = gravestones;
        Click("Start");
    }

    protected static void RunUntil(Func<bool> condition, float seconds)
    {
        for (int frames = (int)(seconds / EngineHost.FrameLength); frames > 0 && !condition(); frames--)
            EngineHost.Frame();
        Assert.True(condition());
    }

    protected static T[] All<T>() where T : Component => UnityEngine.Object.FindObjectsOfType<T>();

    protected static float X(Component component) => component.transform.position.x;
}
