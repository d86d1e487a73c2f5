using System.Linq;
using Mivetix.Seldador;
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
        MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode = SourceMode.SM_LIVE;
        bool joined = false;
        UserModel.Instance.GetUserInfo(user => RoomModel.Instance.EnterRoomVideo("42", "film", () => joined = true));
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Any(l => l.Key == "video-42"), 5f));
        Assert.True(joined);
        Assert.Equal(UserModel.Instance.MineData.Uid, TestStart.Server.Show.Logins.Last(l => l.Key == "video-42").Value);

        GameObject go = new GameObject("DanMuWindow");
        go.SetActive(false);
        DanMuWindow window = go.AddComponent<DanMuWindow>();
        for (int i = 0; i < 3; i++) window.DanMuPaths[i] = Lane("Path" + i);
        window.m_TopDanmu = Lane("Top");
        go.SetActive(true);
        TestStart.Server.Show.Push("video-42", "danmaku", new { status = 0, danmakudata = new { message = "hello", uid = "other", type = 0, color = "#ff0000" } });
        TestStart.Server.Show.Push("video-42", "danmaku", new { status = 0, danmakudata = new { message = "pinned", uid = "admin", type = 2 } });

        Assert.True(PlayerLoop.RunUntil(() => go.GetComponentsInChildren<DanMuText>().Count(t => t.name == "topdanmu" && t.m_Text.text == "pinned") == 1
            && go.GetComponentsInChildren<DanMuText>().Any(t => t.name != "topdanmu" && t.m_Text.text == "hello"), 5f));

        // Closed while the socket manager lives, so its OnDisable does not raise a new one while the engine is torn down.
        go.SetActive(false);
        RoomModel.Instance.ExitRoom();
        Assert.True(PlayerLoop.RunUntil(() => !TestStart.Server.Show.Logins.Any(l => l.Key == "video-42"), 5f));
    }

    static GameObject Lane(string name)
    {
        GameObject lane = new GameObject(name);
        lane.SetActive(false);
        DanMuText text = lane.AddComponent<DanMuText>();
        text.m_Text = TestStart.Child(lane.transform, "Text").gameObject.AddComponent<Text>();
        return lane;
    }

    [Fact]
    public void TheBottomBarsDanmakuButtonJoinsTheLiveRoomAndAVoiceCommentIsSentAndShown()
    {
        TestStart.Splash();
        CinemaWindowTests.Cinema();
        LocalMediaTests.ConfirmWindow();
        CinemaBottomBarEx bar = null;
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            bar = CinemaWindowTests.BottomBar(CinemaWindowTests.ErrorWindow());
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
        EasyMovieTexture.Length = 120000;
        try
        {
            MovieMgr.Instance.PlayVideo(live);
            Assert.True(PlayerLoop.RunUntil(() => bar != null && CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));

            bar.ClickDanmuGame();

            Assert.True(bar.DanmuWindow.activeSelf && bar.DanmuGame.activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Any(l => l.Key == "video-live-7"), 5f));
            TestStart.Server.Show.Push("video-live-7", "danmaku", new { status = 0, danmakudata = new { message = "hi all", uid = "other", type = 0, color = "#ffffff" } });
            Assert.True(PlayerLoop.RunUntil(() => Shown(bar.DanmuWindow, "hi all"), 5f));

            XunfeiTool.Speech = "not sent";
            bar.StartVoiceRecording();
            Assert.Equal("请先返回竖屏进行登录，再进行该操作", Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate().m_tipString);
            Assert.False(bar.voiceTip.canvas.activeSelf);
            PlayerLoop.RunFrames(20);
            Assert.False(Shown(bar.DanmuWindow, "not sent"));
            Object.FindObjectOfType<PayMeidaWarningView>().Hide();

            Stubs.Server.AccountService.Session s = TestStart.Server.Accounts.SignIn("Tester", "abc12345");
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PluginSynData^UserInfo^{\"mwid\":" + s.user.heliosid + ",\"nickname\":\"Tester\",\"access_token\":\"" + s.accesstoken + "\"}");
            Assert.True(PlayerLoop.RunUntil(() => RallaLia.Data.PluginDataManager.GetInstance().isLogin(), 3f));
            XunfeiTool.Speech = "said by voice";

            bar.StartVoiceRecording();

            Assert.True(bar.voiceTip.canvas.activeSelf);
            Assert.True(PlayerLoop.RunUntil(() => Shown(bar.DanmuWindow, "said by voice"), 5f));
            Assert.True(PlayerLoop.RunUntil(() => !bar.voiceTip.canvas.activeSelf, 8f));

            bar.ClickDanmuGame();
            Assert.False(bar.DanmuWindow.activeSelf);
        }
        finally
        {
            XunfeiTool.Speech = "";
            RallaLia.Data.PluginDataManager.GetInstance().userInfo = null;
            RoomModel.Instance.ExitRoom();
            SceneManager.LoadScene("Empty");
            PlayerLoop.RunFrames(2);
        }
    }

    static bool Shown(GameObject window, string text)
    {
        return window.GetComponentsInChildren<DanMuText>().Any(t => t.m_Text.text == text);
    }
}
