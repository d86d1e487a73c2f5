using System;
using System.Collections.Generic;
using System.Reflection;
using Stubs.Server;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// The player's part for tests of the start: one server stand-in for the whole process (.NET reads
/// http_proxy once), the GVR rig prefab and the scene "Splash" with AppInit, as host/ builds them.
static class TestStart
{
    static readonly Lazy<StubServer> s_Server = new Lazy<StubServer>(() =>
    {
        StubServer server = StubServer.Start(0);
        Environment.SetEnvironmentVariable("http_proxy", server.Url);
        Environment.SetEnvironmentVariable("https_proxy", server.Url);
        return server;
    });

    public static StubServer Server { get { return s_Server.Value; } }

    /// Exceptions logged since the last Splash().
    public static readonly List<string> Exceptions = new List<string>();

    static TestStart()
    {
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type == LogType.Exception) lock (Exceptions) Exceptions.Add(text + "\n" + stack);
        };
    }

    /// Loads "Splash" and runs a few frames, so AppInit.Start has run.
    public static GameObject Splash()
    {
        Server.ToString();
        Exceptions.Clear();
        // The previous test's quit marked every singleton as quitting; this is a new run of the program.
        foreach (Type t in typeof(AppInit).Assembly.GetTypes())
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && !b.ContainsGenericParameters && b.GetGenericTypeDefinition() == typeof(Singleton<>))
                    b.GetProperty("IsAppQuitting", BindingFlags.Public | BindingFlags.Static).SetValue(null, false);
        GameObject root = null;
        PlayerLoop.Prefabs["Prefabs/SvrMain"] = Rig;
        PlayerLoop.Scenes["Splash"] = scene =>
        {
            root = new GameObject("Splash");
            root.SetActive(false);
            Transform login = Child(root.transform, "LoginIcon");
            Child(root.transform, "UnLoginIcon");
            Transform inner = Child(login, "LoginIcon");
            Child(Child(inner, "User_iconMask"), "User_icon").gameObject.AddComponent<RawImage>();
            Child(inner, "Welcome").gameObject.AddComponent<Text>();
            root.AddComponent<AppInit>();
            root.SetActive(true);
        };
        SceneManager.LoadScene("Splash");
        PlayerLoop.RunFrames(3);
        return root;
    }

    static GameObject Rig()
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
        go.transform.SetParent(parent, false);
        return go.transform;
    }
}
