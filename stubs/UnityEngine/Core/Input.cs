// Stand-in for the Unity engine: Input. There is no device: a host may press keys and buttons for a frame.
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
        static int s_Frame = -1;

        /// The host presses a key: it is down in the next frame and held until released.
        public static void PressKey(KeyCode key) { Sync(); s_Down.Add(key); s_Held.Add(key); s_Frame = Time.frameCount + 1; }
        public static void ReleaseKey(KeyCode key) { Sync(); s_Held.Remove(key); s_Up.Add(key); s_Frame = Time.frameCount + 1; }
        static void Sync() { if (Time.frameCount > s_Frame) { s_Down.Clear(); s_Up.Clear(); } }

        public static bool GetKeyDown(KeyCode key) { Sync(); return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { Sync(); return s_Up.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetButtonDown(string name) { return false; }
        public static float GetAxis(string axisName) { return 0f; }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return default(Touch); }
        public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.LandscapeLeft;
        public static bool anyKeyDown { get { Sync(); return s_Down.Count > 0; } }
    }
}
