// Part of the engine stand-in: input (Input, KeyCode, Touch, Cursor).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input here is only what the host sets: the Set methods fill static tables keyed by axis
    /// name, KeyCode or mouse button, each Control stores the frame its last change takes effect,
    /// and ResetState empties every table. No real device is read. KeyCode holds only five of
    /// Unity's keys, with the same numbers Unity gives them.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        P = 112
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        int m_FingerId;
        Vector2 m_Position;
        TouchPhase m_Phase;

        public int fingerId { get { return m_FingerId; } set { m_FingerId = value; } }
        public Vector2 position { get { return m_Position; } set { m_Position = value; } }
        public TouchPhase phase { get { return m_Phase; } set { m_Phase = value; } }
    }

    /// <summary>
    /// Unity also has Confined. Only None and Locked exist here, and lockState only stores the
    /// value, where Unity would lock the real cursor.
    /// </summary>
    public enum CursorLockMode
    {
        None = 0,
        Locked = 1
    }

    public class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        internal static void ResetState() { lockState = CursorLockMode.None; }
    }

    // Input is sampled at the start of a frame: a stand-in setter called between frames takes effect
    // in the next frame (Time.frameCount + 1), and ...Down/...Up are true only during that frame.
    public class Input
    {
        class Control
        {
            public float value;
            public bool pressed;
            public int changedFrame = -1;

            public void Press(bool down)
            {
                if (pressed == down) return;
                pressed = down;
                changedFrame = Time.frameCount + 1;
            }

            public bool Down { get { return pressed && changedFrame == Time.frameCount; } }
            public bool Up { get { return !pressed && changedFrame == Time.frameCount; } }
        }

        static readonly Dictionary<string, Control> axes = new Dictionary<string, Control>();
        static readonly Dictionary<KeyCode, Control> keys = new Dictionary<KeyCode, Control>();
        static readonly Dictionary<int, Control> mouseButtons = new Dictionary<int, Control>();
        static Vector3 m_MousePosition;
        static Touch[] m_Touches = new Touch[0];
        static string[] m_JoystickNames = new string[0];

        public static Vector3 mousePosition { get { return m_MousePosition; } }

        public static int touchCount { get { return m_Touches.Length; } }

        public static Touch[] touches { get { return (Touch[])m_Touches.Clone(); } }

        public static float GetAxisRaw(string axisName) { return Axis(axisName, "Axis").value; }

        public static bool GetButton(string buttonName) { return Axis(buttonName, "Button").pressed; }

        public static bool GetButtonDown(string buttonName) { return Axis(buttonName, "Button").Down; }

        public static bool GetButtonUp(string buttonName) { return Axis(buttonName, "Button").Up; }

        public static string[] GetJoystickNames() { return (string[])m_JoystickNames.Clone(); }

        public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out Control c) && c.Down; }

        public static bool GetKeyUp(KeyCode key) { return keys.TryGetValue(key, out Control c) && c.Up; }

        public static bool GetMouseButton(int button) { return mouseButtons.TryGetValue(button, out Control c) && c.pressed; }

        public static bool GetMouseButtonDown(int button) { return mouseButtons.TryGetValue(button, out Control c) && c.Down; }

        public static bool GetMouseButtonUp(int button) { return mouseButtons.TryGetValue(button, out Control c) && c.Up; }

        static Control Axis(string name, string kind)
        {
            if (name == null || !axes.TryGetValue(name, out Control c))
                throw new ArgumentException("Input " + kind + " " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            return c;
        }

        static Control Get<TKey>(Dictionary<TKey, Control> table, TKey id)
        {
            if (!table.TryGetValue(id, out Control c)) table[id] = c = new Control();
            return c;
        }

        // Stand-in only: the Input Manager entries and the devices, set by the host (tests, example).
        // An entry serves as both axis and button, as in Unity: a held button reads 1 on GetAxisRaw,
        // a non-zero axis counts as a held button.
        public static void DefineAxis(string name) { Get(axes, name); }

        public static void SetAxis(string name, float value)
        {
            Control c = Get(axes, name);
            c.value = value;
            c.Press(value != 0f);
        }

        public static void SetButton(string name, bool pressed)
        {
            Control c = Get(axes, name);
            c.value = pressed ? 1f : 0f;
            c.Press(pressed);
        }

        public static void SetKey(KeyCode key, bool pressed) { Get(keys, key).Press(pressed); }

        public static void SetMousePosition(Vector3 position) { m_MousePosition = position; }

        public static void SetMouseButton(int button, bool pressed) { Get(mouseButtons, button).Press(pressed); }

        public static void SetTouches(params Touch[] touches) { m_Touches = (Touch[])(touches ?? new Touch[0]).Clone(); }

        public static void SetJoystickNames(params string[] names) { m_JoystickNames = (string[])(names ?? new string[0]).Clone(); }

        internal static void ResetState()
        {
            axes.Clear();
            keys.Clear();
            mouseButtons.Clear();
            m_MousePosition = Vector3.zero;
            m_Touches = new Touch[0];
            m_JoystickNames = new string[0];
        }
    }
}
