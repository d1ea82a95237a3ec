// Stand-in for the Unity engine (UnityEngine): Input, whose state the host program sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// Only mouse buttons 0 to 2 exist here, so a higher index throws IndexOutOfRangeException
        /// in the getters and setters, whereas Unity also reports higher mouse buttons.
        /// </summary>
        private static readonly bool[] buttons = new bool[3], buttonsUp = new bool[3];
        private static Touch[] frameTouches = new Touch[0];

        public static Vector3 mousePosition { get; set; }

        // Host side: held state lasts until changed; key and button releases and touches last for the next frame only.
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld) held.Add(key);
            if (!isHeld && held.Remove(key)) up.Add(key);
        }
        public static void SetKeyUp(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }
        public static void SetMouseButton(int button, bool isHeld)
        {
            if (!isHeld && buttons[button]) buttonsUp[button] = true;
            buttons[button] = isHeld;
        }
        public static void SetMouseButtonUp(int button)
        {
            buttons[button] = false;
            buttonsUp[button] = true;
        }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetTouches(params Touch[] touches) => frameTouches = touches ?? new Touch[0];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];
        /// <summary>
        /// An axis reads back exactly the value the host set, and 0 for a name never set, whereas
        /// Unity smooths axes by their settings and throws for an axis name that is not set up.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
        public static int touchCount => frameTouches.Length;
        public static Touch[] touches => (Touch[])frameTouches.Clone();

        internal static void EndFrame()
        {
            up.Clear();
            for (int i = 0; i < 3; i++) buttonsUp[i] = false;
            frameTouches = new Touch[0];
        }
        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            for (int i = 0; i < 3; i++) buttons[i] = false;
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2, Menu = 319,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
    }
}
