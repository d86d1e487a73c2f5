/*
 * Drives the program's cinema end to end and checks what follows: the player's state and address,
 * which screen shows the video texture, the server's records and the control widgets. Each test
 * starts a film, by a launcher message through UnityPlayer.UnitySendMessage or by a MovieMgr call,
 * then advances the engine with PlayerLoop.RunUntil or RunFrames until the awaited state appears.
 * Helpers build the scene parts the tests need (player, spaces, control window, menus, progress
 * bar) as GameObjects, mostly while inactive so every field is set before activation. Scene and
 * prefab setups are registered in PlayerLoop.Scenes and PlayerLoop.Prefabs before the film starts,
 * so they run when "new_theater" loads. CinemaTest.Dispose leaves that scene and restores the film
 * length so each test starts from the same state.
 */
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// A test that plays a film: it leaves the cinema as the program does.
public abstract class CinemaTest : EngineTest
{
    /// The cinema player of scene "new_theater", on Android, with its space.
    internal static CinemaPlayer Player()
    {
        // The root stays inactive until both fields are set, so nothing that runs on activation
        // sees the default platform or a null space.
        var root = new GameObject("CinemaPlayer");
        root.SetActive(false);
        CinemaPlayer player = root.AddComponent<CinemaPlayer>();
        player.platformFlag = CinemaPlayer.PLATFORM.ANDROID;
        player.space = new GameObject("Space");
        // Activating last is the step that brings the player up, with ANDROID and the space
        // already in place.
        root.SetActive(true);
        return player;
    }

    public override void Dispose()
    {
        // Leaving the cinema as the program does, so the player ends (history, observers) while the app's managers still live.
        if (SceneManager.GetActiveScene().name == "new_theater")
        {
            // Loading "Empty" takes the app out of the cinema; two frames are run so the change
            // has taken effect before the base disposal.
            SceneManager.LoadScene("Empty");
            PlayerLoop.RunFrames(2);
        }
        // Resets the film length to 120000 ms. The CinemaTests constructor sets 2000 and several
        // tests set 60000, so without this reset one test's length would carry into the next.
        EasyMovieTexture.Length = 120000;
        base.Dispose();
    }
}

public class CinemaTests : CinemaTest
{
    public CinemaTests()
    {
        // 2000 ms is the length StartPlayerPlaysTheFilmToItsEnd expects: it reads MovieLength as
        // 2000 and the event "onPrepared^2000^0", and the short length lets the film reach its end
        // within the wait.
        EasyMovieTexture.Length = 2000;
        // Runs after the length is set, for every test in this class.
        CinemaWindowTests.Cinema();
    }

    /// A space prefab as the scene's art holds it: a first mesh and the flat screen "Sreen".
    internal static GameObject Space(SpaceMode mode)
    {
        // Inactive while its parts are added, so BaseSpace and CinemaScreen get their fields
        // before activation.
        var space = new GameObject(mode.ToString());
        space.SetActive(false);
        TestStart.Child(space.transform, "SpaceLow").gameObject.AddComponent<MeshRenderer>();
        // "Sreen" is spelled as the scene's art spells it; the tests find the flat screen with
        // GameObject.Find("Sreen").
        GameObject screen = TestStart.Child(space.transform, "Sreen").gameObject;
        screen.AddComponent<MeshFilter>();
        CinemaScreen flat = screen.AddComponent<CinemaScreen>();
        flat.cinemaScreen = screen.AddComponent<MeshRenderer>();
        // A shared material is given so the tests can later read material.mainTexture and compare
        // it with the player's video texture.
        flat.cinemaScreen.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        flat.space = mode;
        // The space mode written here is the one
        // ChoosingTheSphereModeMovesTheFilmIntoThePanoramicSpace reads back from BaseSpace.
        space.AddComponent<BaseSpace>().spaceMode = mode;
        return space;
    }

