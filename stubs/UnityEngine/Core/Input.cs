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

        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);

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

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
