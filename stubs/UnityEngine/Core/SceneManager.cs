// Stand-in for the Unity engine: scenes. A scene's own objects are built by the host (PlayerLoop.Scenes).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Handle;
        public string name { get { return m_Name; } }
        public int handle { get { return m_Handle; } }
        /// <summary>
        /// Always -1 here, whereas Unity gives the scene's index in the build settings.
        /// </summary>
        public int buildIndex { get { return -1; } }
        public bool isLoaded { get { return IsValid(); } }
        public string path { get { return m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity"; } }
        public bool IsValid() { return m_Handle != 0; }
        public GameObject[] GetRootGameObjects() { var s = this; return SceneManager.AllRoots().Where(g => g.m_Scene.m_Handle == s.m_Handle).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static int s_NextHandle;
        static Scene s_Active = NewScene("Untitled");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Fixed at 1 in this stub even after additive loads, whereas Unity counts every loaded
        /// scene.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        public static Scene GetActiveScene() { return s_Active; }

        static Scene NewScene(string name) { return new Scene { m_Name = name, m_Handle = ++s_NextHandle }; }

        internal static void AddRoot(GameObject go)
        {
            if (go.m_IsAsset || s_Roots.Contains(go)) return;
            if (!go.m_Scene.IsValid() || !go.m_DontDestroy) go.m_Scene = s_Active;
            s_Roots.Add(go);
        }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static IEnumerable<GameObject> AllRoots() { return s_Roots.ToArray(); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode)); }
        /// <summary>
        /// In this stub, this loads the scene whose name is the index written as digits. Unity
        /// loads the scene at that index in the build settings.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex.ToString()); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            var entry = new KeyValuePair<string, LoadSceneMode>(sceneName, mode);
            bool done = false;
            op.m_IsDone = () => done;
            s_Async.Add(() => { if (!op.allowSceneActivation) return false; Load(entry.Key, entry.Value); done = true; op.RaiseCompleted(); return true; });
            return op;
        }
        static readonly List<Func<bool>> s_Async = new List<Func<bool>>();

        internal static void RunPendingLoads()
        {
            var pending = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var p in pending) Load(p.Key, p.Value);
            foreach (Func<bool> a in s_Async.ToArray()) if (a()) s_Async.Remove(a);
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Scene old = s_Active;
            Scene scene = NewScene(name);
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in s_Roots.ToArray()) if (!go.m_DontDestroy) go.DestroyNow();
                s_Active = scene;
                if (sceneUnloaded != null) sceneUnloaded(old);
            }
            Debug.Log("[Engine] Load scene " + name);
            Time.LevelLoaded();
            Action<Scene> build;
            if (PlayerLoop.Scenes.TryGetValue(name, out build))
            {
                Scene keep = s_Active; s_Active = scene;
                build(scene);
                if (mode == LoadSceneMode.Additive) s_Active = keep;
            }
            if (sceneLoaded != null) sceneLoaded(scene, mode);
            if (mode == LoadSceneMode.Single && activeSceneChanged != null) activeSceneChanged(old, scene);
        }

        internal static void Clear()
        {
            s_Roots.Clear(); s_Pending.Clear(); s_Async.Clear();
            s_Active = NewScene("Untitled");
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
