// Plain stand-in for Unity's Input: keys and mouse buttons come from the player program through
// the stand-in-only SetKey/PressKey and the settable mousePosition; there are no touches.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Unity's key codes (values as in Unity); Mouse0..Mouse6 are the mouse buttons.</summary>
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
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    /// <summary>The phase of a touch (there are no touches here).</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>A finger on the screen; Input.touches is always empty here.</summary>
    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    /// <summary>Key, mouse and touch state for the current frame.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> presses = new HashSet<KeyCode>();
        private static HashSet<KeyCode> current = new HashSet<KeyCode>();
        private static HashSet<KeyCode> previous = new HashSet<KeyCode>();

        /// <summary>The mouse position in pixels; stand-in only: the player program sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        /// <summary>Stand-in only: holds or releases a key (or MouseN button) from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        /// <summary>Stand-in only: the key is down for the next frame only (and up the frame after).</summary>
        public static void PressKey(KeyCode key)
        {
            presses.Add(key);
        }

        internal static void BeginFrame()
        {
            previous = current;
            current = new HashSet<KeyCode>(held);
            current.UnionWith(presses);
            presses.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            presses.Clear();
            current = new HashSet<KeyCode>();
            previous = new HashSet<KeyCode>();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key)
        {
            return current.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.Contains(key) && !previous.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return previous.Contains(key) && !current.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }
    }
}
