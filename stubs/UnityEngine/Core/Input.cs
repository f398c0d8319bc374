// Stand-in for Unity's UnityEngine.Input (answers from state the host sets), not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<string> buttonsDown = new HashSet<string>();
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }

        /// <summary>
        /// A button or axis name that was never set gives false, or 0 from GetAxisRaw, here. Unity
        /// throws an ArgumentException for names not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        // Host API: a button press seen during the next frame only.
        public static void SetButtonDown(string name) => buttonsDown.Add(name);

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keysHeld.Add(key);
            else keysHeld.Remove(key);
        }

        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            mouseScrollDelta = default;
        }

        internal static void Reset()
        {
            EndFrame();
            keysHeld.Clear();
            axes.Clear();
            mousePosition = default;
        }
    }

    /// <summary>
    /// Unity's KeyCode has far more members than these three.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        RightArrow = 275,
        LeftArrow = 276
    }
}
