// Stand-in for UnityEngine.Input, UnityEngine.KeyCode and UnityEngine.Event (the Unity engine is not available here).
// The host sets the state (EngineHost.SetKey, SetMouseButton, SetMousePosition, Scroll); "Down" and "Up"
// states last the one frame after the change.
using System.Collections.Generic;

namespace UnityEngine {
    // Unity's numbers (key bindings are stored by name, see InputManager/KeybindingField).
    public enum KeyCode {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        F13 = 294,
        F14 = 295,
        F15 = 296,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329
    }

    public static class Input {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        internal static readonly List<KeyCode> s_DownOrder = new List<KeyCode>();
        static Vector3 s_MousePosition;
        static Vector3 s_FrameStartMouse;
        static float s_Scroll;

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        // Screen pixels, origin bottom-left.
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        // "Mouse X" / "Mouse Y": this frame's mouse movement in pixels times 0.1 (Unity's default
        // sensitivity); "Mouse ScrollWheel": the scroll the host gave for this frame.
        public static float GetAxisRaw(string axisName) {
            switch (axisName) {
                case "Mouse X": return (s_MousePosition.x - s_FrameStartMouse.x) * 0.1f;
                case "Mouse Y": return (s_MousePosition.y - s_FrameStartMouse.y) * 0.1f;
                case "Mouse ScrollWheel": return s_Scroll;
                default: throw new UnityException("Input Axis " + axisName + " is not setup.");
            }
        }

        internal static void SetKey(KeyCode key, bool held) {
            if (held) {
                if (s_Held.Add(key)) {
                    s_Down.Add(key);
                    // Mouse buttons make no key event for OnGUI.
                    if (key < KeyCode.Mouse0) s_DownOrder.Add(key);
                }
            } else if (s_Held.Remove(key)) {
                s_Up.Add(key);
            }
        }

        internal static void SetMousePosition(Vector3 position) { s_MousePosition = position; }

        internal static void Scroll(float delta) { s_Scroll += delta; }

        // End of a frame: the one-frame states are over.
        internal static void EndFrame() {
            s_Down.Clear();
            s_Up.Clear();
            s_DownOrder.Clear();
            s_FrameStartMouse = s_MousePosition;
            s_Scroll = 0f;
        }

        internal static void Reset() {
            s_Held.Clear();
            EndFrame();
            s_MousePosition = Vector3.zero;
            s_FrameStartMouse = Vector3.zero;
        }
    }

    // The GUI event that OnGUI reads; the host gives one key-down event per key pressed in the frame.
    public sealed class Event {
        public static Event current { get; internal set; }

        public bool isKey { get; internal set; }
        public KeyCode keyCode { get; internal set; }
    }
}
