/*
 * Checks that the splash start creates every manager object and the Gvr viewer, throws no
 * exceptions and makes no further user info request when no user is stored. It then checks that
 * the application settings obtain the manifest URL and that a top-data request reaches the
 * launcher path on the test server.
 */
using System.Linq;
using RallaLia.Data;
using UnityEngine;
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void SplashBringsUpEveryManager()
    {
        // The earlier user info requests are counted first, so the check at the end compares only
        // requests made by this Splash.
        int userInfoAsked = TestStart.Server.Received.Count(r => r.Path == "/unify/user/info.do");
        PluginDataManager.GetInstance().userInfo = null;

        TestStart.Splash();

        foreach (string manager in new[] { "VRApplication", "VRResourceManager", "ApplicationSetting", "PluginInterface", "TaskManager",
                                           "HttpRequester", "LogDebug", "HttpDispatcher", "TextureManager", "ContextManager" })
            Assert.True(GameObject.Find(manager) != null, manager);
        Assert.NotNull(GameObject.Find("PluginInterface").GetComponent<PluginMessageCenter>());
        Assert.NotNull(GameObject.Find("SvrMain").GetComponent<GvrViewer>());
        Assert.Empty(TestStart.Exceptions);
        Assert.Equal(userInfoAsked, TestStart.Server.Received.Count(r => r.Path == "/unify/user/info.do"));

        // RunUntil is given a limit of 5 s, and the assert fails if the condition is not met
        // within it.
        Assert.True(PlayerLoop.RunUntil(() => Singleton<ApplicationSetting>.Instance.IsAndroidManifestUrlGet, 5f));
        bool answered = false;
        Mivetix.Seldador.SmurfsHttpInterface.Instance.RequestTopData(js => answered = true);
        Assert.True(PlayerLoop.RunUntil(() => answered, 5f));
        Assert.Contains(TestStart.Server.Received, r => r.Path == "/newVR-service/appservice/arrangeTree/findAll/newlaunch/launcher/2.5.5");
    }
}
