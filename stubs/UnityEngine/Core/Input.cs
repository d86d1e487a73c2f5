// Stand-in for the Unity engine: Input. There is no device: a host may press keys and buttons, touch the screen or move an axis for a frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, B = 98, C = 99, D = 100, Q = 113, S = 115, LeftAlt = 308, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static int s_DownFrame = -1, s_UpFrame = -1;

        /// The host presses a key: it is down in the next frame only and held until released; a release is up in the next frame only.
        public static void PressKey(KeyCode key) { Mark(s_Down, ref s_DownFrame).Add(key); s_Held.Add(key); }
        public static void ReleaseKey(KeyCode key) { s_Held.Remove(key); Mark(s_Up, ref s_UpFrame).Add(key); }
        static HashSet<KeyCode> Mark(HashSet<KeyCode> keys, ref int frame) { if (frame != Time.frameCount + 1) keys.Clear(); frame = Time.frameCount + 1; return keys; }

        /// A new run starts with no key held and no input pending.
        internal static void Reset() { s_Down.Clear(); s_Held.Clear(); s_Up.Clear(); s_DownFrame = s_UpFrame = s_TouchFrame = s_AxisFrame = -1; }

        public static bool GetKeyDown(KeyCode key) { return Time.frameCount == s_DownFrame && s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Time.frameCount == s_UpFrame && s_Up.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetButtonDown(string name) { return false; }
        public static float GetAxis(string axisName) { float v; return Time.frameCount == s_AxisFrame && s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return Time.frameCount == s_TouchFrame ? s_Touches.Length : 0; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        static Touch[] s_Touches = new Touch[0];
        static int s_TouchFrame = -1, s_AxisFrame = -1;
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        /// The host touches the screen: the touches are there in the next frame only.
        public static void SetTouches(params Touch[] touches) { s_Touches = touches; s_TouchFrame = Time.frameCount + 1; }
        /// The host moves an axis ("Mouse X", "Mouse Y"; Unity also moves them with a touch) for the next frame only.
        public static void SetAxis(string axisName, float value) { if (s_AxisFrame != Time.frameCount + 1) s_Axes.Clear(); s_Axes[axisName] = value; s_AxisFrame = Time.frameCount + 1; }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
        public static bool anyKeyDown { get { return Time.frameCount == s_DownFrame && s_Down.Count > 0; } }
    }
}