    [Fact]
    public void StartPlayerPlaysTheFilmToItsEnd()
    {
        TestStart.Splash();
        // One online SD path rendered as PLANE_2D, starting at progress 0.
        const string media = "{\"movieFormat\":\"2D\",\"movieMode\":\"NORMAL\",\"movieQuality\":\"SD\",\"movieSource\":\"ONLINE\",\"progress\":0," +
            "\"sid\":\"film-1\",\"title\":\"Film\",\"videoType\":\"movie\",\"path\":[{\"bittype\":\"SD\",\"url\":\"http://media.example/film-1.mp4\",\"renderType\":\"PLANE_2D\"}]}";

        // The launcher's message is caret-separated: "StartScene", the action "startPlayer", the
        // address and then the media JSON.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://media.example/film-1.mp4^" + media);

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        // A PLANE_2D film is expected in the IMAX space with the quality the JSON names.
        Assert.Equal(SpaceMode.SM_IMAX, ps.CurrentSpaceMode);
        Assert.Equal("SD", ps.CurrentQuality);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        Assert.Equal("http://media.example/film-1.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        MeshRenderer screen = GameObject.Find("Sreen").GetComponent<MeshRenderer>();
        // The screen may get its texture a little after the player starts, hence the short wait
        // before comparing.
        Assert.True(PlayerLoop.RunUntil(() => screen.material.mainTexture != null, 2f));
        Assert.Same(CinemaPlayer.Instance.AndroidPlugin.GetVideoTexture(), screen.material.mainTexture);

        // 500 ms into the 2000 ms film shows progress is moving before the end is awaited.
        Assert.True(PlayerLoop.RunUntil(() => MovieMgr.Instance.currentPos > 500, 3f));
        Assert.Equal(2000f, CinemaPlayer.Instance.MovieLength);
        Assert.True(PlayerLoop.RunUntil(() => MovieMgr.Instance.CurrentUserData.MovieEnd, 5f));
        Assert.Equal(MEDIAPLAYER_STATE.END, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());
        // The first two events must be onPreparing, then onPrepared carrying the 2000 ms length.
        Assert.Equal(new[] { "onPreparing", "onPrepared^2000^0" }, SplitPlayerTool.Events.GetRange(0, 2));
        // At least one progress report must carry a position other than zero.
        Assert.Contains(SplitPlayerTool.Events, e => e.StartsWith("onProgress^") && e != "onProgress^0");
        // onCompleted must be the last event reported.
        Assert.Equal("onCompleted", SplitPlayerTool.Events[SplitPlayerTool.Events.Count - 1]);
    }

    [Fact]
    public void AnOnlineFilmPlaysFromTheAddressTheLauncherTranslates()
    {
        TestStart.Splash();
        // PlayFilm gives no quality, so the ST asserted below is what the program picks by itself.
        PlayFilm(2, "PLANE_2D");

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        Assert.Equal("ST", MovieMgr.Instance.CurrentPlaySetting.CurrentQuality);
        Assert.Equal(SpaceMode.SM_IMAX, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        Assert.Equal("http://media.example/film-2.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
    }

    [Fact]
    public void APlayerLeftOnItsWindowsDefaultStartsWithoutAPlugin()
    {
        TestStart.Splash();
        // Assignment, not +=, replaces any scene setup with this one; the flag goes back to WIN
        // after Player() has activated the root.
        PlayerLoop.Scenes["new_theater"] = scene => Player().platformFlag = CinemaPlayer.PLATFORM.WIN;
        PlayFilm(3, "PLANE_2D");
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        // Sixty frames give the player time to start; it must stay without an Android plugin and
        // record no exception from CinemaPlayer.Start.
        PlayerLoop.RunFrames(60);

        Assert.Null(CinemaPlayer.Instance.AndroidPlugin);
        Assert.DoesNotContain(TestStart.Exceptions, e => e.Contains("CinemaPlayer.Start"));
    }

    [Fact]
    public void ADestroyedMovieManagerStopsObservingTheLoadedAddresses()
    {
        MovieMgr manager = MovieMgr.Instance;

        // OnDestroy is called directly on the live manager, without leaving any scene.
        manager.OnDestroy();

        // Either id may have no entry or a null delegate, hence TryGetValue and the null check
        // before walking the invocation list; no delegate may still target the manager.
        foreach (int name in new[] { NotificationDefine.PLAYER_LOAD_MOVIE, NotificationDefine.PLAYER_LOADPROGRESS })
            if (NotificationCenter.GetInstance().notificationDelegateDict.TryGetValue(name, out System.Action<object> observers) && observers != null)
                Assert.DoesNotContain(observers.GetInvocationList(), d => d.Target == manager);
    }

    /// The control window as the cinema prefab holds it: play, pause, previous/next with their tips, quality, setting and sound.
    /// (The class is internal to the program, so its Inspector fields are set by name.)
    internal static GameObject ControlWindow()
    {
        var window = new GameObject("CinemaControlWindow");
        window.SetActive(false);
        // The type is found by name since it is internal; its fields are public, so reflection by
        // name sets them.
        System.Type type = typeof(CinemaPlayer).Assembly.GetType("CinemaControlWindowEx");
        Component control = window.AddComponent(type);
        void Set(string field, object value) { type.GetField(field).SetValue(control, value); }
        Set("playBtn", IconButton(window.transform, "PlayBtn").gameObject);
        Set("pauseBtn", IconButton(window.transform, "PauseBtn").gameObject);
        Set("commentBtn", TestStart.Child(window.transform, "CommentBtn").gameObject);
        Set("prevBtn", TipButton(window.transform, "PrevBtn"));
        Set("nextBtn", TipButton(window.transform, "NextBtn"));
        GameObject quality = IconButton(window.transform, "QualityBtn").gameObject;
        // IconButton leaves QualityBtn's Img_Icon without an Image, so the label Text goes there;
        // ChoosingAnotherQuality reads it at "QualityBtn/Img_Icon".
        TestStart.Child(quality.transform, "Img_Icon").gameObject.AddComponent<Text>();
        quality.AddComponent<EventTrigger>();
        Set("qualityBtn", quality);
        GameObject setting = IconButton(window.transform, "SettingBtn").gameObject;
        setting.AddComponent<EventTrigger>();
        Set("settingBtn", setting);
        GameObject sound = IconButton(window.transform, "SoundBtn").gameObject;
        // The no-voice icon is only a bare child; nothing is added to it.
        TestStart.Child(sound.transform, "Img_IconNovoice");
        Set("soundBtn", sound);
        return window;
    }

    static NewButton IconButton(Transform parent, string name)
    {
        // The child gets a RectTransform before its Image and NewButton are added.
        Transform t = TestStart.Child(parent, name).gameObject.AddComponent<RectTransform>();
        t.gameObject.AddComponent<Image>();
        if (name != "QualityBtn") TestStart.Child(t, "Img_Icon").gameObject.AddComponent<Image>();
        return t.gameObject.AddComponent<NewButton>();
    }

    static NewButtonHoverTip TipButton(Transform parent, string name)
    {
        Transform t = TestStart.Child(parent, name).gameObject.AddComponent<RectTransform>();
        t.gameObject.AddComponent<Image>();
        TestStart.Child(t, "Img_Icon").gameObject.AddComponent<Image>();
        // The hover tip holds a text, an image that loads from the web and a background, all under
        // "Tip_Img".
        Transform tip = TestStart.Child(t, "Tip_Img");
        TestStart.Child(tip, "Tip_Text").gameObject.AddComponent<Text>();
        GameObject img = TestStart.Child(tip, "Img").gameObject;
        img.AddComponent<RawImage>();
        img.AddComponent<WebImage>();
        TestStart.Child(tip, "Imgtip_bk");
        return t.gameObject.AddComponent<NewButtonHoverTip>();
    }

    [Fact]
    public void ThePlayerKeepsTheViewingAndAnswersTheLaunchersPauseAndPlay()
    {
        TestStart.Splash();
        GameObject window = null;
        // += keeps earlier setups for the scene and adds the control window, built and activated
        // when "new_theater" loads.
        PlayerLoop.Scenes["new_theater"] += scene => { window = ControlWindow(); window.SetActive(true); };
        const string media = "{\"movieFormat\":\"2D\",\"movieMode\":\"NORMAL\",\"movieQuality\":\"SD\",\"movieSource\":\"ONLINE\",\"progress\":0," +
            "\"sid\":\"film-5\",\"title\":\"Film 5\",\"videoType\":\"movie\",\"path\":[{\"bittype\":\"SD\",\"url\":\"http://media.example/film-5.mp4\",\"renderType\":\"PLANE_2D\"}]}";
        // A 60000 ms film stays playing through the pause and play steps.
        EasyMovieTexture.Length = 60000;

        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://media.example/film-5.mp4^" + media);

        Assert.True(PlayerLoop.RunUntil(() => SplitPlayerTool.Events.Contains("onPrepared^60000^0"), 8f));
        string viewer = MovieMgr.Instance.deviceId;
        // The server's history for this device must gain an entry with programCode "film-5"; its
        // first entry must have playStatus 0.
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Content.History(viewer).Exists(e => (string)e["programCode"] == "film-5"), 5f));
        Assert.Equal(0, (int)TestStart.Server.Content.History(viewer)[0]["playStatus"]);

        // The launcher asks for a pause with "split_pause^true".
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_pause^true");
        Assert.True(PlayerLoop.RunUntil(() => SplitPlayerTool.Events.Contains("onPaused"), 3f));
        // Over 20 frames the position must not move while paused, and the play button must be
        // shown.
        int paused = CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition();
        PlayerLoop.RunFrames(20);
        Assert.Equal(paused, CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition());
        Assert.True(window.transform.Find("PlayBtn").gameObject.activeSelf);

        // "split_start^true" resumes; the position must pass the paused one, and the window swaps
        // back to the pause button.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_start^true");
        Assert.True(PlayerLoop.RunUntil(() => SplitPlayerTool.Events.Contains("onStarted"), 3f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() > paused, 3f));
        Assert.True(window.transform.Find("PauseBtn").gameObject.activeSelf);
        Assert.False(window.transform.Find("PlayBtn").gameObject.activeSelf);
    }

    /// The panoramic space: a sphere screen.
    static GameObject PanoSpace()
    {
        // Like Space, but the screen is a CinemaPanoScreen on a child named "Sphere" and the mode
        // is SM_Pano.
        var space = new GameObject("Pano");
        space.SetActive(false);
        TestStart.Child(space.transform, "SpaceLow").gameObject.AddComponent<MeshRenderer>();
        GameObject screen = TestStart.Child(space.transform, "Sphere").gameObject;
        screen.AddComponent<MeshFilter>();
        CinemaPanoScreen sphere = screen.AddComponent<CinemaPanoScreen>();
        sphere.cinemaScreen = screen.AddComponent<MeshRenderer>();
        sphere.cinemaScreen.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        sphere.space = SpaceMode.SM_Pano;
        space.AddComponent<BaseSpace>().spaceMode = SpaceMode.SM_Pano;
        return space;
    }

    [Fact]
    public void ADownloadedFilmPlaysFromItsStoredFileOnTheSphere()
    {
        TestStart.Splash();
        // Registers the panoramic prefab under "Normal/Cinema/Pano" so it is built when the
        // program loads that path.
        PlayerLoop.Prefabs["Normal/Cinema/Pano"] = PanoSpace;
        // A 2D film in 360_2D format under the id "film-7"; the download must complete within 10
        // seconds before the tile is used.
        DownloadData data = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-7.mp4", "film-7.mp4", "", "2D", "360_2D", "film-7");
        Assert.True(PlayerLoop.RunUntil(() => data.DType == DownloadStatu.Complete, 10f));
        // The tile is built inactive and its data set before the click, so the item acts on this
        // download.
        var tile = new GameObject("CacheMediaItem");
        tile.SetActive(false);
        CacheMediaItemManager item = tile.AddComponent<CacheMediaItemManager>();
        item.data = data;

        item.OnItemClick();

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        string stored = System.IO.Path.Combine(PersistentPath, "store", "film-7.mp4");
        Assert.Equal("file://" + stored, CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        Assert.Equal(VideoFrom.DownLoad, MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom);
        Assert.Equal(SpaceMode.SM_Pano, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        MeshRenderer sphere = GameObject.Find("Sphere").GetComponent<MeshRenderer>();
        Assert.True(PlayerLoop.RunUntil(() => sphere.material.mainTexture != null, 2f));
        Assert.Same(CinemaPlayer.Instance.AndroidPlugin.GetVideoTexture(), sphere.material.mainTexture);
    }

    [Fact]
    public void ChoosingThreeDLeftRightPutsTheFilmOnTheTwoEyeScreens()
    {
        TestStart.Splash();
        // The IMAX prefab here also holds "3DScreenLR", with a left and a right eye renderer, each
        // with its own material.
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () =>
        {
            GameObject space = Space(SpaceMode.SM_IMAX);
            GameObject stereo = TestStart.Child(space.transform, "3DScreenLR").gameObject;
            MeshRenderer Eye(string name)
            {
                GameObject eye = TestStart.Child(stereo.transform, name).gameObject;
                eye.AddComponent<MeshFilter>();
                MeshRenderer r = eye.AddComponent<MeshRenderer>();
                r.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
                return r;
            }
            Cinema3DScreenLR lr = stereo.AddComponent<Cinema3DScreenLR>();
            lr.leftScreen = Eye("Left");
            // The field is spelled rightSceen as the component declares it.
            lr.rightSceen = Eye("Right");
            lr.space = SpaceMode.SM_IMAX;
            return space;
        };
        CinemaFormatEx format = null;
        // The format menu is built when the cinema scene loads and kept for the click below.
        PlayerLoop.Scenes["new_theater"] += scene => format = FormatMenu();
        PlayFilm(8, "PLANE_2D");
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        MeshRenderer flat = GameObject.Find("Sreen").GetComponent<MeshRenderer>();
        Assert.True(PlayerLoop.RunUntil(() => flat.material.mainTexture != null, 2f));

        // Choosing left-right; three frames let the screens swap.
        format.On3DLRBtn();
        PlayerLoop.RunFrames(3);

        Texture film = CinemaPlayer.Instance.AndroidPlugin.GetVideoTexture();
        Cinema3DScreenLR stereoScreen = Object.FindObjectOfType<Cinema3DScreenLR>();
        // The stereo screen must become the active one and the flat screen must be hidden.
        Assert.Same(stereoScreen, MovieScreenMgr.GetCurrentActiveScreen());
        Assert.False(flat.gameObject.activeInHierarchy);
        Assert.True(PlayerLoop.RunUntil(() => stereoScreen.leftScreen.material.mainTexture == film && stereoScreen.rightSceen.material.mainTexture == film, 2f));
        // An offset of (0.5, 0) makes the right eye sample from halfway across the film's texture.
        Assert.Equal(new Vector2(0.5f, 0f), stereoScreen.rightSceen.material.mainTextureOffset);
        // NameToLayer("ScreenLeft") is 8, so the bit is 1 << 8 = 256; the left camera's culling
        // mask must not include it.
        Assert.Equal(0, RallaLia.VrInterface.GetLeftCamera().cullingMask & (1 << LayerMask.NameToLayer("ScreenLeft")));
        // The button of the format now shown can no longer be pressed.
        Assert.False(format.transform.Find("Buttons/3DLR").GetComponent<Button>().interactable);
    }

    [Fact]
    public void AFilmOpenedInThreeDCanBeSwitchedBackToTwoD()
    {
        TestStart.Splash();
        // A plain IMAX space with only the flat screen.
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () => Space(SpaceMode.SM_IMAX);
        CinemaFormatEx format = null;
        PlayerLoop.Scenes["new_theater"] += scene => format = FormatMenu();
        // The film's one media is PLANE_3D_LR, so it must open in FM_3DLR.
        PlayFilm(8, "PLANE_3D_LR");
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal(FormatMode.FM_3DLR, MovieMgr.Instance.CurrentPlaySetting.CurrentFormatMode);
        PlayerLoop.RunFrames(2);

        // No frame is run after the click: the format mode must change at once.
        format.On2DBtn();

        Assert.Equal(FormatMode.FM_2D, MovieMgr.Instance.CurrentPlaySetting.CurrentFormatMode);
        Assert.False(format.transform.Find("Buttons/2D").GetComponent<Button>().interactable);
    }

    [Fact]
    public void SwitchingToTheLayoutAlreadyShownKeepsTheScreenUp()
    {
        TestStart.Splash();
        PlayFilm(9, "PLANE_2D");
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        GameObject flat = GameObject.Find("Sreen");

        // Posting the 2D layout while 2D is already shown must leave the flat screen up and
        // active.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.eShowCustomScreen, FormatMode.FM_2D);
        PlayerLoop.RunFrames(3);
        Assert.True(flat.activeInHierarchy);
        Assert.Same(flat.GetComponent<CinemaScreen>(), MovieScreenMgr.GetCurrentActiveScreen());
    }

    [Fact]
    public void ALiveProgrammePlaysItsTwoKStreamAndReportsItsViewerUntilTheLauncherClosesIt()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Normal/Cinema/Pano"] = PanoSpace;
        // A living programme with a 4K and a 2K 360_2D stream.
        var live = new VideoDetail { Id = "live-1", Title = "Live 1", VideoFrom = VideoFrom.Live, LivingStatus = LiveStatus.Living };
        live.Medias.Add(new VideoDetail.Media { Format = "360_2D", BitRate = "4K", Url = "http://live.example/live-1-4k.m3u8" });
        live.Medias.Add(new VideoDetail.Media { Format = "360_2D", BitRate = "2K", Url = "http://live.example/live-1-2k.m3u8" });

        EasyMovieTexture.Length = 120000;
        MovieMgr.Instance.PlayVideo(live);

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        Assert.Equal(SourceMode.SM_LIVE, ps.CurrentSourceMode);
        Assert.Equal(SpaceMode.SM_Pano, ps.CurrentSpaceMode);
        // The 4K stream is listed under HD, yet the quality chosen is ST and the 2K stream is the
        // one played.
        Assert.Equal("http://live.example/live-1-4k.m3u8", ps.URLList["HD"]);
        Assert.Equal("ST", ps.CurrentQuality);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        Assert.Equal("http://live.example/live-1-2k.m3u8", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        string device = ApplicationSetting.Instance.ManagerDeviceId;
        // The server's log must list this device as watching "live-1".
        Assert.True(PlayerLoop.RunUntil(() => System.Array.IndexOf(TestStart.Server.Log.Watching("live-1"), device) >= 0, 5f));

        // The launcher closes the player with "split_destroy^false^0".
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_destroy^false^0");

        // After the close the programme has no watcher, and a stat upload with contentType "live"
        // and type "0" must have been sent.
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Log.Watching("live-1").Length == 0, 5f));
        Assert.Contains(TestStart.Server.Received, q => q.Path == "/newVR-report-service/report/statDataUpload" && q.Param("contentType") == "live" && q.Param("type") == "0");
    }

    [Fact]
    public void AFinishedBroadcastPlaysItsRecordingOnDemand()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Normal/Cinema/Pano"] = PanoSpace;
        // A finished broadcast (Review) carries a recording address in Url besides its 2K stream.
        var live = new VideoDetail { Id = "live-2", Title = "Live 2", VideoFrom = VideoFrom.Live, LivingStatus = LiveStatus.Review, Url = "http://vod.media-cdn.example/vod/live-2.mp4" };
        live.Medias.Add(new VideoDetail.Media { Format = "360_2D", BitRate = "2K", Url = "http://live.example/live-2-2k.m3u8" });

        MovieMgr.Instance.PlayVideo(live);

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        // It plays as online on-demand from Url, not from the stream, and after five frames nobody
        // is listed as watching.
        Assert.Equal(SourceMode.SM_ONLINE, MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode);
        Assert.Equal("http://vod.media-cdn.example/vod/live-2.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        PlayerLoop.RunFrames(5);
        Assert.Empty(TestStart.Server.Log.Watching("live-2"));
    }

    [Fact]
    public void ALocalFilePlaysInTheDefaultCinemaAndAMissingOneIsAnAddressError()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Normal/Cinema/DefaultCinema"] = () => Space(SpaceMode.SM_DEFAULT);
        string file = System.IO.Path.Combine(PersistentPath, "clip.mp4");
        // A 1000-byte file of zeros in the persistent folder serves as the local clip.
        System.IO.File.WriteAllBytes(file, new byte[1000]);
        var clip = new VideoDetail { Id = "clip", Title = "clip", VideoFrom = VideoFrom.Local, LocalPath = file };

        MovieMgr.Instance.PlayMediaVideo(new[] { "file://" + file }, clip, SourceMode.SM_OFFLINE, RallaLia.UI.ContextDefine.scene_movie, FormatMode.FM_2D, SpaceMode.SM_DEFAULT, clip.Title);

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        Assert.Equal("file://" + file, CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        Assert.Equal(ErrorInfo.EI_NOERROR, MovieException.Instance.GetErrorCode());

        // The file is deleted and the same address played again, this time with null for the
        // context argument.
        System.IO.File.Delete(file);
        MovieMgr.Instance.PlayMediaVideo(new[] { "file://" + file }, clip, SourceMode.SM_OFFLINE, null, FormatMode.FM_2D, SpaceMode.SM_DEFAULT, clip.Title);

        // The missing file must end in EI_URLERROR, both in MovieException and in the user data.
        Assert.True(PlayerLoop.RunUntil(() => MovieException.Instance.GetErrorCode() == ErrorInfo.EI_URLERROR, 3f));
        Assert.Equal(ErrorInfo.EI_URLERROR, MovieMgr.Instance.CurrentUserData.errorInfo);
    }

    /// The quality menu as the cinema prefab holds it: buttons Q2 (ST), Q3 (SD), Q4 (HD) with their labels.
    static CinemaQualityEx QualityMenu()
    {
        // Built inactive; each quality button is Control/<name>/Img_btn with a Button and an
        // Img_Icon label.
        var menu = new GameObject("CinemaQuality");
        menu.SetActive(false);
        Transform control = TestStart.Child(menu.transform, "Control");
        // Each pair is the button's name and the label text shown for that quality.
        foreach (string[] q in new[] { new[] { "Q2", "高 清" }, new[] { "Q3", "超 清" }, new[] { "Q4", "原 画" } })
        {
            Transform btn = TestStart.Child(TestStart.Child(control, q[0]), "Img_btn").gameObject.AddComponent<RectTransform>();
            btn.gameObject.AddComponent<Button>();
            TestStart.Child(btn, "Img_Icon").gameObject.AddComponent<Text>().text = q[1];
        }
        CinemaQualityEx quality = menu.AddComponent<CinemaQualityEx>();
        menu.SetActive(true);
        return quality;
    }

    [Fact]
    public void ChoosingAnotherQualityReloadsItsAddressAndRelabelsTheControls()
    {
        TestStart.Splash();
        GameObject window = null;
        CinemaQualityEx menu = null;
        PlayerLoop.Scenes["new_theater"] += scene => { window = ControlWindow(); window.SetActive(true); menu = QualityMenu(); };
        // Two paths: ST, which the film starts on, and SD.
        const string media = "{\"movieFormat\":\"2D\",\"movieMode\":\"NORMAL\",\"movieQuality\":\"ST\",\"movieSource\":\"ONLINE\",\"progress\":0," +
            "\"sid\":\"film-9\",\"title\":\"Film 9\",\"videoType\":\"movie\",\"path\":[{\"bittype\":\"ST\",\"url\":\"http://media.example/film-9-st.mp4\",\"renderType\":\"PLANE_2D\"}," +
            "{\"bittype\":\"SD\",\"url\":\"http://media.example/film-9-sd.mp4\",\"renderType\":\"PLANE_2D\"}]}";
        EasyMovieTexture.Length = 60000;
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://media.example/film-9-st.mp4^" + media);
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        Assert.Equal("http://media.example/film-9-st.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        Text label = window.transform.Find("QualityBtn/Img_Icon").GetComponent<Text>();
        // The quality button shows the same text as Q2's label while ST plays.
        Assert.Equal("高 清", label.text);
        // Thirty frames let the player settle before the quality changes.
        PlayerLoop.RunFrames(30);

        // HDResolution is expected to move the film to SD, the quality Q3 stands for.
        menu.HDResolution();

        Assert.Equal("SD", MovieMgr.Instance.CurrentPlaySetting.CurrentQuality);
        // The player must reopen at the SD address and be playing again.
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/film-9-sd.mp4" && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        // The control window's label follows to Q3's text, and the player reports
        // "onDefinitionChange^SD".
        Assert.Equal("超 清", label.text);
        Assert.Contains("onDefinitionChange^SD", SplitPlayerTool.Events);
        // The button of the quality in use is disabled; the one left behind, Q2, can be pressed
        // again.
        Assert.False(menu.transform.Find("Control/Q3/Img_btn").GetComponent<Button>().interactable);
        Assert.True(menu.transform.Find("Control/Q2/Img_btn").GetComponent<Button>().interactable);
    }

    /// Plays "Film n", a Lewo film with one media in the given format.
    static void PlayFilm(int number, string format)
    {
        // The film's address is on the detail; its one media carries only the format.
        var detail = new VideoDetail { Id = "film-" + number, Title = "Film " + number, VideoFrom = VideoFrom.Lewo, Url = "http://media.example/film-" + number + ".mp4" };
        detail.Medias.Add(new VideoDetail.Media { Format = format });
        MovieMgr.Instance.PlayVideo(detail);
    }

    /// The format menu: the 2D, left-right and up-down buttons under "Buttons".
    static CinemaFormatEx FormatMenu()
    {
        // Unlike the other helpers, the menu is not made inactive, so CinemaFormatEx is added to
        // an active object once its buttons exist.
        var menu = new GameObject("CinemaFormat");
        Transform group = TestStart.Child(menu.transform, "Buttons");
        foreach (string name in new[] { "2D", "3DLR", "3DUD" }) TestStart.Child(group, name).gameObject.AddComponent<Button>();
        return menu.AddComponent<CinemaFormatEx>();
    }

    /// The progress bar as the control window holds it: the bar, the hover bar, the times and the hover cursor.
    static CinemaProgressEx ProgressBar()
    {
        // The bar itself is a RectTransform and stays inactive until every field below is set.
        var bar = new GameObject("CinemaProgress", typeof(RectTransform));
        bar.SetActive(false);
        CinemaProgressEx progress = bar.AddComponent<CinemaProgressEx>();
        progress.cursor_ = TestStart.Child(TestStart.Child(bar.transform, "CursorRoot"), "Cursor").gameObject;
        TestStart.Child(progress.cursor_.transform, "Time").gameObject.AddComponent<Text>();
        progress.slider = TestStart.Child(bar.transform, "Slider").gameObject.AddComponent<Slider>();
        progress.movSlider = TestStart.Child(bar.transform, "HoverSlider").gameObject.AddComponent<Slider>();
        progress.currentTime = TestStart.Child(bar.transform, "CurrentTime").gameObject.AddComponent<Text>();
        progress.totalTime = TestStart.Child(bar.transform, "TotalTime").gameObject.AddComponent<Text>();
        // The live time is a Text on a RectTransform child.
        progress.liveTime = TestStart.Child(bar.transform, "LiveTime").gameObject.AddComponent<RectTransform>().gameObject.AddComponent<Text>();
        progress.bgTransform = TestStart.Child(bar.transform, "Bg").gameObject.AddComponent<RectTransform>();
        bar.SetActive(true);
        return progress;
    }

    [Fact]
    public void TheProgressBarFollowsTheFilmAndDraggingItSeeks()
    {
        TestStart.Splash();
        CinemaProgressEx progress = null;
        PlayerLoop.Scenes["new_theater"] += scene => progress = ProgressBar();
        EasyMovieTexture.Length = 60000;
        PlayFilm(10, "PLANE_2D");
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        // The slider leaves zero once progress is reported; 60000 ms is shown as "01:00", and
        // early on the slider stays within 0 to 0.1.
        Assert.True(PlayerLoop.RunUntil(() => progress.slider.value > 0f, 5f));
        Assert.Equal("01:00", progress.totalTime.text);
        Assert.InRange(progress.slider.value, 0f, 0.1f);

        // Setting the value and calling OnDragCB is what a drag ends with.
        progress.slider.value = 0.5f;
        progress.OnDragCB();

        // Half of 60000 ms: the player must seek to 30000 or later.
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() >= 30000, 3f));
        // The current time must read 30 to 39 seconds ("00:3…") and the slider stay between 0.5
        // and 0.6.
        Assert.True(PlayerLoop.RunUntil(() => progress.currentTime.text.StartsWith("00:3"), 3f));
        Assert.InRange(progress.slider.value, 0.5f, 0.6f);
    }

