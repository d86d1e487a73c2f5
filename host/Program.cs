// The start: does the Unity player's part for the first scene, "Splash", and the launcher's first message.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// The host's builders are also what the tests put in for the start.
public static class Program
{
    // Usage: VRCinemaHost [seconds] [sceneType] — e.g. 15 startScene
    static int Main(string[] args)
    {
        // Parsed with the invariant culture so "1.5" means one and a half seconds under any
        // locale. With no arguments the host runs 15 seconds and sends "startScene".
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 15f;
        string sceneType = args.Length > 1 ? args[1] : "startScene";

        Stubs.Server.StubServer server = null;
        // A StubServer is started only when no http_proxy is set, and both proxy variables then
        // point at it. An existing proxy is left alone and server stays null.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
        {
            server = Stubs.Server.StubServer.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", server.Url);
            Environment.SetEnvironmentVariable("https_proxy", server.Url);
            Console.WriteLine("[Host] server stand-in at " + server.Url);
        }
        // This is set before Application.persistentDataPath is read for MediaFolder below. When
        // unset, it falls back to a folder under the temp directory.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "vrcinema-persistent"));
        UnityEngine.Android.LocalMediaTool.MediaFolder = Path.Combine(Application.persistentDataPath, "Movies");

        // Builders are registered before LoadScene("Splash") so that the first scene and the
        // SvrMain prefab can find them.
        PlayerLoop.Prefabs["Prefabs/SvrMain"] = BuildRig;
        PlayerLoop.Scenes["Splash"] = scene => BuildSplash();
        PlayerLoop.Scenes["VRPlayer"] = scene => new GameObject("VRPlayer");
        PlayerLoop.Scenes["SoccerVRSplash"] = scene => new GameObject("SoccerVRSplash").AddComponent<SoccerVR.VRSplash>();
        PlayerLoop.Scenes["SoccerVR/Scenes/Welcome"] = scene => new GameObject("Welcome").AddComponent<SoccerVR.SceneWelcome>();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");

        // The launcher message goes out once, on the first step after one second, so Splash has
        // already run some frames. The loop ends after `seconds` or when a quit is requested.
        bool sent = false;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds && !PlayerLoop.QuitRequested)
        {
            PlayerLoop.Step();
            if (!sent && clock.Elapsed.TotalSeconds > 1.0)
            {
                sent = true;
                Console.WriteLine("[Host] running: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.GetType().Name)));
                Console.WriteLine("[Host] launcher -> PluginInterface.MessageFromPlugin(\"StartScene^" + sceneType + "\")");
                UnityEngine.Android.UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^" + sceneType);
            }
            // A 16 ms sleep gives roughly 60 steps a second.
            System.Threading.Thread.Sleep(16);
        }
        Console.WriteLine("[Host] ran " + Time.frameCount + " frames; active scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // Only a server this run started is stopped.
        if (server != null) server.Stop();
        return 0;
    }

    // The scene "Splash": its root carries AppInit and the children AppInit looks up.
    public static GameObject BuildSplash()
    {
        var root = new GameObject("Splash");
        // The root stays inactive until every child AppInit looks up exists. AppInit is added
        // last, just before activation.
        root.SetActive(false);
        Transform login = Child(root.transform, "LoginIcon");
        Child(root.transform, "UnLoginIcon");
        // The second "LoginIcon" is nested inside the first, so the name appears at two levels.
        Transform inner = Child(login, "LoginIcon");
        Child(Child(inner, "User_iconMask"), "User_icon").gameObject.AddComponent<RawImage>();
        Child(inner, "Welcome").gameObject.AddComponent<Text>();
        root.AddComponent<AppInit>();
        root.SetActive(true);
        return root;
    }

    // The prefab "Prefabs/SvrMain": the GVR rig, a viewer with the head, its camera with the eye cameras, and the gaze reticle.
    public static GameObject BuildRig()
    {
        var rig = new GameObject("SvrMain");
        rig.AddComponent<GvrViewer>();
        Transform head = Child(rig.transform, "Head");
        head.gameObject.AddComponent<GvrHead>();
        GameObject camera = Child(head, "Main Camera").gameObject;
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Child(camera.transform, "Main Camera Left").gameObject.AddComponent<Camera>();
        Child(camera.transform, "Main Camera Right").gameObject.AddComponent<Camera>();
        camera.AddComponent<StereoController>();
        GameObject reticle = Child(camera.transform, "GvrReticle").gameObject;
        reticle.AddComponent<MeshFilter>();
        reticle.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Color"));
        reticle.AddComponent<RallaLia.VR.GazeReticle>();
        return rig;
    }

    public static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so the child keeps default local position, rotation and
        // scale under its parent.
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
