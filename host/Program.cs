// The start: does the Unity player's part for the first scene, "Splash", and the launcher's first message.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    // Usage: VRCinemaHost [seconds] [sceneType] — e.g. 15 startScene
    static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : 15f;
        string sceneType = args.Length > 1 ? args[1] : "startScene";

        Stubs.Server.StubServer server = null;
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
        {
            server = Stubs.Server.StubServer.Start(0);
            Environment.SetEnvironmentVariable("http_proxy", server.Url);
            Environment.SetEnvironmentVariable("https_proxy", server.Url);
            Console.WriteLine("[Host] server stand-in at " + server.Url);
        }
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "vrcinema-persistent"));

        Type appInit = typeof(NotificationCenter).Assembly.GetType("AppInit");
        if (appInit == null)
        {
            Console.WriteLine("[Host] AppInit is not in the build yet (see README: files left out)");
            return 1;
        }
        PlayerLoop.Scenes["Splash"] = scene => BuildSplash(appInit);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");

        bool sent = false;
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds && !PlayerLoop.QuitRequested)
        {
            PlayerLoop.Step();
            if (!sent && clock.Elapsed.TotalSeconds > 1.0)
            {
                sent = true;
                UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^" + sceneType);
            }
            System.Threading.Thread.Sleep(16);
        }
        Console.WriteLine("[Host] ran " + Time.frameCount + " frames; active scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        if (server != null) server.Stop();
        return 0;
    }

    // The scene "Splash": its root carries AppInit and the children AppInit looks up.
    static void BuildSplash(Type appInit)
    {
        var root = new GameObject("Splash");
        root.SetActive(false);
        Transform login = Child(root.transform, "LoginIcon");
        Child(root.transform, "UnLoginIcon");
        Transform inner = Child(login, "LoginIcon");
        Child(Child(inner, "User_iconMask"), "User_icon").gameObject.AddComponent<RawImage>();
        Child(inner, "Welcome").gameObject.AddComponent<Text>();
        root.AddComponent(appInit);
        root.SetActive(true);
    }

    static Transform Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    // What the launcher's UnitySendMessage does: a message to the named object, on the main thread.
    static void UnitySendMessage(string objectName, string method, string message)
    {
        Console.WriteLine("[Host] launcher -> " + objectName + "." + method + "(\"" + message + "\")");
        GameObject target = GameObject.Find(objectName);
        if (target == null) { Console.WriteLine("[Host] no object named " + objectName); return; }
        target.SendMessage(method, message);
    }
}
