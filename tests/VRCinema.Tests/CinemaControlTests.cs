/*
 * Tests the cinema's control window, menu bar and head-following UI in the new_theater scene. The
 * constructor installs the cinema prefabs and sets the stub movie length, and Dispose clears the
 * logged-in user. ControlWindow builds the control window with a hand-made settings window. Press
 * calls that window's handlers by reflection, since its type is only found by name. Each test adds
 * a hook to PlayerLoop.Scenes["new_theater"] that builds its windows when the theater loads, then
 * waits on Playing, which checks the scene, the player's file name and its state together.
 */
using System.Linq;
using RallaLia.Data;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// The cinema's player controls: previous/next episode, the try-see countdown, the menus and the head-follow of the UI.
public class CinemaControlTests : CinemaTest
{
    /// <summary>
    /// Found by name in CinemaPlayer's assembly; its fields and handlers are then reached through
    /// reflection.
    /// </summary>
    static readonly System.Type ControlType = typeof(CinemaPlayer).Assembly.GetType("CinemaControlWindowEx");

    public CinemaControlTests()
    {
        CinemaWindowTests.Cinema();
        // The stub texture reports this length for every test; the paid live test raises it to
        // 120000.
        EasyMovieTexture.Length = 60000;
    }

    public override void Dispose()
    {
        // Clearing the user keeps a login set by one test from leaking into the next, such as the
        // logged-out test.
        PluginDataManager.GetInstance().userInfo = null;
        base.Dispose();
    }

    /// The settings window of the cinema prefab: quality, sound and glossy panels, brightness, property, format/mode and the title.
    static CinemaSetting SettingWindow()
    {
        // The root and every panel start inactive, so each one the menu test finds active was
        // switched on by the code under test.
        var go = new GameObject("CinemaSetting");
        go.SetActive(false);
        GameObject Panel(string name)
        {
            GameObject p = TestStart.Child(go.transform, name).gameObject;
            p.SetActive(false);
            return p;
        }
        CinemaSetting setting = go.AddComponent<CinemaSetting>();
        setting.movieQuality = Panel("Quality");
        setting.movieSound = Panel("Sound");
        setting.glossySetting = Panel("Glossy");
        setting.movieBrightness = Panel("Brightness");
        setting.cinemaProperty = Panel("Property");
        setting.formatAndMode = Panel("FormatAndMode");
        setting.MovieTitleWindow = Panel("Title");
        return setting;
    }

    /// The control window of the cinema prefab with its settings window.
    static Component ControlWindow()
    {
        GameObject window = CinemaTests.ControlWindow();
        Component control = window.GetComponent(ControlType);
        // settingWindow is set by reflection because the control type is not known at compile
        // time.
        ControlType.GetField("settingWindow").SetValue(control, SettingWindow());
        window.AddComponent<Canvas>();
        window.SetActive(true);
        return control;
    }

    static void Press(Component control, string handler)
    {
        // The handler must be public and take no arguments; a wrong name makes GetMethod return
        // null and Invoke throw.
        ControlType.GetMethod(handler).Invoke(control, null);
    }

    static bool Playing(string url)
    {
        // All four conditions must hold at once, so a wait on this ends only when the given URL is
        // actually playing in the theater.
        return SceneManager.GetActiveScene().name == "new_theater" && CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.m_strFileName == url
            && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING;
    }

    /// Plays an episode of the series "Harbour Days" from its detail panel, with the control window in the cinema.
    static Component PlayEpisode(string number)
    {
        // Registers the home theater space and a hook that captures the control window. It then
        // fetches series t001, opens its detail panel and clicks the episode button whose text is
        // the number. The returned window stays null if the theater never loads.
        PlayerLoop.Prefabs["Normal/Cinema/HomeTheater"] = () => CinemaSpaceTests.Space("HomeTheater", SpaceMode.SM_HOME);
        Component control = null;
        PlayerLoop.Scenes["new_theater"] += scene => control = ControlWindow();
        WData series = null;
        ShopWindowModel.Instance.GetTVPlayDetail("t001", d => series = d);
        Assert.True(PlayerLoop.RunUntil(() => series != null, 5f));
        TVDetailPanel panel = PanelTests.TVDetail().GetComponent<TVDetailPanel>();
        panel.gameObject.AddComponent<Canvas>();
        panel.InitData(series).Open();
        panel.episodes.GetComponentsInChildren<Button>().First(b => b.GetComponentInChildren<Text>().text == number).onClick.Invoke();
        Assert.True(PlayerLoop.RunUntil(() => Playing("http://tv.media-cdn.example/vod/harbour_days_" + number + ".mp4"), 8f));
        return control;
    }

