/*
 * Plays the launcher's start-scene hand-off with no signed-in user. The splash should show the
 * unlogged icon, a SceneReady event should be logged, and VRPlayer should become both the loaded
 * scene and the active scene context.
 */
using System.Collections.Generic;
using RallaLia.Data;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using Xunit;

public class LauncherHandOffTests : EngineTest
{
    [Fact]
    public void StartSceneShowsTheSplashThenLoadsVRPlayer()
    {
        // With no user set, the splash is expected to show the unlogged icon rather than the
        // logged one.
        PluginDataManager.GetInstance().userInfo = null;
        var log = new List<string>();
        // Log lines are collected to find the SceneReady event; the handler is removed in finally
        // so it stops collecting after this test.
        Application.LogCallback record = (text, stack, type) => log.Add(text);
        Application.logMessageReceived += record;
        try
        {
            GameObject splash = TestStart.Splash();
            PlayerLoop.Scenes["VRPlayer"] = scene => new GameObject("VRPlayer");

            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startScene");

            Assert.True(PlayerLoop.RunUntil(() => splash.transform.Find("UnLoginIcon").gameObject.activeSelf, 5f));
            Assert.False(splash.transform.Find("LoginIcon").gameObject.activeSelf);
            Assert.Contains(log, l => l.Contains("eventName = SceneReady"));
            Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "VRPlayer", 8f));
            Assert.Same(RallaLia.UI.ContextDefine.scene_VRPlayer, RallaLia.UI.ContextManager.Instance.ActiveScene);
        }
        finally
        {
            Application.logMessageReceived -= record;
        }
    }
}
