// Stand-in for the Unity engine: input and time. Unity's part sets the input; a key or button goes
// down for one frame, the cursor and the axes stay as set.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        R = 114
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new();
        private static readonly HashSet<int> buttonsDown = new();
        private static readonly Dictionary<string, float> axes = new();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void PressMouseButton(int button) => buttonsDown.Add(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }
    }

    /// <summary>
    /// Every frame runs one fixed step, so a frame lasts fixedDeltaTime.
    /// </summary>
    public static class Time
    {
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float deltaTime => fixedDeltaTime;
    }
}
