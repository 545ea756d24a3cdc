// Stand-in of the engine's input: there is no device, so the start example or a test sets keys, buttons, axes
// and the mouse (SetKey, SetButton, SetAxis, SetMousePosition); the game reads them as it would read a player's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Holds only part of Unity's KeyCode members.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Backslash = 92, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19
    }

    public sealed class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), heldLastFrame = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "left ctrl", KeyCode.LeftControl },
            { "right ctrl", KeyCode.RightControl }, { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt },
            { "mouse 0", KeyCode.Mouse0 }, { "mouse 1", KeyCode.Mouse1 }, { "mouse 2", KeyCode.Mouse2 }, { "`", KeyCode.BackQuote }, { "\\", KeyCode.Backslash },
        };

        static string Key(KeyCode k) { return "key:" + k; }
        static string Key(string name)
        {
            if (names.TryGetValue(name, out KeyCode k)) return Key(k);
            if (name.Length == 1 && char.IsDigit(name[0])) return Key(KeyCode.Alpha0 + (name[0] - '0'));
            if (name.StartsWith("joystick button ")) return Key(KeyCode.JoystickButton0 + int.Parse(name.Substring(16)));
            // Unity's GetKey throws an ArgumentException for a key name it does not know; here
            // such a name becomes its own id, which reads false unless it was set under that same
            // name.
            return Enum.TryParse(name.Replace(" ", ""), true, out k) ? Key(k) : "key:" + name;
        }
        static string Button(string name) { return "button:" + name; }

        // Set by the start example or a test; takes effect for the frames that follow.
        public static void SetKey(KeyCode key, bool down) { Set(Key(key), down); }
        public static void SetKey(string name, bool down) { Set(Key(name), down); }
        public static void SetButton(string name, bool down) { Set(Button(name), down); }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }
        static void Set(string id, bool down) { if (down) held.Add(id); else held.Remove(id); }
        internal static void Clear() { held.Clear(); heldLastFrame.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
        internal static void EndFrame() { heldLastFrame.Clear(); heldLastFrame.UnionWith(held); }

        static bool Held(string id) { return held.Contains(id); }
        static bool Down(string id) { return held.Contains(id) && !heldLastFrame.Contains(id); }
        static bool Up(string id) { return !held.Contains(id) && heldLastFrame.Contains(id); }

        public static Vector3 mousePosition { get; private set; }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { foreach (string id in held) if (!heldLastFrame.Contains(id)) return true; return false; } }
        public static bool GetKey(KeyCode key) { return Held(Key(key)); }
        public static bool GetKey(string name) { return Held(Key(name)); }
        public static bool GetKeyDown(KeyCode key) { return Down(Key(key)); }
        public static bool GetKeyDown(string name) { return Down(Key(name)); }
        public static bool GetKeyUp(KeyCode key) { return Up(Key(key)); }
        public static bool GetKeyUp(string name) { return Up(Key(name)); }
        public static bool GetButton(string buttonName) { return Held(Button(buttonName)); }
        public static bool GetButtonDown(string buttonName) { return Down(Button(buttonName)); }
        public static bool GetButtonUp(string buttonName) { return Up(Button(buttonName)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Unity throws for an axis or button not set up in its input manager and smooths keyboard
        /// axes; here an unset axis reads 0, an unset button reads false, and a set axis value
        /// comes back as is, with GetAxisRaw only clamping it to -1..1.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return Mathf.Clamp(GetAxis(axisName), -1f, 1f); }
        public static void ResetInputAxes() { axes.Clear(); held.Clear(); }
    }
}
