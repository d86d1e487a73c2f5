/*
 * Tests for the cinema scene's error window and bottom bar, run through the simulated engine loop
 * in PlayerLoop. The constructor sets the stub film length and calls Cinema, which registers the
 * factories PlayerLoop uses when the "new_theater" scene loads and when the IMAX space prefab is
 * requested. Each test then appends its own scene hook with +=, so its hand-built window is
 * created after the player. ErrorWindow and BottomBar build component hierarchies field by field,
 * and PlayFilm starts a film through MovieMgr and waits for the player to report PLAYING. Dispose
 * restores network reachability, because one test cuts it.
 */
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CinemaWindowTests : CinemaTest
{
    public CinemaWindowTests()
    {
        // Default stub film length for each test; tests that need the film to keep playing longer
        // overwrite it, with values such as 3000, 60000 or 120000, before starting playback.
        EasyMovieTexture.Length = 2000;
        // xUnit builds a new instance for each test, so the factories are registered again before
        // every test.
        Cinema();
    }

    /// The cinema scene "new_theater" with its player, and the IMAX space.
    internal static void Cinema()
    {
        // Emptied so that assertions on SplitPlayerTool.Events, such as the onError check in the
        // reconnect test, only see events raised by the current test.
        SplitPlayerTool.Events.Clear();
        // Plain assignment here, unlike the += in the tests, replaces any scene hooks a previous
        // test appended, so only the player factory remains until the current test adds its own.
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () => CinemaTests.Space(SpaceMode.SM_IMAX);
        PlayerLoop.Scenes["new_theater"] = scene => CinemaTest.Player();
    }

    public override void Dispose()
    {
        // The reconnect test sets reachability to NotReachable; restoring it before base.Dispose
        // keeps later tests from starting offline.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        base.Dispose();
    }

    /// <summary>
    /// Children start inactive, so each test can assert which panel the window itself turns on.
    /// </summary>
    static GameObject Panel(Transform parent, string name)
    {
        GameObject go = TestStart.Child(parent, name).gameObject;
        go.SetActive(false);
        return go;
    }

    /// The cinema's error window as the prefab holds it: waiting, intro, reconnect, player error, live tip, danmaku tip and the end-of-film panel.
    internal static CinemaErrorWindowEx ErrorWindow()
    {
        var go = new GameObject("CinemaErrorWindow");
        // Kept inactive while its fields are wired. Unity defers Awake and OnEnable of components
        // added to an inactive object until it is activated at the end, so the window only starts
        // once every reference below is set.
        go.SetActive(false);
        CinemaErrorWindowEx window = go.AddComponent<CinemaErrorWindowEx>();
        window.waitingIcon = Panel(go.transform, "Waiting");
        window.needSpeed = TestStart.Child(window.waitingIcon.transform, "Speed").gameObject.AddComponent<Text>();
        window.videoIntro = Panel(go.transform, "Intro");
        window.MovieTitle = TestStart.Child(window.videoIntro.transform, "Title").gameObject.AddComponent<Text>();
        window.reconnectedWindow = Panel(go.transform, "Reconnect");
        window.playerError = Panel(go.transform, "PlayerError");
        // Desc, Text and TextTip get no field on the window; they only give the hierarchy the
        // names and components it needs, and the end-panel test reads MovieEndWindow's "Text"
        // child by Find.
        TestStart.Child(window.playerError.transform, "Desc").gameObject.AddComponent<Text>();
        window.LiveNetTipWindow = Panel(go.transform, "LiveNetTip");
        window.danmaku = Panel(go.transform, "Danmaku");
        TestStart.Child(window.danmaku.transform, "Text").gameObject.AddComponent<Text>();
        window.MovieEndWindow = Panel(go.transform, "MovieEnd");
        Transform tip = TestStart.Child(window.MovieEndWindow.transform, "Text");
        tip.gameObject.AddComponent<Text>();
        TestStart.Child(tip, "TextTip");
        TestStart.Child(window.MovieEndWindow.transform, "ProcessBar").gameObject.AddComponent<Image>();
        window.resetBtnParent = TestStart.Child(window.MovieEndWindow.transform, "Replay").gameObject;
        TestStart.Child(window.resetBtnParent.transform, "TextTip");
        window.nextBtnParent = TestStart.Child(window.MovieEndWindow.transform, "Next").gameObject;
        window.ErrorBg1 = TestStart.Child(window.reconnectedWindow.transform, "Bg1").gameObject;
        window.ErrorBg2 = TestStart.Child(window.reconnectedWindow.transform, "Bg2").gameObject;
        window.WarningCharge = Panel(go.transform, "WarningCharge");
        window.ShowTipPanl = Panel(go.transform, "TextTip");
        window.ShowTipText = TestStart.Child(window.ShowTipPanl.transform, "Text").gameObject.AddComponent<Text>();
        // MainWindow and lockBtnGame are loose root objects, not children of the window, and start
        // inactive.
        window.MainWindow = new GameObject("CinemaWindow");
        window.MainWindow.SetActive(false);
        window.lockBtnGame = new GameObject("UnlockBtn");
        window.lockBtnGame.SetActive(false);
        go.SetActive(true);
        return window;
    }

    static void PlayFilm(string id, string title)
    {
        // The URL is built from the id, so "film-20" yields the .../film-20.mp4 address the replay
        // test compares against. A single PLANE_2D media entry is enough for playback to start.
        var detail = new VideoDetail { Id = id, Title = title, VideoFrom = VideoFrom.Lewo, Url = "http://media.example/" + id + ".mp4" };
        detail.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D" });
        MovieMgr.Instance.PlayVideo(detail);
        // Two separate waits of up to 5 seconds each: the first for the scene switch, the second
        // for the plugin to exist and reach PLAYING.
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
    }

    [Fact]
    public void TheEndOfFilmPanelShowsTheTitleAndItsReplayButtonPlaysTheFilmAgain()
    {
        TestStart.Splash();
        CinemaErrorWindowEx window = null;
        // The closure fills the local once the scene loads, after the player hook from Cinema has
        // run.
        PlayerLoop.Scenes["new_theater"] += scene => window = ErrorWindow();
        PlayFilm("film-20", "Film 20");

        // With the 2000 length from the constructor, the stub film ends inside this 6-second wait
        // and the end panel appears.
        Assert.True(PlayerLoop.RunUntil(() => window.MovieEndWindow.activeSelf, 6f));
        Assert.Equal("Film 20", window.MovieEndWindow.transform.Find("Text").GetComponent<Text>().text);
        Assert.True(window.resetBtnParent.activeSelf);
        Assert.False(window.nextBtnParent.activeSelf);
        Assert.Equal(MEDIAPLAYER_STATE.END, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());

        // The panel closes synchronously, since the next assert runs without advancing a frame,
        // while playback of the same URL resumes over the following frames.
        window.ClickRetBtn();

        Assert.False(window.MovieEndWindow.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        Assert.Equal("http://media.example/film-20.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
    }

    [Fact]
    public void AFilmCutOffByTheNetworkShowsTheReconnectWindowAndReconnectingPlaysOn()
    {
        TestStart.Splash();
        CinemaErrorWindowEx window = null;
        PlayerLoop.Scenes["new_theater"] += scene => window = ErrorWindow();
        // Raised from 2000 so the film is still running when the network is cut, which is why the
        // end panel is asserted to stay hidden.
        EasyMovieTexture.Length = 3000;
        PlayFilm("film-21", "Film 21");
        Application.internetReachability = NetworkReachability.NotReachable;

        Assert.True(PlayerLoop.RunUntil(() => window.reconnectedWindow.activeSelf, 6f));
        Assert.Equal(ErrorInfo.EI_NETWORKERROR, MovieException.Instance.GetErrorCode());
        Assert.False(window.MovieEndWindow.activeSelf);
        Assert.Contains(SplitPlayerTool.Events, e => e.StartsWith("onError") && e.Contains("网络异常"));

        // Reconnecting while reachability is still NotReachable leaves the reconnect window open.
        window.OnReConnect();
        Assert.True(window.reconnectedWindow.activeSelf);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        window.OnReConnect();

        Assert.False(window.reconnectedWindow.activeSelf);
        Assert.Equal(ErrorInfo.EI_NOERROR, MovieException.Instance.GetErrorCode());
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        // Twelve more frames after play resumes check that the reconnect window does not reappear.
        PlayerLoop.RunFrames(12);
        Assert.False(window.reconnectedWindow.activeSelf);
    }

    [Fact]
    public void OnMobileDataTheFilmWaitsForTheViewersConfirmation()
    {
        TestStart.Splash();
        LocalMediaTests.ConfirmWindow();
        GameObject control = null;
        // The control window is activated here so its PauseBtn state can be checked after the
        // viewer confirms.
        PlayerLoop.Scenes["new_theater"] += scene => { ErrorWindow(); control = CinemaTests.ControlWindow(); control.SetActive(true); };
        EasyMovieTexture.Length = 60000;
        PlayFilm("film-22", "Film 22");
        PlayerLoop.RunFrames(5);

        // Simulates the native plugin: the message is a caret-separated key and value reporting
        // that the connection switched to the mobile network.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "internet_status_changed^mobile_network");

        Assert.True(PlayerLoop.RunUntil(() => Object.FindObjectOfType<PayMeidaWarningView>() != null && Object.FindObjectOfType<PayMeidaWarningView>().ConfirmAndCancleWindow.activeSelf, 3f));
        Assert.Equal(showType.Nor_ConfirmAndCancleWindow, Singleton<PayMediaWarningManager>.Instance.mCurrentType);
        Assert.Equal(MEDIAPLAYER_STATE.PAUSED, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());
        // The seek position is sampled and then rechecked after 20 frames, which proves playback
        // is frozen while the confirmation is pending, not just flagged as paused.
        int paused = CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition();
        PlayerLoop.RunFrames(20);
        Assert.Equal(paused, CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition());

        // Confirming returns true, and the seek position must then move past the paused value
        // within 3 seconds.
        Assert.True(Singleton<PayMediaWarningManager>.Instance.ConfirmBtnCallback());

        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() > paused, 3f));
        Assert.Equal(MEDIAPLAYER_STATE.PLAYING, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());
        Assert.True(control.transform.Find("PauseBtn").gameObject.activeSelf);
    }

    /// The bottom bar as the cinema prefab holds it: the panel of buttons, the reset button, and beside it the menu, the danmaku lanes, the unlock button and the lock tip.
    internal static CinemaBottomBarEx BottomBar(CinemaErrorWindowEx errorWindow)
    {
        var go = new GameObject("CinemaBottomBar");
        go.SetActive(false);
        CinemaBottomBarEx bar = go.AddComponent<CinemaBottomBarEx>();
        Transform panel = TestStart.Child(go.transform, "Panel");
        bar.openBtn = TestStart.Child(TestStart.Child(panel, "Open"), "Btn").gameObject;
        bar.closeBtn = TestStart.Child(TestStart.Child(panel, "Close"), "Btn").gameObject;
        // Adding a RectTransform replaces the child's plain Transform, so Return has a UI rect.
        bar.returnBtn = TestStart.Child(panel, "Return").gameObject.AddComponent<RectTransform>().gameObject;
        bar.spaceBtn = TestStart.Child(panel, "Space").gameObject;
        bar.lockBtn = TestStart.Child(panel, "Lock").gameObject;
        bar.voiceBtn = TestStart.Child(TestStart.Child(panel, "Voice"), "Btn").gameObject;
        bar.voiceBtn.AddComponent<Button>();
        bar.ResetBtn = TestStart.Child(go.transform, "ResetBtn").gameObject;
        // Head pitch threshold. The test's pitches of 40 and 5 degrees fall on either side of it:
        // 40 shows the panel, 5 hides it.
        bar.lowerAnagle = 30f;
        bar.errorScript = errorWindow;
        var menu = new GameObject("CinemaWindow");
        // The menu starts inactive; the test uses its active state to see whether OpenMainWindow
        // was allowed to open it.
        menu.SetActive(false);
        menu.AddComponent<CinemaWindowEx>();
        bar.cinemaWindowScript = menu;
        bar.spaceSelection = new GameObject("SpaceSelection", typeof(RectTransform));
        bar.spaceSelection.AddComponent<Image>();
        bar.DanmuWindow = new GameObject("DanmuWindow");
        bar.DanmuWindow.SetActive(false);
        bar.DanmuGame = new GameObject("DanmuGame");
        bar.DanmuGame.SetActive(false);
        // Left active at creation; the lock test checks that locking and unlocking toggle it.
        bar.UnlockBtn = new GameObject("UnlockBtn");
        bar.lockImageTip = new GameObject("LockTip");
        bar.lockImageTip.SetActive(false);
        go.SetActive(true);
        return bar;
    }

    [Fact]
    public void TheBottomBarShowsWhenTheViewerLooksDownAndLockingHoldsItAwayUntilUnlocked()
    {
        TestStart.Splash();
        CinemaBottomBarEx bar = null;
        PlayerLoop.Scenes["new_theater"] += scene => bar = BottomBar(ErrorWindow());
        EasyMovieTexture.Length = 60000;
        PlayFilm("film-23", "Film 23");
        GameObject panel = bar.transform.Find("Panel").gameObject;
        Assert.True(bar.lockBtn.activeSelf);
        // With the head level after playback starts, the panel hides within 2 seconds.
        Assert.True(PlayerLoop.RunUntil(() => !panel.activeSelf, 2f));

        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(40, 0, 0));
        Assert.True(PlayerLoop.RunUntil(() => panel.activeSelf && bar.ResetBtn.activeSelf, 2f));
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(5, 0, 0));
        Assert.True(PlayerLoop.RunUntil(() => !panel.activeSelf, 2f));
        // A 30-degree yaw with the same 40-degree pitch still brings the panel back.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(40, 30, 0));
        Assert.True(PlayerLoop.RunUntil(() => panel.activeSelf, 2f));

        bool recentered = false;
        System.Action<object> onRecenter = msg => recentered = true;
        // The observer records whether locking posts NT_APP_RECENTER; it is removed at the end of
        // the test.
        NotificationCenter.GetInstance().AddObsever(Notice_Type.NT_APP_RECENTER, onRecenter);
        // Locking shows UnlockBtn and the lock tip, hides the panel, and resets the head
        // orientation to identity.
        bar.ClickLockBtn();

        Assert.True(bar.UnlockBtn.activeSelf);
        Assert.False(panel.activeSelf);
        Assert.True(bar.lockImageTip.activeSelf);
        Assert.Equal(Quaternion.identity, GvrViewer.Instance.HeadPose.Orientation);
        Assert.True(PlayerLoop.RunUntil(() => recentered, 2f));
        // While locked, looking down for 12 frames no longer brings the panel back.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(40, 0, 0));
        PlayerLoop.RunFrames(12);
        Assert.False(panel.activeSelf);
        // OpenMainWindow leaves the menu closed while the bar is locked.
        bar.OpenMainWindow();
        Assert.False(bar.cinemaWindowScript.activeSelf);

        bar.ClickUnlockBtn();

        Assert.False(bar.UnlockBtn.activeSelf);
        Assert.True(panel.activeSelf);
        Assert.False(bar.lockImageTip.activeSelf);
        // Unlocking writes "1" under "LockTip" in PlayerPrefs. Once that is set, the second lock
        // below leaves the tip hidden.
        Assert.Equal("1", PlayerPrefs.GetString("LockTip"));
        bar.ClickLockBtn();
        Assert.False(bar.lockImageTip.activeSelf);
        bar.ClickUnlockBtn();
        bar.OpenMainWindow();
        Assert.True(bar.cinemaWindowScript.activeSelf);
        NotificationCenter.GetInstance().RemoveObsever(Notice_Type.NT_APP_RECENTER, onRecenter);

    }

    [Fact]
    public void AnInteractiveFilmLeftWithoutAChoicePlaysItsDefaultBranchAndReplayStartsTheStoryAgain()
    {
        TestStart.Splash();
        CinemaErrorWindowEx errors = null;
        GameObject window = null;
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            errors = ErrorWindow();
            var root = new GameObject("guiRoot");
            root.SetActive(false);
            // The interaction window goes under a root that is inactive until guiRootManager's
            // InteractionGame is set, so the manager starts with its reference already in place.
            window = CinemaSpaceTests.InteractWindow(out CinemaInteractManager manager);
            window.transform.SetParent(root.transform);
            root.AddComponent<guiRootManager>().InteractionGame = window;
            root.SetActive(true);
        };
        // parentCode is static, so branch history left by an earlier test is cleared; it is
        // asserted empty again after replay.
        CinemaInteractManager.parentCode.Clear();
        EasyMovieTexture.Length = 3000;
        // Fetches the "drama-1" detail from the stub server and plays the detail that
        // CinemaInteractData builds from it. The first node played is n0.
        ShopWindowModel.Instance.GetDynamicProgramDetail("drama-1", d => MovieMgr.Instance.PlayVideo(((CinemaInteractData)d).GetDetail()));
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => window != null && window.activeSelf, 8f));
        Assert.Equal("http://media.example/drama-1-n0.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);

        // No choice is made in the interaction window, so after n0 ends the default branch n1
        // plays and cCode becomes "n1", with no end panel shown in between.
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/drama-1-n1.mp4"
            && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal("n1", CinemaInteractManager.cCode);
        Assert.False(errors.MovieEndWindow.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.END, 6f));

        // Replay after n1 ends restarts the story at n0 and clears the recorded parent codes.
        errors.ClickRetBtn();

        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/drama-1-n0.mp4"
            && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal("n0", CinemaInteractManager.cCode);
        Assert.Empty(CinemaInteractManager.parentCode);
    }
}