    [Fact]
    public void TheHostAppsSeekMovesTheFilmToTheFractionItGives()
    {
        TestStart.Splash();
        EasyMovieTexture.Length = 60000;
        PlayFilm(12, "PLANE_2D");
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));

        // SetAppProgress(0.5) on a 60000 ms film must seek to 30000 ms or later.
        CinemaPlayer.Instance.SetAppProgress(0.5f);

        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() >= 30000, 3f));
    }

    [Fact]
    public void ChoosingTheSphereModeMovesTheFilmIntoThePanoramicSpace()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Normal/Cinema/Pano"] = PanoSpace;
        CinemaModeEx mode = null;
        // The mode menu with Plane, Sphere and SemiSphere buttons is built when the cinema scene
        // loads.
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            var menu = new GameObject("CinemaMode");
            Transform group = TestStart.Child(menu.transform, "Buttons");
            foreach (string name in new[] { "Plane", "Sphere", "SemiSphere" }) TestStart.Child(group, name).gameObject.AddComponent<Button>();
            mode = menu.AddComponent<CinemaModeEx>();
        };
        PlayFilm(11, "PLANE_2D");
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 5f));
        // The IMAX space loaded first is kept so the test can check it is hidden after the switch.
        GameObject imax = CinemaPlayer.Instance.space.GetComponentInChildren<BaseSpace>().gameObject;
        Assert.Equal(SpaceMode.SM_IMAX, imax.GetComponent<BaseSpace>().spaceMode);

        // Switching to the sphere must add a panoramic screen under the player's space and set
        // SM_Pano.
        mode.OnPanoPlay();

        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.space.GetComponentInChildren<CinemaPanoScreen>() != null, 3f));
        Assert.Equal(SpaceMode.SM_Pano, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        // The old space is deactivated, the sphere gets the player's video texture, and the Sphere
        // button is disabled.
        Assert.False(imax.activeSelf);
        MeshRenderer sphere = CinemaPlayer.Instance.space.GetComponentInChildren<CinemaPanoScreen>().cinemaScreen;
        Assert.True(PlayerLoop.RunUntil(() => sphere.material.mainTexture != null, 3f));
        Assert.Same(CinemaPlayer.Instance.AndroidPlugin.GetVideoTexture(), sphere.material.mainTexture);
        Assert.False(mode.transform.Find("Buttons/Sphere").GetComponent<Button>().interactable);
    }
}
