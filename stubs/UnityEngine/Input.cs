// Stand-in for UnityEngine (Unity engine): touch, mouse, keyboard and sensor input, the on-screen
// keyboard and Handheld. There is no device: every value is kept, and tests or the host feed input
// through the Set*/Press*/Release* helpers. Key "down"/"up" flags last until EndFrame().
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum DeviceOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, FaceUp = 5, FaceDown = 6 }
    public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }
    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7 }
    public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
    public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }
    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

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
        RightAlt = 307, LeftAlt = 308, RightApple = 309, RightCommand = 309, LeftApple = 310, LeftCommand = 310,
        LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
        JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339,
        JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343, JoystickButton14 = 344,
        JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348, JoystickButton19 = 349
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public struct AccelerationEvent
    {
        public Vector3 acceleration { get; set; }
        public float deltaTime { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled;
        public float updateInterval = 0.0167f;
        public Quaternion attitude = Quaternion.identity;
        public Vector3 gravity = new Vector3(0f, -1f, 0f);
        public Vector3 rotationRate;
        public Vector3 rotationRateUnbiased;
        public Vector3 userAcceleration;
    }

    public class Compass
    {
        public bool enabled;
        public float magneticHeading;
        public float trueHeading;
        public float headingAccuracy;
        public Vector3 rawVector;
        public double timestamp;
    }

    public struct LocationInfo
    {
        public float latitude { get; set; }
        public float longitude { get; set; }
        public float altitude { get; set; }
        public float horizontalAccuracy { get; set; }
        public float verticalAccuracy { get; set; }
        public double timestamp { get; set; }
    }

    public class LocationService
    {
        /// <summary>
        /// Always false here, so the user's setting is never consulted, while Unity reports whether
        /// location services are enabled on the device.
        /// </summary>
        public bool isEnabledByUser { get { return false; } }
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get { return new LocationInfo(); } }
        /// <summary>
        /// Start goes straight to Failed, with no Initializing or Running stage as in Unity when
        /// the service can start, and lastData stays an all-default reading.
        /// </summary>
        public void Start() { status = LocationServiceStatus.Failed; }
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters) { Start(); }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    /// <summary>Stand-in input state (see the file comment).</summary>
    public class Input
    {
        static Touch[] s_touches = new Touch[0];
        static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly List<AccelerationEvent> s_accelEvents = new List<AccelerationEvent>();
        static readonly Gyroscope s_gyro = new Gyroscope();
        static readonly Compass s_compass = new Compass();
        static readonly LocationService s_location = new LocationService();

        public static Vector3 mousePosition;
        public static Vector2 mouseScrollDelta;
        public static bool mousePresent = false;
        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;
        public static bool touchSupported = true;
        public static Vector3 acceleration;
        public static bool compensateSensors = true;
        public static bool isGyroAvailable = false;
        public static DeviceOrientation deviceOrientation = DeviceOrientation.Unknown;
        public static IMECompositionMode imeCompositionMode = IMECompositionMode.Auto;
        public static bool imeIsSelected;
        public static string compositionString = "";
        public static Vector2 compositionCursorPos;
        public static string inputString = "";
        public static bool eatKeyPressOnTextFieldFocus = true;

        public static Touch[] touches { get { return (Touch[])s_touches.Clone(); } }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        public static Gyroscope gyro { get { return s_gyro; } }
        public static Compass compass { get { return s_compass; } }
        public static LocationService location { get { return s_location; } }

        public static int accelerationEventCount { get { return s_accelEvents.Count; } }
        public static AccelerationEvent[] accelerationEvents { get { return s_accelEvents.ToArray(); } }
        public static AccelerationEvent GetAccelerationEvent(int index) { return s_accelEvents[index]; }

        public static bool anyKey { get { return s_held.Count > 0; } }
        public static bool anyKeyDown { get { return s_down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        /// <summary>
        /// An unknown name gives false here, whereas Unity throws an ArgumentException; Unity key
        /// names that are not KeyCode member names, such as "up" for UpArrow, also give false.
        /// </summary>
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>
        /// Returns the value last passed to SetAxis, or 0 for a null or never-set name, whereas
        /// Unity throws an ArgumentException for an axis not set up in its Input Manager; no
        /// smoothing toward the value takes place.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axisName != null && s_axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// Gives the same number as GetAxis because neither smooths here, while in Unity GetAxis
        /// can lag behind GetAxisRaw through smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        /// <summary>
        /// A button counts as held while its axis value is nonzero, and the Down and Up queries
        /// below always return false, unlike Unity, which reports the frame a button changes.
        /// </summary>
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static void ResetInputAxes() { s_axes.Clear(); }

        /// <summary>
        /// A single letter or digit maps to its lowercase character code, so "A" gives KeyCode.A
        /// (97); anything else is parsed as a KeyCode member name with spaces dropped and case
        /// ignored, so "left shift" gives LeftShift.
        /// </summary>
        static bool TryKey(string name, out KeyCode key)
        {
            key = KeyCode.None;
            if (string.IsNullOrEmpty(name))
                return false;
            if (name.Length == 1 && char.IsLetterOrDigit(name[0]))
            {
                key = (KeyCode)char.ToLowerInvariant(name[0]);
                return true;
            }
            return Enum.TryParse(name.Replace(" ", ""), true, out key);
        }

        // ---- feeding side (tests and the host) ----

        public static void SetTouches(Touch[] touches) { s_touches = touches != null ? (Touch[])touches.Clone() : new Touch[0]; }
        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        public static void PressKey(KeyCode key)
        {
            if (s_held.Add(key))
                s_down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (s_held.Remove(key))
                s_up.Add(key);
        }

        public static void AddAccelerationEvent(Vector3 acceleration, float deltaTime)
        {
            AccelerationEvent e = new AccelerationEvent();
            e.acceleration = acceleration;
            e.deltaTime = deltaTime;
            s_accelEvents.Add(e);
            Input.acceleration = acceleration;
        }

        /// <summary>Clears the per-frame flags (key down/up, acceleration events); the frame loop may call it.</summary>
        public static void EndFrame()
        {
            s_down.Clear();
            s_up.Clear();
            s_accelEvents.Clear();
        }
    }

    /// <summary>
    /// Reports no support, no visible keyboard and an empty area on every platform; Open ignores
    /// the keyboard type, the flags and the placeholder, and the keyboard it returns stays active
    /// with done false, since nothing here ever completes it.
    /// </summary>
    public class TouchScreenKeyboard
    {
        public static bool hideInput;
        public static bool isSupported { get { return false; } }
        public static bool visible { get { return false; } }
        public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }

        public string text = "";
        public bool active;
        public bool done;
        public bool wasCanceled;

        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text, keyboardType, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text, keyboardType, autocorrection, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return Open(text, keyboardType, autocorrection, multiline, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return Open(text, keyboardType, autocorrection, multiline, secure, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text, keyboardType, autocorrection, multiline, secure, alert, ""); }

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            TouchScreenKeyboard k = new TouchScreenKeyboard();
            k.text = text ?? "";
            k.active = true;
            return k;
        }
    }

    /// <summary>Stand-in of the handheld device calls; movies "play" at once and return true.</summary>
    public class Handheld
    {
        public static int vibrateCount { get; private set; }
        public static string lastMovie { get; private set; }

        /// <summary>
        /// Only counts calls, so no device vibrates, unlike Unity on a handheld.
        /// </summary>
        public static void Vibrate() { vibrateCount++; }

        public static bool PlayFullScreenMovie(string path) { return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor) { return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit); }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            lastMovie = path;
            return true;
        }

        /// <summary>
        /// The activity indicator and shader cache calls do nothing, so GetActivityIndicatorStyle
        /// returns DontShow even after SetActivityIndicatorStyle, whereas Unity reports the current
        /// style.
        /// </summary>
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static int GetActivityIndicatorStyle() { return (int)AndroidActivityIndicatorStyle.DontShow; }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void ClearShaderCache() { }
        public static bool use32BitDisplayBuffer = true;
    }
}
