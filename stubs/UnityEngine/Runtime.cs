// Stand-in for the Unity engine: time, input, logging, the application and coroutine waits. It is
// not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)EngineHost.time;

        public static float deltaTime => EngineHost.FrameLength * timeScale;

        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// The host sets the keys and axes; a key is down for one frame.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetKeyDown(string name) => keysDown.Contains(Enum.Parse<KeyCode>(name, true));

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        B = 98,
        C = 99,
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Quit raises quitting and leaves ending the process to the host.
    /// </summary>
    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        internal static void Reset() => quitting = null;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Coroutine
    {
    }
}
