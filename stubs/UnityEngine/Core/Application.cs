// Stand-in for the Unity engine: Application, PlayerPrefs (kept in a file), Resources, Screen, Input and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Application, PlayerPrefs, Resources, Screen and SystemInfo so the program
    /// runs off the headset. Each path comes from an environment variable, or else from a folder
    /// beside the program, and is created when read. PlayerPrefs live as tab-separated escaped
    /// lines in a file under persistentDataPath. Resources builds registered prefabs or reads text
    /// files under dataPath/Resources.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXDashboardPlayer = 4, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string text, string stack, LogType type) { logMessageReceived?.Invoke(text, stack, type); }

        static string Folder(string variable, string fallback)
        {
            string path = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrEmpty(path)) path = fallback;
            Directory.CreateDirectory(path);
            return path;
        }

        public static string dataPath { get { return Folder("UNITY_DATA_PATH", AppContext.BaseDirectory.TrimEnd('/', '\\')); } }
        public static string streamingAssetsPath { get { return Folder("UNITY_STREAMING_ASSETS_PATH", Path.Combine(dataPath, "StreamingAssets")); } }
        public static string persistentDataPath { get { return Folder("UNITY_PERSISTENT_DATA_PATH", Path.Combine(dataPath, "persistent")); } }
        public static string temporaryCachePath { get { return Folder("UNITY_TEMPORARY_CACHE_PATH", Path.Combine(Path.GetTempPath(), "unity-cache")); } }
        /// <summary>
        /// Always Android and never the editor, whatever machine runs it, unlike Unity, which
        /// reports the platform it actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return true; } }
        public static string version { get; set; } = "1.0";
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() { Debug.Log("[Engine] Application.Quit"); PlayerLoop.Quit(); PlayerLoop.QuitRequested = true; }
        /// <summary>
        /// Only logs the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Engine] OpenURL " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                        }
                }
                return s_Values;
            }
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        internal static void Reload() { s_Values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Each set or delete rewrites the whole file at once, whereas Unity keeps changes in
        /// memory until Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value ?? ""; Save(); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int i; return Values.ContainsKey(key) && int.TryParse(Values[key], out i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            float f;
            return Values.ContainsKey(key) && float.TryParse(Values[key], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void Save()
        {
            Dictionary<string, string> v = Values;
            File.WriteAllLines(s_File, v.Select(kv => Escape(kv.Key) + "\t" + Escape(kv.Value)));
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".lua", ".html", ".htm", ".yaml" };

        internal static void Clear() { s_Cache.Clear(); }

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            Object asset = Make(path, systemTypeInstance);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        static Object Make(string path, Type type)
        {
            Func<GameObject> build;
            if (type.IsAssignableFrom(typeof(GameObject)) && PlayerLoop.Prefabs.TryGetValue(path, out build))
            {
                GameObject go = PlayerLoop.BuildAsset(build);
                go.MarkAsset();
                return go;
            }
            string file = TextExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset))) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            if (type == typeof(TextAsset)) return null;
            // A path with no prefab gives a new empty GameObject, and other non-component types a
            // new placeholder object, where Unity returns null for a missing asset.
            if (type.IsAssignableFrom(typeof(GameObject))) return PlayerLoop.BuildAsset(() => new GameObject(Path.GetFileName(path)));
            if (typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Path.GetFileName(path);
            return placeholder;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// Loads synchronously inside the call, unlike Unity, which loads in the background.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { m_Asset = Load(path, type) }; }
        public static void UnloadAsset(Object assetToUnload) { foreach (var kv in s_Cache.Where(kv => kv.Value == assetToUnload).ToArray()) s_Cache.Remove(kv.Key); }
        /// <summary>
        /// Unloads nothing, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }
        public byte[] bytes { get { return m_Bytes; } }
        public override string ToString() { return text; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get { return 320f; } }
        public static int sleepTimeout { get; set; }
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        public static bool graphicsMultiThreaded { get { return false; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
        /// <summary>
        /// The machine's name rather than a per-device id as Unity gives.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "stand-in"; } }
    }
}
