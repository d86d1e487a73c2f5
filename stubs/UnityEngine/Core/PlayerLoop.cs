// Stand-in for the Unity engine: the player loop that a host (the start, or a test) steps frame by frame.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class InvokeEntry { public string method; public float due; public float repeat; }

        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_Invokers = new HashSet<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> s_MainThread = new List<Action>();
        internal static int s_BuildingAssets;
        internal static int s_MainThreadId = Thread.CurrentThread.ManagedThreadId;

        /// Builders of the scenes' own objects, by scene name: the host's part.
        public static readonly Dictionary<string, Action<Scene>> Scenes = new Dictionary<string, Action<Scene>>();
        /// Builders of the prefabs that Resources.Load gives, by resource path: the host's part.
        public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
        public static bool QuitRequested { get; internal set; }

        /// Builds objects as assets (prefabs): they belong to no scene and get no messages until instantiated.
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            s_BuildingAssets++;
            try { return build(); } finally { s_BuildingAssets--; }
        }

        internal static void QueueStart(MonoBehaviour mb) { if (!s_PendingStart.Contains(mb)) s_PendingStart.Add(mb); }
        internal static void Track(MonoBehaviour mb) { s_Invokers.Add(mb); }
        internal static void ScheduleDestroy(Object o, float t) { s_Destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }
        internal static void RunOnMainThread(Action a) { lock (s_MainThread) s_MainThread.Add(a); }

        /// Runs one frame. With no delta the clock is real; with one, time advances by it.
        public static void Step(float? delta = null)
        {
            s_MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Time.Advance(delta);
            Action[] queued;
            lock (s_MainThread) { queued = s_MainThread.ToArray(); s_MainThread.Clear(); }
            foreach (Action a in queued) Guard(a);
            RunStarts();
            RunInvokes();
            // This loop sends no FixedUpdate, and fixedDeltaTime is only stored. Unity calls
            // FixedUpdate on enabled behaviours at fixedDeltaTime steps before Update.
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "Update");
            ResumeCoroutines(false);
            RunStarts();
            foreach (MonoBehaviour mb in LiveBehaviours()) if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            // Objects destroyed this frame are gone before rendering, as in Unity.
            RunDestroys();
            Guard(Canvas.SendWillRenderCanvases);
            Guard(Camera.RenderAll);
            ResumeCoroutines(true);
            RunDestroys();
            SceneManager.RunPendingLoads();
        }

        /// Runs frames for the given real seconds, at about the given rate.
        public static void RunFor(float seconds, int fps = 60)
        {
            var sw = Stopwatch.StartNew();
            while (sw.Elapsed.TotalSeconds < seconds && !QuitRequested)
            {
                Step();
                Thread.Sleep(1000 / fps);
            }
        }

        /// Runs frames until the condition holds or the real time runs out; tells whether it held.
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10f)
        {
            var sw = Stopwatch.StartNew();
            while (!condition())
            {
                if (sw.Elapsed.TotalSeconds > timeoutSeconds) return false;
                Step();
                Thread.Sleep(5);
            }
            return true;
        }

        /// Runs the given number of frames, each advancing time by delta (simulated time).
        public static void RunFrames(int frames, float delta = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Step(delta);
        }

        /// Ends the running program as Unity does on quit, then clears every object and engine state.
        public static void Reset()
        {
            Quit();
            // Objects made by OnDisable/OnDestroy while the scene goes away are cleared too.
            for (int round = 0; round < 5 && SceneManager.AllRoots().Any(); round++)
                foreach (GameObject root in SceneManager.AllRoots().ToArray()) root.DestroyNow();
            SceneManager.Clear();
            s_Coroutines.Clear(); s_PendingStart.Clear(); s_Invokers.Clear(); s_Destroys.Clear();
            lock (s_MainThread) s_MainThread.Clear();
            Scenes.Clear(); Prefabs.Clear();
            Resources.Clear();
            PlayerPrefs.Reload();
            Time.Reset();
            Input.Reset();
            QuitRequested = false;
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) Call(mb, "OnApplicationQuit");
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception ex) { Debug.LogException(ex); }
        }

        static void Call(MonoBehaviour mb, string message)
        {
            if (!mb.m_Destroyed) mb.CallMessage(message);
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.AllSceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components) if (c is MonoBehaviour mb && mb.m_Enabled) list.Add(mb);
            return list;
        }

        static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in batch) mb.DoStart();
            }
        }

        static void RunInvokes()
        {
            foreach (MonoBehaviour mb in s_Invokers.ToArray())
            {
                if (mb.m_Destroyed) { s_Invokers.Remove(mb); continue; }
                foreach (InvokeEntry e in mb.m_Invokes.ToArray())
                {
                    if (Time.time < e.due || !mb.m_Invokes.Contains(e)) continue;
                    if (e.repeat > 0) e.due += e.repeat; else mb.m_Invokes.Remove(e);
                    if (!mb.CallByName(e.method, null)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + e.method + " couldn't be called.");
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                if (c.Ready(endOfFrame)) c.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        static void RunDestroys()
        {
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                s_Destroys.Remove(d);
                if (d.Key) d.Key.DestroyNow();
            }
        }
    }

    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_LastReal;
        static float s_LevelLoadTime;

        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Gives the plain deltaTime in this stub, whereas Unity returns a smoothed value.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }
        public static float timeSinceLevelLoad { get { return time - s_LevelLoadTime; } }

        internal static void Advance(float? delta)
        {
            double now = s_Clock.Elapsed.TotalSeconds;
            float d = delta ?? (float)Math.Min(now - s_LastReal, maximumDeltaTime);
            s_LastReal = now;
            if (frameCount == 0 && delta == null) d = 0;
            frameCount++;
            unscaledDeltaTime = d;
            unscaledTime += d;
            deltaTime = d * timeScale;
            time += deltaTime;
        }

        internal static void LevelLoaded() { s_LevelLoadTime = time; }

        internal static void Reset()
        {
            time = unscaledTime = deltaTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1; s_LevelLoadTime = 0;
            s_LastReal = s_Clock.Elapsed.TotalSeconds;
        }
    }
}
