/*
 * Tests for scrolling comments in live rooms, run against the stub server's Show service, which
 * records room logins keyed by room and can push events or bans into a room. Window and Lane build
 * a DanMuWindow with three lanes and a top lane. JoinWithWindow signs in or stays a guest, enters
 * the room and waits for a new login. Leave destroys the window before exiting the room. Viewer
 * plays another client over a raw WebSocket. Voice input is simulated with "ListenMessage^text"
 * plugin messages and XunfeiTool, and tips are read from PayMediaWarningManager.
 */
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using Mivetix.Seldador;
using RallaLia;
using RallaLia.Data;
using RallaLia.Danmaku;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using Xunit;

public class DanmakuTests : EngineTest
{
    [Fact]
    public void JoinedRoomShowsPushedCommentsInTheLanes()
    {
        TestStart.Splash();
        // Live source mode is set before the room is entered.
        MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode = SourceMode.SM_LIVE;
        bool joined = false;
        // The room is only entered inside the user-info callback, so the login carries the user's
        // uid. Show id "42" joins the room the server keys as "video-42".
        UserModel.Instance.GetUserInfo(user => RoomModel.Instance.EnterRoomVideo("42", "film", () => joined = true));
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Any(l => l.Key == "video-42"), 5f));
        Assert.True(joined);
        Assert.Equal(UserModel.Instance.MineData.Uid, TestStart.Server.Show.Logins.Last(l => l.Key == "video-42").Value);

        GameObject go = Window().gameObject;
        // A type 0 comment goes into a normal lane. The type 2 comment must appear exactly once,
        // in a lane named "topdanmu".
        TestStart.Server.Show.Push("video-42", "danmaku", new { status = 0, danmakudata = new { message = "hello", uid = "other", type = 0, color = "#ff0000" } });
        TestStart.Server.Show.Push("video-42", "danmaku", new { status = 0, danmakudata = new { message = "pinned", uid = "admin", type = 2 } });

        Assert.True(PlayerLoop.RunUntil(() => go.GetComponentsInChildren<DanMuText>().Count(t => t.name == "topdanmu" && t.m_Text.text == "pinned") == 1
            && go.GetComponentsInChildren<DanMuText>().Any(t => t.name != "topdanmu" && t.m_Text.text == "hello"), 5f));

        // Closed while the socket manager lives, so its OnDisable does not raise a new one while the engine is torn down.
        go.SetActive(false);
        // Leaving the room removes its login from the stub server's record.
        RoomModel.Instance.ExitRoom();
        Assert.True(PlayerLoop.RunUntil(() => !TestStart.Server.Show.Logins.Any(l => l.Key == "video-42"), 5f));
    }

    [Fact]
    public void OtherViewersCommentsShowInTheOrderTheyCame()
    {
        TestStart.Splash();
        DanMuWindow window = Window();
        // Both comments are queued in the same frame.
        window.HandleTextMessage("first", false, BarrageType.Normal, "#ffffff");
        window.HandleTextMessage("second", false, BarrageType.Normal, "#ffffff");

        // One comment leaves the queue each second, the earlier one first.
        Assert.True(PlayerLoop.RunUntil(() => Shown(window, "first") != null || Shown(window, "second") != null, 5f));
        // Whichever comment appears first, the second must not be shown yet, which proves "first"
        // left the queue before it.
        Assert.Null(Shown(window, "second"));
        Assert.True(PlayerLoop.RunUntil(() => Shown(window, "second") != null, 5f));
        Object.Destroy(window.gameObject);
    }

    /// The comment window with its three lanes and the top lane, open.
    static DanMuWindow Window()
    {
        GameObject go = new GameObject("DanMuWindow");
        go.SetActive(false);
        DanMuWindow window = go.AddComponent<DanMuWindow>();
        // Lanes are created as separate inactive objects and handed to the window through
        // DanMuPaths.
        for (int i = 0; i < 3; i++) window.DanMuPaths[i] = Lane("Path" + i);
        window.m_TopDanmu = Lane("Top");
        go.SetActive(true);
        return window;
    }

    static GameObject Lane(string name)
    {
        GameObject lane = new GameObject(name);
        lane.SetActive(false);
        DanMuText text = lane.AddComponent<DanMuText>();
        GameObject label = new GameObject("Text", typeof(RectTransform));
        // false keeps the label's local layout instead of preserving its world position under the
        // lane.
        label.transform.SetParent(lane.transform, false);
        text.m_Text = label.AddComponent<Text>();
        return lane;
    }

    /// The prompt window for tips (Normal/View_new/PayMediaWarningView), as in the cinema scene.
    static void TipWindow()
    {
        PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = () =>
        {
            var go = new GameObject("PayMediaWarningView", typeof(RectTransform));
            go.SetActive(false);
            PayMeidaWarningView v = go.AddComponent<PayMeidaWarningView>();
            v.rootGo = TestStart.Child(go.transform, "Root").gameObject;
            v.rootGo.AddComponent<CanvasGroup>();
            v.mMaskAnimation = TestStart.Child(go.transform, "Mask").gameObject.AddComponent<MeshRenderer>();
            v.mMaskAnimation.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
            // Each name must match a public field of PayMeidaWarningView exactly: GetField returns
            // null for any other name, and the SetValue call would then throw
            // NullReferenceException.
            foreach (string name in new[] { "PayMentTipWindow", "PayMentSuccessWindow", "TakeOffPhoneTip", "ThreeBuyTip", "CommonTipWindow", "ConfirmAndCancleWindow", "ThreeTipDisappearWindow" })
            {
                Transform window = TestStart.Child(go.transform, name);
                TestStart.Child(window, "Panel").gameObject.AddComponent<Image>();
                typeof(PayMeidaWarningView).GetField(name).SetValue(v, window.gameObject);
            }
            return go;
        };
    }

    /// Joins the live room of the given show, signed in with the token (or as a guest), with the comment window open.
    static DanMuWindow JoinWithWindow(string sid, string token)
    {
        TestStart.Splash();
        TipWindow();
        // A null token leaves userInfo null, so the room is joined as a guest.
        PluginDataManager.GetInstance().userInfo = token == null ? null : new UserInfo { access_token = token, nickname = "viewer" };
        MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode = SourceMode.SM_LIVE;
        MovieMgr.Instance.CurrentUserData.CurrentVideoDetail = new VideoDetail { Id = sid, Title = "live" };
        // Logins already recorded for the room are counted first. In the spoken-comment test a
        // Viewer has already logged in to "video-43", so the count starts at 1 and the wait below
        // needs a second login.
        int viewers = TestStart.Server.Show.Logins.Count(l => l.Key == "video-" + sid);
        UserModel.Instance.GetUserInfo(user => RoomModel.Instance.EnterRoomVideo(sid, "live", null));
        // If the join times out, the assert message lists the exceptions the engine recorded.
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Count(l => l.Key == "video-" + sid) > viewers, 5f), string.Join("\n", TestStart.Exceptions));
        GameObject go = new GameObject("DanMuWindow");
        go.SetActive(false);
        DanMuWindow window = go.AddComponent<DanMuWindow>();
        for (int i = 0; i < 3; i++)
        {
            window.DanMuPaths[i] = Lane("Path" + i);
            DanMuText lane = window.DanMuPaths[i].GetComponent<DanMuText>();
            // Each lane gets a "Back" rect; the spoken-comment test expects it to be active for
            // the user's own comment.
            lane.ImageRect = (RectTransform)new GameObject("Back", typeof(RectTransform)).transform;
            lane.ImageRect.SetParent(lane.transform, false);
        }
        window.m_TopDanmu = Lane("Top");
        go.SetActive(true);
        // One frame lets the window start before the test drives it.
        PlayerLoop.RunFrames(1);
        return window;
    }

    /// Closes the window while the socket manager still lives (its OnDisable reaches it), then leaves the room.
    static void Leave(DanMuWindow window, string sid)
    {
        // Object.Destroy takes effect at the end of the frame, so one frame runs before ExitRoom
        // and the window is gone first.
        Object.Destroy(window.gameObject);
        PlayerLoop.RunFrames(1);
        RoomModel.Instance.ExitRoom();
        Assert.True(PlayerLoop.RunUntil(() => !TestStart.Server.Show.Logins.Any(l => l.Key == "video-" + sid), 5f));
        PluginDataManager.GetInstance().userInfo = null;
    }

    /// Another viewer's client: a Socket.IO socket logged in to the room with the uid.
    static ClientWebSocket Viewer(string roomId, string uid)
    {
        var ws = new ClientWebSocket();
        // No proxy, so the socket connects straight to the local stub server.
        ws.Options.Proxy = null;
        // The query selects Engine.IO protocol 4 over the websocket transport.
        ws.ConnectAsync(new System.Uri("ws://127.0.0.1:" + TestStart.Server.Port + "/socket.io/?EIO=4&transport=websocket"), CancellationToken.None).Wait();
        // "40" is the Socket.IO connect packet for the default namespace; "42" prefixes an event
        // packet, here a "login" event carrying the uid and room id.
        foreach (string packet in new[] { "40", "42[\"login\",{\"uid\":\"" + uid + "\",\"roomid\":\"" + roomId + "\"}]" })
            ws.SendAsync(new System.ArraySegment<byte>(Encoding.UTF8.GetBytes(packet)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
        // Returns once the server has recorded a login with this uid.
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Any(l => l.Value == uid), 5f));
        return ws;
    }

    static string Tip()
    {
        return Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate().m_tipString;
    }

    static DanMuText Shown(DanMuWindow window, string text)
    {
        // Top-lane comments are skipped; returns null when no normal lane shows the text.
        return window.GetComponentsInChildren<DanMuText>().FirstOrDefault(t => t.name != "topdanmu" && t.m_Text.text == text);
    }

    [Fact]
    public void SpokenCommentIsSentToTheRoomAndShowsAsTheUsersOwn()
    {
        // The guest logs in before the user joins, so the room already has another viewer.
        ClientWebSocket guest = Viewer("video-43", "guest-first");
        DanMuWindow window = JoinWithWindow("43", "tok-43");
        try
        {
            // Starting to listen sets XunfeiTool.Listening, and stopping clears it.
            Singleton<DanmakuController>.Instance.StarLinsten();
            Assert.True(UnityEngine.Android.XunfeiTool.Listening);
            // The plugin message delivers recognised speech; it must appear in a lane as the
            // user's comment.
            UnityEngine.Android.UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "ListenMessage^这个进球太漂亮了");
            Assert.True(PlayerLoop.RunUntil(() => Shown(window, "这个进球太漂亮了") != null, 5f));
            // Five frames of 0.1 seconds pass before the lane's Back image is checked to be
            // active.
            PlayerLoop.RunFrames(5, 0.1f);
            Assert.True(Shown(window, "这个进球太漂亮了").ImageRect.gameObject.activeSelf);
            Singleton<DanmakuController>.Instance.StopLinsten();
            Assert.False(UnityEngine.Android.XunfeiTool.Listening);

            // The XunFeiRespond component on the controller toggles the same listening flag
            // directly.
            XunFeiRespond recogniser = Singleton<DanmakuController>.Instance.GetComponent<XunFeiRespond>();
            recogniser.StartListening();
            Assert.True(UnityEngine.Android.XunfeiTool.Listening);
            recogniser.StopListening();
            Assert.False(UnityEngine.Android.XunfeiTool.Listening);
        }
        finally
        {
            // The guest socket is aborted before leaving, even if an assert failed.
            guest.Abort();
            Leave(window, "43");
        }
    }

    [Fact]
    public void BannedUserIsToldAndTheirCommentIsRefusedWhileNoticesReachTheTopLane()
    {
        DanMuWindow window = JoinWithWindow("44", "tok-44");
        try
        {
            TestStart.Server.Show.Push("video-44", "notice", new { message = "欢迎来到直播间", uid = "admin", duration = "600", response_dateline = "30" });
            Assert.True(PlayerLoop.RunUntil(() => window.GetComponentsInChildren<DanMuText>().Any(t => t.name == "topdanmu" && t.m_Text.text == "欢迎来到直播间"), 5f));
            // A disnotice for the room clears the notice from the top lane.
            TestStart.Server.Show.Push("video-44", "disnotice", new { roomid = "video-44" });
            Assert.True(PlayerLoop.RunUntil(() => !window.GetComponentsInChildren<DanMuText>().Any(t => t.name == "topdanmu"), 5f));

            // Banning another user shows a lane comment built from that user's uid followed by the
            // ban text.
            TestStart.Server.Show.Ban("video-44", "other", 600);
            Assert.True(PlayerLoop.RunUntil(() => Shown(window, "other 被管理员禁言") != null, 5f));
            // Banning the user's own uid opens the tip view; the duration of 600 appears in the
            // tip as 10 minutes.
            TestStart.Server.Show.Ban("video-44", UserModel.Instance.MineData.Uid, 600);
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("PayMediaWarningView") != null, 5f));
            Assert.Equal("您已被管理员禁言10分钟", Tip());

            // Speaking while banned changes the tip, and the comment never reaches a lane.
            UnityEngine.Android.UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "ListenMessage^我还能说话吗");
            Assert.True(PlayerLoop.RunUntil(() => Tip() == "您已经被禁言", 5f));
            // A status 1 comment from another user is still shown while this user is banned.
            TestStart.Server.Show.Push("video-44", "danmaku", new { status = 1, danmakudata = new { message = "others talk", uid = "other", type = 0 } });
            Assert.True(PlayerLoop.RunUntil(() => Shown(window, "others talk") != null, 5f));
            Assert.Null(Shown(window, "我还能说话吗"));
        }
        finally
        {
            Leave(window, "44");
        }
    }

    [Fact]
    public void ACommentWithAColourNameDoesNotStopTheLanes()
    {
        DanMuWindow window = JoinWithWindow("46", "tok-46");
        try
        {
            // "white" is a colour name, not a hex value; the "after" comment must still reach a
            // lane, so the named colour does not stall them.
            TestStart.Server.Show.Push("video-46", "danmaku", new { status = 0, danmakudata = new { message = "named", uid = "other", type = 0, color = "white" } });
            TestStart.Server.Show.Push("video-46", "danmaku", new { status = 0, danmakudata = new { message = "after", uid = "other", type = 0, color = "#ffffff" } });
            Assert.True(PlayerLoop.RunUntil(() => Shown(window, "named") != null && Shown(window, "after") != null, 5f));
        }
        finally
        {
            Leave(window, "46");
        }
    }

    [Fact]
    public void GuestsCommentIsRefusedWithTheLogInTip()
    {
        DanMuWindow window = JoinWithWindow("45", null);
        try
        {
            // Without a token the room assigns a uid starting with "guest".
            Assert.StartsWith("guest", UserModel.Instance.MineData.Uid);
            UnityEngine.Android.UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "ListenMessage^hello");
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("PayMediaWarningView") != null, 5f));
            Assert.Equal("没有登陆", Tip());
            TestStart.Server.Show.Push("video-45", "danmaku", new { status = 1, danmakudata = new { message = "others talk", uid = "other", type = 0 } });
            Assert.True(PlayerLoop.RunUntil(() => Shown(window, "others talk") != null, 5f));
            Assert.Null(Shown(window, "hello"));
        }
        finally
        {
            Leave(window, "45");
        }
    }

    [Fact]
    public void TheBottomBarsDanmakuButtonJoinsTheLiveRoomAndAVoiceCommentIsSentAndShown()
    {
        TestStart.Splash();
        // Cinema resets the scene hooks, so the hook added next runs after the player factory.
        CinemaWindowTests.Cinema();
        LocalMediaTests.ConfirmWindow();
        CinemaBottomBarEx bar = null;
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            bar = CinemaWindowTests.BottomBar(CinemaWindowTests.ErrorWindow());
            // Added while DanmuWindow is inactive, so its Awake waits until the window is shown.
            bar.DanmuWindow.AddComponent<DanMuWindow>();
            DanMuWindow window = bar.DanmuWindow.GetComponent<DanMuWindow>();
            for (int i = 0; i < 3; i++) window.DanMuPaths[i] = Lane("Path" + i);
            window.m_TopDanmu = Lane("Top");
            var tip = new GameObject("VoiceTip");
            bar.voiceTip = tip.AddComponent<CinemaVoiceTip>();
            bar.voiceTip.canvas = TestStart.Child(tip.transform, "Canvas").gameObject;
            bar.voiceTip.canvas.SetActive(false);
            bar.voiceTip.countdown = TestStart.Child(bar.voiceTip.canvas.transform, "Count").gameObject.AddComponent<Text>();
            bar.voiceTip.countdown_ring = TestStart.Child(bar.voiceTip.canvas.transform, "Ring").gameObject.AddComponent<Image>();
            bar.voiceTip.sprite = TestStart.Child(bar.voiceTip.canvas.transform, "Note").gameObject;
        };
        var live = new VideoDetail { Id = "live-7", Title = "Live 7", VideoFrom = VideoFrom.Live, LivingStatus = LiveStatus.Living };
        live.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D", BitRate = "2K", Url = "http://live.example/live-7-2k.m3u8" });
        // A long stub length keeps the live stream playing for the whole test.
        EasyMovieTexture.Length = 120000;
        try
        {
            MovieMgr.Instance.PlayVideo(live);
            Assert.True(PlayerLoop.RunUntil(() => bar != null && CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));

            // Set before signing in, so the later assert can prove the refused recording showed
            // nothing.
            XunfeiTool.Speech = "not sent";
            // Before login, recording is refused with a login tip and the voice canvas stays
            // hidden.
            bar.StartVoiceRecording();
            Assert.Equal("请先返回竖屏进行登录，再进行该操作", Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate().m_tipString);
            Assert.False(bar.voiceTip.canvas.activeSelf);
            PlayerLoop.RunFrames(20);
            Assert.False(Shown(bar.DanmuWindow, "not sent"));
            // The tip view is hidden so the next tip can open it again.
            Object.FindObjectOfType<PayMeidaWarningView>().Hide();

            Stubs.Server.AccountService.Session s = TestStart.Server.Accounts.SignIn("Tester", "abc12345");
            // Simulates the plugin syncing the signed-in user as JSON built from the stub session,
            // then waits until isLogin reports true.
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PluginSynData^UserInfo^{\"mwid\":" + s.user.heliosid + ",\"nickname\":\"Tester\",\"access_token\":\"" + s.accesstoken + "\"}");
            Assert.True(PlayerLoop.RunUntil(() => RallaLia.Data.PluginDataManager.GetInstance().isLogin(), 3f));
            // Opening the danmaku window joins the live room, which the server keys as
            // "video-live-7".
            bar.ClickDanmuGame();

            Assert.True(bar.DanmuWindow.activeSelf && bar.DanmuGame.activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Any(l => l.Key == "video-live-7"), 5f));
            TestStart.Server.Show.Push("video-live-7", "danmaku", new { status = 0, danmakudata = new { message = "hi all", uid = "other", type = 0, color = "#ffffff" } });
            Assert.True(PlayerLoop.RunUntil(() => Shown(bar.DanmuWindow, "hi all"), 5f));

            // The speech the stub recogniser returns for the next recording.
            XunfeiTool.Speech = "said by voice";

            bar.StartVoiceRecording();

            // The voice canvas shows during recording and hides again within 8 seconds, after the
            // spoken comment has appeared.
            Assert.True(bar.voiceTip.canvas.activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => Shown(bar.DanmuWindow, "said by voice"), 5f));
            Assert.True(PlayerLoop.RunUntil(() => !bar.voiceTip.canvas.activeSelf, 8f));

            // A second click closes the danmaku window.
            bar.ClickDanmuGame();
            Assert.False(bar.DanmuWindow.activeSelf);
        }
        finally
        {
            XunfeiTool.Speech = "";
            RallaLia.Data.PluginDataManager.GetInstance().userInfo = null;
            RoomModel.Instance.ExitRoom();
            // Loading "Empty" and running two frames unloads the cinema scene's objects before the
            // next test.
            SceneManager.LoadScene("Empty");
            PlayerLoop.RunFrames(2);
        }
    }

    static bool Shown(GameObject window, string text)
    {
        // Unlike the other Shown, this overload returns a bool and also counts top-lane comments.
        return window.GetComponentsInChildren<DanMuText>().Any(t => t.m_Text.text == text);
    }
}