    [Fact]
    public void NextAndPreviousPlayTheSeriesNeighbouringEpisodesAndTagThePaidOne()
    {
        TestStart.Splash();
        PluginDataManager.GetInstance().userInfo = new UserInfo { mwid = 17, nickname = "Viewer", access_token = "token-17" };

        Component control = PlayEpisode("2");

        Transform window = control.transform;
        Button prev = window.Find("PrevBtn").GetComponent<Button>(), next = window.Find("NextBtn").GetComponent<Button>();
        Text nextTip = window.Find("NextBtn/Tip_Img/Tip_Text").GetComponent<Text>();
        // With a user logged in, the next tip shows episode 3 with the paid tag, and a goodsPayed
        // check for t001_3 has been sent.
        Assert.True(PlayerLoop.RunUntil(() => nextTip.text == "<color=#d7bf48>[付费]</color>Harbour Days...", 5f));
        Assert.Contains(TestStart.Server.Received, q => q.Path == "/newVR-report-service/order/goodsPayed" && q.Param("goodsNo") == "t001_3");
        Assert.Equal("Harbour Days 1", window.Find("PrevBtn/Tip_Img/Tip_Text").GetComponent<Text>().text);
        Assert.True(prev.interactable);
        Assert.True(next.interactable);

        Press(control, "OnNextMovieCB");

        Assert.True(PlayerLoop.RunUntil(() => Playing("http://tv.media-cdn.example/vod/harbour_days_3.mp4"), 8f));
        Assert.Equal("t001_3", MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id);
        // At episode 3 the test expects Next to be disabled and Previous to stay enabled.
        Assert.False(next.interactable);
        Assert.True(prev.interactable);
        // A Previous press right after the switch is ignored: five frames later episode 3 is still
        // current.
        Press(control, "OnPreMovieCB");
        PlayerLoop.RunFrames(5);
        Assert.Equal("t001_3", MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id);
        // The loop is advanced further before the next press, and that press then goes back to
        // episode 2.
        PlayerLoop.RunFrames(4, 1f);

        Press(control, "OnPreMovieCB");

        Assert.True(PlayerLoop.RunUntil(() => Playing("http://tv.media-cdn.example/vod/harbour_days_2.mp4"), 8f));
        Assert.Equal("t001_2", MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id);
        Assert.True(next.interactable);
        // On failure the message shows up to three of the logged exceptions.
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
    }

    [Fact]
    public void APaidLiveProgrammeCountsDownItsFreeSecondsThenStopsAndBuyNowOffersTheTicket()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = PaymentTests.PromptView;
        CinemaAllTipWindow tip = null;
        PlayerLoop.Scenes["new_theater"] += scene => { CinemaWindowTests.ErrorWindow(); ControlWindow(); tip = PaymentTests.TipWindow(); };
        PluginDataManager.GetInstance().userInfo = new UserInfo { mwid = 18, nickname = "Viewer", access_token = "token-18" };
        // Price 800 shows as 8 in the tip texts; the try time of 2 is the free period that the tip
        // counts down.
        var live = new VideoDetail { Id = "live-9", Title = "Live 9", VideoFrom = VideoFrom.Live, LivingStatus = LiveStatus.Living, Chargeable = true, VedioPrice = 800, VedioTryTime = 2 };
        live.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D", BitRate = "2K", Url = "http://live.example/live-9-2k.m3u8" });
        EasyMovieTexture.Length = 120000;

        MovieMgr.Instance.PlayVideo(live);

        Assert.True(PlayerLoop.RunUntil(() => tip != null && tip.TexttipWindow.activeSelf, 8f));
        Assert.True(MovieMgr.Instance.GetIsTrySee());
        // The start of a paid live stream sends both a goodsPayed check of type live and a
        // freeViewCheck for its code.
        Assert.Contains(TestStart.Server.Received, q => q.Path == "/newVR-report-service/order/goodsPayed" && q.Param("goodsNo") == "live-9" && q.Param("goodsType") == "live");
        Assert.Contains(TestStart.Server.Received, q => q.Path == "/newVR-service/appservice/liveProgram/freeViewCheck" && q.Param("code") == "live-9");
        Assert.Equal("购买观看券 ￥<color=#d7bf48>8</color>元", tip.TextBtnTip.text);
        Assert.True(PlayerLoop.RunUntil(() => tip.TextWindowTip.text.StartsWith("试看还剩：<color=#d7bf48>"), 3f));
        Assert.Equal(MEDIAPLAYER_STATE.PLAYING, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());

