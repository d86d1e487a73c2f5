/*
 * Drives the SoccerVR module inside the launcher. It covers the start through its splash scene,
 * data pulls with their retry dialog, review and push data merged into one `VRData` tree, timed
 * release of pushes, saved responses, periodic polling, welcome links and the controller's click
 * state. Scenes come from factories in `PlayerLoop.Scenes`, dialogs from a `GlobalUIManager` built
 * by `Dialog`, and coroutines are run on throwaway host objects until `PlayerLoop` reports them
 * done. `VRData.Instance`, the test server's received requests and `TimerExecutor.TimeProducer`
 * are shared state, so pushes are stopped and the clock is restored at the end.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using SoccerVR;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SoccerTests : MatchTest
{
    /// <summary>
    /// Creates a child object with a RectTransform, parented without keeping world position. For T
    /// = RectTransform it returns the transform created with the object; any other component type
    /// is added.
    /// </summary>
    internal static T Add<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    internal static void Click(Component c)
    {
        // Runs the click handlers of the object directly through ExecuteEvents, with a fresh
        // PointerEventData for the current EventSystem and no raycast.
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    /// The global dialog prefab: a message, an ok and a cancel button.
    internal static GlobalUIManager Dialog()
    {
        var go = new GameObject("GlobalUIManager");
        // Kept across scene loads so the dialog still exists after the launcher hands over to
        // SoccerVR scenes. It starts hidden, so tests wait for Dialog.activeSelf as the sign that
        // it was shown.
        UnityEngine.Object.DontDestroyOnLoad(go);
        GlobalUIManager ui = go.AddComponent<GlobalUIManager>();
        ui.Dialog = Add<RectTransform>(go.transform, "Dialog").gameObject;
        ui.Message = Add<Text>(ui.Dialog.transform, "Message");
        ui.OkButton = Add<Button>(ui.Dialog.transform, "Ok");
        ui.CancelButton = Add<Button>(ui.Dialog.transform, "Cancel");
        ui.Dialog.SetActive(false);
        return ui;
    }

    /// The launcher's cached bundle manifest of this platform, as the device keeps it.
    void CachedManifestBundle()
    {
        // Writes a one-byte file named Android under PersistentPath/AssetBundles. The first test
        // reads this as a manifest that names no asset manifest, which raises the update error
        // dialog.
        string dir = Path.Combine(PersistentPath, "AssetBundles");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "Android"), new byte[] { 1 });
    }

    /// Runs a coroutine of the program on a host object until it ends.
    static bool Run(IEnumerator routine, float seconds = 15f)
    {
        // Runs the routine on a new host and returns RunUntil's result: true once the routine has
        // finished, false if it has not finished within the given seconds. Host objects are left
        // in the scene.
        bool done = false;
        var host = new GameObject("CoroutineHost").AddComponent<Host>();
        host.StartCoroutine(Wrap(routine, () => done = true));
        return PlayerLoop.RunUntil(() => done, seconds);
    }

    static IEnumerator Wrap(IEnumerator routine, Action done)
    {
        // Yielding an IEnumerator inside a Unity coroutine runs it as a nested coroutine to its
        // end, so done fires only after the whole routine has completed.
        yield return routine;
        done();
    }

    /// <summary>
    /// Empty MonoBehaviour that only owns the started coroutines.
    /// </summary>
    class Host : MonoBehaviour
    {
    }

    [Fact]
    public void LauncherStartsSoccerVRThroughItsSplashToTheWelcomeWindow()
    {
        TestStart.Splash();
        CachedManifestBundle();
        GlobalUIManager dialog = Dialog();
        // When the named scene loads, its factory creates the scene's root object. The Welcome
        // factory also captures the object, so the test can compare it with SoccerVR's current
        // scene.
        PlayerLoop.Scenes["SoccerVRSplash"] = scene => new GameObject("SoccerVRSplash").AddComponent<VRSplash>();
        SceneWelcome welcome = null;
        PlayerLoop.Scenes["SoccerVR/Scenes/Welcome"] = scene => welcome = new GameObject("Welcome").AddComponent<SceneWelcome>();

        // The plugin message that starts SoccerVR from the launcher.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startSoccerVR^^");

        // Inside the launcher the platform's bundle manifest is the one the launcher has cached; it
        // names no asset manifest, which asks to retry or go on.
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 10f));
        Assert.Equal(Localization.Get(R.Lang.UpdateAppError), dialog.Message.text);
        Click(dialog.CancelButton);

        // Waits until Welcome is loaded, is the current scene and no load is running.
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 10f));
        WelcomeWindow window = welcome.UIRoot.GetComponentInChildren<WelcomeWindow>();
        Assert.NotNull(window);
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal("Red Lions - Blue Harbour", VRData.Instance.GetResultWithPath("Data/WelcomeData/Live/Title"));
        Assert.True(VRManager.UserCtrl.ReturnActive);

        // Back from welcome leaves SoccerVR for the launcher's loading scene and drops its platform.
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        PlayerLoop.RunFrames(2);
        Assert.Equal("SoccerVR/Scenes/Loading", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Null(VRManager.Viewer);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AFailedPullAsksToRetryOrGoBackAndKeepsTheSceneWaiting()
    {
        TestStart.Splash();
        GlobalUIManager dialog = Dialog();
        RallaLia.VRApplication.CreateSingleton();
        bool back = false;
        Action onBack = () => back = true;
        // A cancel on the retry dialog is expected to raise the controller's back event; this flag
        // records that it did.
        VRManager.Controller.OnBackButton += onBack;
        // The parameter's query is appended to each pull request, as the server-side counts below
        // check.
        VRData.Instance.SetURLParameter("?MatchID=99");
        bool done = false;
        var host = new GameObject("CoroutineHost").AddComponent<Host>();
        host.StartCoroutine(Wrap(VRData.Instance.WaitForPullData("Data/GameInformation/Initial"), () => done = true));

        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 8f));
        Assert.Equal(Localization.Get(R.Lang.PullProviderError), dialog.Message.text);
        // Ok retries the pull. The failure shows the dialog again, and by then two requests for
        // Initial with MatchID=99 have reached the server.
        Click(dialog.OkButton);
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 8f));
        Assert.Equal(2, TestStart.Server.Received.Count(r => r.Path == "/sport/Data/GameInformation/Initial" && r.Query.Contains("MatchID=99")));

        // Cancel raises back but ends nothing: the pull coroutine is still unfinished three frames
        // later and the path has no data in the tree.
        Click(dialog.CancelButton);
        Assert.True(back);
        PlayerLoop.RunFrames(3);
        Assert.False(done);
        Assert.False(VRData.Instance.ExistWithPath("Data/GameInformation/Initial"));
    }

    [Fact]
    public void MatchDataFromPullsTheReviewAndPushesLandInOneTreeAndTellItsListeners()
    {
        TestStart.Splash();
        RallaLia.VRApplication.CreateSingleton();
        VRData data = VRData.Instance;
        data.SetURLParameter("?MatchID=7");

        // One wait covers two paths. Both results live side by side afterwards, so pulling Initial
        // did not replace TeamInformation.
        Assert.True(Run(data.WaitForPullData("Data/GameInformation/RealTime/Pull_Push/TeamInformation", "Data/GameInformation/Initial")));
        Assert.Contains(TestStart.Server.Received, r => r.Path == "/sport/Data/GameInformation/Initial" && r.Query.Contains("MatchID=7"));
        Assert.Equal("Red Lions", data.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/0/Name"));
        Assert.Equal(2, data.GetCountWithPath("Data/GameInformation/Initial/CameraSlot"));
        Assert.Equal("Spidercam", data.GetResultWithPath("Data/GameInformation/Initial/CameraSlot/1/Name"));
        // The second pull did not replace the first.
        Assert.True(data.ExistWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation"));

        Assert.True(Run(data.WaitForReviewData()));
        Assert.Equal("Carl Moss", data.GetResultWithPath("Data/GameInformation/RealTime/Push/Referee/Player"));

        string heard = null;
        Action<string> listener = path => heard = path;
        // The listener is registered for the exact path of the push below, and it receives that
        // path when data lands there.
        data.RegisterListener("Data/GameInformation/RealTime/Push/GameScore", listener);
        data.StartPush();
        // Ts -1 marks a push to apply at once; see the next test for stamped pushes.
        string push = "{\"msg_data\":{\"business_data\":{\"Path\":\"Data/GameInformation/RealTime/Push/GameScore\",\"Ts\":-1,"
            + "\"Data\":{\"Player\":\"Carl Moss\",\"Number\":\"10\",\"Team\":\"Blue Harbour\",\"MatchTime\":\"60:02\",\"Score\":[1,1]}}}}";
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PersistConnectionOnReceive^" + push);
        Assert.True(PlayerLoop.RunUntil(() => heard != null, 2f));
        Assert.Equal("Data/GameInformation/RealTime/Push/GameScore", heard);
        Assert.Equal("60:02", data.GetResultWithPath("Data/GameInformation/RealTime/Push/GameScore/MatchTime"));
        // Pushed data is merged into the tree: the pulled team data is still present.
        Assert.Equal("Red Lions", data.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/0/Name"));

        // Unregistering and stopping the push keeps later tests from receiving this test's data.
        data.UnregisterListener("Data/GameInformation/RealTime/Push/GameScore", listener);
        data.StopPush();
    }

    [Fact]
    public void APushStampedInTheFutureWaitsForTheMatchClockAndANowPushDoesNot()
    {
        TestStart.Splash();
        RallaLia.VRApplication.CreateSingleton();
        // The match clock has not started: only a push stamped -1 (now) lands.
        long now = 0;
        // The clock is replaced so the test controls the match time, and it is restored in
        // finally. With now = 0, a push stamped -1 lands after one frame.
        Func<long> clock = TimerExecutor.TimeProducer;
        TimerExecutor.TimeProducer = () => now;
        try
        {
            VRData.Instance.StartPush();
            string push = "{\"msg_data\":{\"business_data\":{\"Path\":\"Data/GameInformation/RealTime/Push/GameTime\",\"Ts\":TS,\"Data\":\"VALUE\"}}}";
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PersistConnectionOnReceive^" + push.Replace("TS", "-1").Replace("VALUE", "00:00"));
            PlayerLoop.RunFrames(1);
            Assert.Equal("00:00", VRData.Instance.GetResultWithPath("Data/GameInformation/RealTime/Push/GameTime"));

            // A push stamped 5000 is held while the clock reads 1000, so GameTime stays "00:00".
            // Once the clock reads 5001, the push lands and GameTime becomes "45:00".
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PersistConnectionOnReceive^" + push.Replace("TS", "5000").Replace("VALUE", "45:00"));
            now = 1000;
            PlayerLoop.RunFrames(3);
            Assert.Equal("00:00", VRData.Instance.GetResultWithPath("Data/GameInformation/RealTime/Push/GameTime"));
            now = 5001;
            PlayerLoop.RunFrames(2);
            Assert.Equal("45:00", VRData.Instance.GetResultWithPath("Data/GameInformation/RealTime/Push/GameTime"));
        }
        finally
        {
            TimerExecutor.TimeProducer = clock;
        }
    }

    [Fact]
    public void SavedResponsesUnderPersistentDataAreReadInsteadOfTheService()
    {
        FootballTests.SavedDataFolder(PersistentPath);
        string dir = Path.Combine(PersistentPath, "VRData", "MatchID=5");
        Directory.CreateDirectory(dir);
        // The saved file is named after the path with slashes turned into dots plus .json, inside
        // a folder named after the URL parameter "MatchID=5". Its Host value of 3 is read back as
        // the pull result.
        File.WriteAllText(Path.Combine(dir, "Data.GameInformation.RealTime.Pull.Scoreboard.json"), "{\"Code\":200,\"Msg\":\"success\",\"Data\":{\"Host\":3,\"Visitor\":2}}");
        TestStart.Splash();
        RallaLia.VRApplication.CreateSingleton();
        VRData.Instance.SetURLParameter("?MatchID=5");

        Assert.True(Run(VRData.Instance.WaitForPullData("Data/GameInformation/RealTime/Pull/Scoreboard")));
        Assert.Equal("3", VRData.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull/Scoreboard/Host").ToString());
    }

    [Fact]
    public void ALiveMatchPollsItsRealTimeDataEveryThreeSecondsAsPushes()
    {
        TestStart.Splash();
        RallaLia.VRApplication.CreateSingleton();
        VRData data = VRData.Instance;
        data.SetURLParameter("?MatchID=7");
        var heard = new System.Collections.Generic.List<string>();
        // Records each message raised under PersistConnectionOnReceive, which is where the polled
        // results arrive, in push form.
        PluginManager.Dispather.AddListener("PersistConnectionOnReceive", msg => heard.Add(msg));

        System.Func<int> pulls = () => TestStart.Server.Received.Count(r => r.Path.StartsWith("/sport/Data/GameInformation/RealTime/Pull") && r.Query.Contains("MatchID=7"));
        int before = pulls();
        data.StartPush();
        // Nothing arrives in the first 1.5 s. By about 3 s one round of four messages has arrived,
        // one of them for Scoreboard, and its data is in the tree.
        PlayerLoop.RunFor(1.5f);
        Assert.Empty(heard);
        Assert.True(PlayerLoop.RunUntil(() => heard.Count == 4, 5f));
        Assert.Contains(heard, msg => msg.Contains("\"Path\":\"Data/GameInformation/RealTime/Pull/Scoreboard\""));
        Assert.Equal("23:10", data.GetResultWithPath("Data/GameInformation/RealTime/Pull/Scoreboard/MatchTime"));
        Assert.Equal("Red Lions", data.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/0/Name"));

        // Another 1.5 s brings nothing new, and the next round brings the total to eight. The
        // server received eight pull requests for MatchID=7 in that time, so each message came
        // from one pull.
        PlayerLoop.RunFor(1.5f);
        Assert.Equal(4, heard.Count);
        Assert.True(PlayerLoop.RunUntil(() => heard.Count == 8, 5f));
        Assert.Equal(before + 8, pulls());
        data.StopPush();
    }

    [Fact]
    public void WelcomeLinksShowNotStartedForATrailerAndOpenTheLiveMatchInTheFootballScene()
    {
        TestStart.Splash();
        CachedManifestBundle();
        GlobalUIManager dialog = Dialog();
        FootballTests.Windows();
        // The warning prefab is looked up under a backslash key.
        PlayerLoop.Prefabs["Prefabs\\WarnInfo"] = () =>
        {
            var go = new GameObject("WarnInfo", typeof(RectTransform));
            WarningInfo info = go.AddComponent<WarningInfo>();
            info.Message = Add<Text>(go.transform, "Message");
            return go;
        };
        PlayerLoop.Scenes["SoccerVRSplash"] = scene => new GameObject("SoccerVRSplash").AddComponent<VRSplash>();
        SceneWelcome welcome = null;
        SceneFootball football = null;
        PlayerLoop.Scenes["SoccerVR/Scenes/Welcome"] = scene => welcome = new GameObject("Welcome").AddComponent<SceneWelcome>();
        // The Football scene's root also gets a CameraSlotEnv, assigned on the scene object.
        PlayerLoop.Scenes["SoccerVR/Scenes/Football"] = scene =>
        {
            football = new GameObject("Football").AddComponent<SceneFootball>();
            football.CameraSlotEnv = new GameObject("CameraSlotEnv").AddComponent<CameraSlotEnv>();
        };
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startSoccerVR^^");
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 10f));
        // Cancel on the update error dialog lets the start go on to Welcome.
        Click(dialog.CancelButton);
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 10f));

        // The trailer's match starts in 2100: its link warns and stays on welcome.
        Behavior.CreateWithString(VRData.Instance.GetResultWithPath("Data/WelcomeData/Trailer/Behavior").ToString()).Eval();
        WarningInfo warning = welcome.UIRoot.GetComponentInChildren<WarningInfo>();
        Assert.NotNull(warning);
        Assert.Contains("该场比赛尚未开始", warning.Message.text);
        PlayerLoop.RunFrames(3);
        Assert.Same(welcome, SoccerVR.SceneManager.CurScene);

        // The live entry's behavior loads Football with status Living, and the scene's pull for
        // Initial carries MatchID=7.
        Behavior.CreateWithString(VRData.Instance.GetResultWithPath("Data/WelcomeData/Live/Behavior").ToString()).Eval();
        Assert.True(PlayerLoop.RunUntil(() => football != null && SoccerVR.SceneManager.CurScene == football && !SoccerVR.SceneManager.IsLoading, 10f));
        Assert.Equal(LivingStatus.Living, football.Status);
        Assert.Contains(TestStart.Server.Received, r => r.Path == "/sport/Data/GameInformation/Initial" && r.Query.Contains("MatchID=7"));
        football.Unload();
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheHeadsetControllerReportsTheClickButtonHeldWhileTheMouseOrTheDeviceButtonIsDown()
    {
        TestStart.Splash();
        // The controller is created directly. Pressing Mouse0 reports ClickBtn held after two
        // frames, and releasing it clears ClickBtn.
        var controller = new LauncherController();
        Input.PressKey(KeyCode.Mouse0);
        PlayerLoop.RunFrames(2);
        Assert.True(controller.ClickBtn);
        Input.ReleaseKey(KeyCode.Mouse0);
        PlayerLoop.RunFrames(2);
        Assert.False(controller.ClickBtn);

        // APPMessageOperate's instance is created before the plugin messages are sent.
        // "split_click_hot_spot^0" then sets ClickBtn and "^1" clears it.
        APPMessageOperate.getInstace();
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_click_hot_spot^0");
        PlayerLoop.RunFrames(2);
        Assert.True(controller.ClickBtn);
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_click_hot_spot^1");
        PlayerLoop.RunFrames(2);
        Assert.False(controller.ClickBtn);
    }
}
