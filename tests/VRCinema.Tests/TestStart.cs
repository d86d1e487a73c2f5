using System;
using System.Collections.Generic;
using System.Reflection;
using Stubs.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// The player's part for tests of the start: one server stand-in for the whole process (.NET reads
/// http_proxy once), and host/'s GVR rig prefab and scene "Splash" with AppInit.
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
        PlayerLoop.Prefabs["Prefabs/SvrMain"] = Program.BuildRig;
        PlayerLoop.Scenes["Splash"] = scene => root = Program.BuildSplash();
        SceneManager.LoadScene("Splash");
        PlayerLoop.RunFrames(3);
        return root;
    }

    public static Transform Child(Transform parent, string name)
    {
        return Program.Child(parent, name);
    }

    /// A UI part as a prefab holds it: a RectTransform child with the component.
    public static T Part<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }

    public static Button Btn(Transform parent, string name)
    {
        Image image = Part<Image>(parent, name);
        Button b = image.gameObject.AddComponent<Button>();
        b.targetGraphic = image;
        return b;
    }

    public static void Click(Component c)
    {
        Click(c.gameObject);
    }

    public static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
}
