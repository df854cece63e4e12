// Stand-in for Unity's input (Input, KeyCode, Touch, TouchScreenKeyboard): answers what the host or a test sets.
// A key or mouse button pressed (or released) through PressKey/ReleaseKey reads as "down" (or "up") during the
// next frame that PlayerLoop.Step runs, and as held from the press until the release.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly object _lock = new object();
        static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> _downFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> _upFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
        static Touch[] _touches = new Touch[0];

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get; set; }
        public static bool mousePresent { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// This keeps whatever the host last set, across frames. Unity's scroll delta covers only
        /// the current frame.
        /// </summary>
        public static Vector2 mouseScrollDelta { get; set; }
        /// <summary>
        /// This keeps whatever the host last set, across frames. Unity's inputString holds only the
        /// characters typed during the current frame.
        /// </summary>
        public static string inputString { get; set; } = "";
        public static Vector3 acceleration { get; set; }
        public static string compositionString { get; set; } = "";
        public static Vector2 compositionCursorPos { get; set; }

        // Host side: press, release, touches and axes.
        public static void PressKey(KeyCode key)
        {
            lock (_lock)
            {
                _held.Add(key);
                _downFrame[key] = Time.frameCount + 1;
            }
        }
        public static void ReleaseKey(KeyCode key)
        {
            lock (_lock)
            {
                _held.Remove(key);
                _upFrame[key] = Time.frameCount + 1;
            }
        }
        public static void PressMouseButton(int button) { PressKey(KeyCode.Mouse0 + button); }
        public static void ReleaseMouseButton(int button) { ReleaseKey(KeyCode.Mouse0 + button); }
        public static void SetTouches(params Touch[] touches) { _touches = touches ?? new Touch[0]; }
        public static void SetAxis(string axisName, float value) { lock (_lock) _axes[axisName] = value; }
        // Forgets every key, button, touch and axis.
        public static void ResetInput()
        {
            lock (_lock)
            {
                _held.Clear(); _downFrame.Clear(); _upFrame.Clear(); _axes.Clear();
            }
            _touches = new Touch[0];
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
            inputString = "";
        }

        public static bool GetKey(KeyCode key) { lock (_lock) return _held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return InFrame(_downFrame, key); }
        public static bool GetKeyUp(KeyCode key) { return InFrame(_upFrame, key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool anyKey { get { lock (_lock) return _held.Count > 0; } }
        public static bool anyKeyDown
        {
            get
            {
                lock (_lock) foreach (int f in _downFrame.Values) if (f == Time.frameCount) return true;
                return false;
            }
        }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis never set gives 0 here. Unity throws an ArgumentException for an axis not
            // defined in its input settings.
            lock (_lock) return _axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        /// <summary>
        /// This gives the same value as GetAxis. Unity's GetAxis is smoothed over frames, while
        /// GetAxisRaw gives the unfiltered value.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static int touchCount { get { return _touches.Length; } }
        public static Touch GetTouch(int index) { return _touches[index]; }

        static bool InFrame(Dictionary<KeyCode, int> frames, KeyCode key)
        {
            int f;
            lock (_lock) return frames.TryGetValue(key, out f) && f == Time.frameCount;
        }
    }

    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }

    /// <summary>
    /// The device keyboard: Open returns one whose text, done and wasCanceled the host or a test sets.
    /// </summary>
    public class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }
        public static bool isSupported { get; set; }
        public static bool visible { get { return _current != null && _current.active; } }
        static TouchScreenKeyboard _current;

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; set; }
        public bool wasCanceled { get; set; }

        /// <summary>The keyboard opened last (null before any).</summary>
        public static TouchScreenKeyboard current { get { return _current; } }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
            bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
        {
            _current = new TouchScreenKeyboard { text = text, active = true };
            return _current;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311,
        RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
        JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
        JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349,
    }
}