        // When the free time runs out the tip shows the end text, the same message goes out as a
        // toast with a font tag in place of color, and the player pauses.
        Assert.True(PlayerLoop.RunUntil(() => tip.TextWindowTip.text.StartsWith("试看已结束"), 6f));
        Assert.Equal("试看已结束，请返回竖屏购买观看券观看完整版<color=#ff0000>(￥8)</color>", tip.TextWindowTip.text);
        Assert.Contains("onToast^试看已结束，请返回竖屏购买观看券观看完整版<font color=#ff0000>(￥8)</font>", SplitPlayerTool.Events);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PAUSED, 2f));

        // Buy now hides the tip and opens the payment prompt in Pay_SeeOverBuyType for the current
        // video.
        tip.ClickImmediatelyBuy();
        PlayerLoop.RunFrames(1);

        PayMeidaWarningView prompt = Object.FindObjectOfType<PayMeidaWarningView>();
        Assert.True(prompt.PayMentTipWindow.activeSelf);
        Assert.Equal(showType.Pay_SeeOverBuyType, Singleton<PayMediaWarningManager>.Instance.mCurrentType);
        Assert.Same(MovieMgr.Instance.CurrentUserData.CurrentVideoDetail, Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail);
        Assert.False(tip.TexttipWindow.activeSelf);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
    }

    [Fact]
    public void ALoggedOutViewerSeesThePaidTagWithoutAPaymentCheck()
    {
        TestStart.Splash();
        // The count taken before playing lets the test show that no new goodsPayed check is sent
        // without a user.
        int checks = TestStart.Server.Received.Count(q => q.Path == "/newVR-report-service/order/goodsPayed");

        Component control = PlayEpisode("2");

        Text nextTip = control.transform.Find("NextBtn/Tip_Img/Tip_Text").GetComponent<Text>();
        Assert.True(PlayerLoop.RunUntil(() => nextTip.text == "<color=#d7bf48>[付费]</color>Harbour Days...", 5f));
        Assert.Equal("Harbour Days 1", control.transform.Find("PrevBtn/Tip_Img/Tip_Text").GetComponent<Text>().text);
        // Ten frames give any late check time to appear before the count is compared.
        PlayerLoop.RunFrames(10);
        Assert.Equal(checks, TestStart.Server.Received.Count(q => q.Path == "/newVR-report-service/order/goodsPayed"));
    }

    /// The UI turned to the head's pitch and yaw (it keeps its own roll).
    static bool Facing(Transform t, float pitch, float yaw)
    {
        // Wraps the difference into [-180, 180): for 350 against -10, (360 % 360 + 540) % 360 -
        // 180 = 0, so the two count as equal.
        bool Near(float a, float b) { return System.Math.Abs(((a - b) % 360 + 540) % 360 - 180) < 1f; }
        return Near(t.eulerAngles.x, pitch) && Near(t.eulerAngles.y, yaw);
    }

    [Fact]
    public void TheCinemaUIFollowsTheHeadWhileTheFilmPlaysOnAndStaysWhenPaused()
    {
        TestStart.Splash();
        Component control = null;
        Transform ui = null;
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            control = ControlWindow();
            ui = new GameObject("CinemaUI").transform;
            ui.gameObject.AddComponent<CinemaSpaceTrackUIEx>();
        };
        var film = new VideoDetail { Id = "film-42", Title = "Film 42", VideoFrom = VideoFrom.Lewo, Url = "http://media.example/film-42.mp4" };
        film.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D" });
        MovieMgr.Instance.PlayVideo(film);
        Assert.True(PlayerLoop.RunUntil(() => Playing("http://media.example/film-42.mp4"), 8f));
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(10, 40, 0));
        PlayerLoop.RunFrames(30);
        // While the film first plays, turning the head leaves the UI unrotated; it only starts
        // following after a pause and play.
        Assert.Equal(Quaternion.identity, ui.rotation);

        Press(control, "OnPauseCB");
        Press(control, "OnPlayCB");

        PlayerLoop.RunFrames(60);
        Assert.True(Facing(ui, 10, 40));
        Assert.Equal(MEDIAPLAYER_STATE.PLAYING, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(0, -30, 0));
        PlayerLoop.RunFrames(60);
        Assert.True(Facing(ui, 0, -30));

        // Once paused, the UI keeps its last rotation even when the head turns to 60 degrees.
        Press(control, "OnPauseCB");
        Quaternion kept = ui.rotation;
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(0, 60, 0));
        PlayerLoop.RunFrames(30);

        Assert.Equal(kept, ui.rotation);
        Assert.Equal(MEDIAPLAYER_STATE.PAUSED, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());
    }

    /// The cinema's menu bar as the prefab holds it: the main window, the film's title and the sound, quality and glossy buttons.
    static CinemaWindowEx MenuBar(CinemaSetting setting)
    {
        // The root starts inactive; the buttons are made in the order Sound, Quality, Glossy.
        var go = new GameObject("CinemaWindow");
        go.SetActive(false);
        CinemaWindowEx menu = go.AddComponent<CinemaWindowEx>();
        menu.settingWindow = setting;
        menu.mainWindow = TestStart.Child(go.transform, "Main").gameObject;
        menu.movieTitle = TestStart.Child(menu.mainWindow.transform, "Title").gameObject.AddComponent<Text>();
        menu.btns = new[] { "Sound", "Quality", "Glossy" }.Select(n => TestStart.Child(menu.mainWindow.transform, n).gameObject.AddComponent<Button>()).ToArray();
        return menu;
    }

    [Fact]
    public void TheMenuBarShowsTheFilmsTitleAndOpensOneSettingsPanelAtATime()
    {
        TestStart.Splash();
        CinemaWindowEx menu = null;
        // This test uses the menu bar in place of the control window and gives it its own settings
        // window.
        PlayerLoop.Scenes["new_theater"] += scene => { menu = MenuBar(SettingWindow()); menu.gameObject.SetActive(true); };
        const string media = "{\"movieFormat\":\"2D\",\"movieMode\":\"NORMAL\",\"movieQuality\":\"ST\",\"movieSource\":\"ONLINE\",\"progress\":0," +
            "\"sid\":\"film-43\",\"title\":\"Film 43\",\"videoType\":\"movie\",\"path\":[{\"bittype\":\"ST\",\"url\":\"http://media.example/film-43-st.mp4\",\"renderType\":\"PLANE_2D\"}," +
            "{\"bittype\":\"SD\",\"url\":\"http://media.example/film-43-sd.mp4\",\"renderType\":\"PLANE_2D\"}]}";
        // The player is started by a plugin message whose media JSON lists an ST and an SD stream;
        // the ST URL is the one expected to play.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://media.example/film-43-st.mp4^" + media);
        Assert.True(PlayerLoop.RunUntil(() => Playing("http://media.example/film-43-st.mp4"), 8f));
        CinemaSetting setting = menu.settingWindow;

        // The title is taken from the media JSON's title field.
        Assert.True(PlayerLoop.RunUntil(() => menu.movieTitle.text == "Film 43", 3f));
        Assert.True(menu.mainWindow.activeSelf);

        // Quality opens the settings window with the quality panel and the title panel.
        menu.OnMovieQuality();

        Assert.True(setting.gameObject.activeSelf);
        Assert.True(setting.movieQuality.activeSelf);
        Assert.True(setting.MovieTitleWindow.activeSelf);
        PlayerLoop.RunFrames(15);
        // Each panel replaces the one before it: Sound hides Quality.
        menu.OnSoundSetting();
        Assert.True(setting.movieSound.activeSelf);
        Assert.False(setting.movieQuality.activeSelf);
        PlayerLoop.RunFrames(15);
        // Glossy also shows Brightness and hides the title, and pressing it a second time closes
        // it and brings the title back.
        menu.OnGlossySetting();
        Assert.True(setting.glossySetting.activeSelf);
        Assert.True(setting.movieBrightness.activeSelf);
        Assert.False(setting.movieSound.activeSelf);
        Assert.False(setting.MovieTitleWindow.activeSelf);
        PlayerLoop.RunFrames(15);
        menu.OnGlossySetting();
        Assert.False(setting.glossySetting.activeSelf);
        Assert.True(setting.MovieTitleWindow.activeSelf);
        PlayerLoop.RunFrames(15);
        menu.OnMovieQuality();
        Assert.True(setting.movieQuality.activeSelf);
        PlayerLoop.RunFrames(15);
        // Pressing Quality a second time closes its panel.
        menu.OnMovieQuality();
        Assert.False(setting.movieQuality.activeSelf);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
    }
}
