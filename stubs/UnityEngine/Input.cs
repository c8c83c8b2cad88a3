// Stand-in for the Unity engine: input, saved settings and the log. There is no device: the host
// presses keys and sets touches, and settings live in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public TouchPhase phase { get; set; }

        /// <summary>Screen pixels moved since the last frame.</summary>
        public Vector2 deltaPosition { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        /// <summary>The touches on the screen, as the host sets them.</summary>
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        /// <summary>0: there is no axis device.</summary>
        public static float GetAxis(string axisName) => 0;

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>The host presses a key: it is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void EndFrame() => pressed.Clear();
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) => ints.ContainsKey(key);

        /// <summary>0 for a missing key.</summary>
        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void DeleteAll() => ints.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
