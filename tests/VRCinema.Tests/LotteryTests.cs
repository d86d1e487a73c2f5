/*
 * Builds the theatre scene, the IMAX space and the treasure-box prefabs in the constructor. The
 * first test plays a live programme through the box: a countdown, an open that leads to another
 * countdown, an open that brings up the result dialog, and a close. The second shows that an
 * expired token brings up the sign-in dialog and no lottery is started. Requests are checked
 * against what the test server recorded, and Dispose closes the theatre and clears the user.
 */
using System.Linq;
using RallaLia.Data;
using RallaLia.UI;
using Stubs.Server;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using Xunit;

public class LotteryTests : EngineTest
{
    public LotteryTests()
    {
        // The IMAX space is returned inactive. A CinemaScreen on the Sreen child draws through a
        // mesh renderer, and both the screen and the space are set to SM_IMAX.
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () =>
        {
            var space = new GameObject("SM_IMAX");
            space.SetActive(false);
            TestStart.Child(space.transform, "SpaceLow").gameObject.AddComponent<MeshRenderer>();
            GameObject screen = TestStart.Child(space.transform, "Sreen").gameObject;
            screen.AddComponent<MeshFilter>();
            CinemaScreen flat = screen.AddComponent<CinemaScreen>();
            flat.cinemaScreen = Renderer<MeshRenderer>(screen);
            flat.space = SpaceMode.SM_IMAX;
            space.AddComponent<BaseSpace>().spaceMode = SpaceMode.SM_IMAX;
            return space;
        };
        // The theatre scene is an AppThreaterScene with Views and Dialogs roots, and
        // CinemaTest.Player is called as the scene is built.
        PlayerLoop.Scenes["new_theater"] = scene =>
        {
            var root = new GameObject("new_theater");
            AppThreaterScene theatre = root.AddComponent<AppThreaterScene>();
            theatre.rootView = TestStart.Child(root.transform, "Views");
            theatre.rootDialog = TestStart.Child(root.transform, "Dialogs");
            CinemaTest.Player();
        };
        // The box stays inactive while it is built and is activated only at the end, so its
        // components' Awake and OnEnable run with every field already wired.
        PlayerLoop.Prefabs["Normal/TreasureBox/TreasureBox"] = () =>
        {
            var go = new GameObject("TreasureBox");
            go.SetActive(false);
            TreatureBoxController1 c = go.AddComponent<TreatureBoxController1>();
            c.giftBox = TestStart.Child(go.transform, "giftBox").gameObject;
            GameObject box = TestStart.Child(c.giftBox.transform, "box").gameObject;
            c.openboxAnimation = box.AddComponent<Animator>();
            box.AddComponent<BoxAnimationState>();
            c.boxrenderer = Renderer<MeshRenderer>(box);
            c.StartBelt = TestStart.Child(c.giftBox.transform, "StartBelt").gameObject;
            Renderer<MeshRenderer>(c.StartBelt);
            c.FinishBelt = TestStart.Child(c.giftBox.transform, "FinishBelt").gameObject;
            Renderer<MeshRenderer>(c.FinishBelt);
            c.BoxInfo = TestStart.Child(c.giftBox.transform, "BoxInfo").gameObject;
            GameObject text = TestStart.Child(c.BoxInfo.transform, "Text").gameObject;
            text.AddComponent<TextMesh>();
            Renderer<MeshRenderer>(text);
            c._CountDownRing = TestStart.Child(c.giftBox.transform, "Ring").gameObject;
            c._CountDownRing.AddComponent<Animator>();
            c._CountDownRing.SetActive(false);
            TestStart.Child(c.giftBox.transform, "Close").gameObject.AddComponent<CloseBox>();
            go.SetActive(true);
            return go;
        };
        PlayerLoop.Prefabs["Normal/TreasureBox/card_new"] = () =>
        {
            var go = new GameObject("card_new");
            go.AddComponent<Animator>();
            go.AddComponent<PrizeCardAnimationState>();
            TestStart.Child(go.transform, "Result").gameObject.AddComponent<TextMesh>();
            Renderer<MeshRenderer>(TestStart.Child(go.transform, "Cover").gameObject);
            Renderer<MeshRenderer>(TestStart.Child(go.transform, "Picture").gameObject);
            return go;
        };
        PlayerLoop.Prefabs["Normal/TreasureBox/fire_OpenBox"] = () =>
        {
            var go = new GameObject("fire_OpenBox");
            TestStart.Child(go.transform, "Sparks").gameObject.AddComponent<ParticleSystem>();
            return go;
        };
        // Smoke does not loop, so it stops by itself after one run.
        PlayerLoop.Prefabs["Normal/TreasureBox/smoke"] = () => { var go = new GameObject("smoke"); go.AddComponent<ParticleSystem>().loop = false; return go; };
        PlayerLoop.Prefabs["Normal/TreasureBox/Fireworks"] = () => { var go = new GameObject("Fireworks"); go.AddComponent<ParticleSystem>(); return go; };
        // The result dialog needs only its UILotteryResult component and a Bg panel.
        PlayerLoop.Prefabs["Normal/TreasureBox/WarningLotteryResult"] = () =>
        {
            var go = new GameObject("WarningLotteryResult");
            go.AddComponent<UILotteryResult>();
            TestStart.Child(go.transform, "Bg").gameObject.AddComponent<RectTransform>();
            return go;
        };
    }

    public override void Dispose()
    {
        // The launcher closes the theatre, so the player leaves its scene while the rig is still there.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_destroy");
        // A few frames let the close take effect before the activity is ended and the user
        // cleared, so the next test starts signed out.
        PlayerLoop.RunFrames(3);
        TreatureBoxManager.Getinstance().Access_ActivityEnd();
        PluginDataManager.GetInstance().userInfo = null;
        base.Dispose();
    }

    /// <summary>
    /// Each renderer gets a fresh Standard material, so code that reads or changes its material
    /// finds one.
    /// </summary>
    static T Renderer<T>(GameObject go) where T : Renderer
    {
        T r = go.AddComponent<T>();
        r.sharedMaterial = new Material(Shader.Find("Standard"));
        return r;
    }

    /// <summary>
    /// Counts received requests whose path matches exactly, over everything the test server has
    /// recorded; the tests compare counts taken before and after a step.
    /// </summary>
    static int Requests(string path)
    {
        return TestStart.Server.Received.Count(r => r.Path == path);
    }

    /// <summary>
    /// Sends a pointer click to the box root with a raycast hit on the box model that holds the
    /// open animation, as a click on the box would.
    /// </summary>
    static void Click(TreatureBoxController1 box)
    {
        var e = new PointerEventData(EventSystem.current) { pointerCurrentRaycast = new RaycastResult { gameObject = box.openboxAnimation.gameObject } };
        ExecuteEvents.Execute(box.gameObject, e, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>
    /// Null until a prize card exists under the gift box; otherwise the card's first TextMesh,
    /// which is its Result text.
    /// </summary>
    static TextMesh Card(TreatureBoxController1 box)
    {
        PrizeCardAnimationState card = box.giftBox.GetComponentInChildren<PrizeCardAnimationState>();
        return card == null ? null : card.GetComponentInChildren<TextMesh>();
    }

    /// The launcher starts the live programme l001 in the theatre.
    static void StartLive()
    {
        // The media JSON describes a live SD source with sid l001 and a single 2D plane path. The
        // message joins StartScene, startPlayer, the stream address and that JSON with carets.
        const string media = "{\"movieFormat\":\"2D\",\"movieMode\":\"NORMAL\",\"movieQuality\":\"SD\",\"movieSource\":\"LIVE\",\"progress\":0," +
            "\"sid\":\"l001\",\"title\":\"Evening Concert\",\"videoType\":\"live\",\"path\":[{\"bittype\":\"SD\",\"url\":\"http://vod.media-cdn.example/vod/evening_concert.m3u8\",\"renderType\":\"PLANE_2D\"}]}";
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://vod.media-cdn.example/vod/evening_concert.m3u8^" + media);
        // Waits up to 10 seconds for the movie scene to be active and a CinemaPlayer object to
        // exist, then checks that the player took l001 as its current video.
        Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.ActiveScene == ContextDefine.scene_movie && GameObject.Find("CinemaPlayer") != null, 10f));
        Assert.Equal("l001", MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id);
    }

    [Fact]
    public void TheBoxOfALiveProgrammeCountsDownOpensAndLosesThenWins()
    {
        TestStart.Splash();
        // Signs in on the test server to get a real session and builds the plugin's user from it,
        // parsing the numeric id from heliosid.
        AccountService.Session s = TestStart.Server.Accounts.SignIn("Tester", "abc12345");
        PluginDataManager.GetInstance().userInfo = new UserInfo
        {
            mwid = long.Parse(s.user.heliosid), nickname = s.user.username, mobile = s.user.mobile, access_token = s.accesstoken, device_id = SettingTool.DeviceId
        };
        StartLive();

        // Resetting the activity for l001 fetches its live config by that code, and the box
        // appears once its gift box is active.
        TreatureBoxManager.Getinstance().Access_ActivityReset("l001");
        int times;
        TreatureBoxController1 box = null;
        Assert.True(PlayerLoop.RunUntil(() => (box = Object.FindObjectOfType<TreatureBoxController1>()) != null && box.giftBox.activeSelf, 5f));
        Assert.Equal("l001", TestStart.Server.Received.Last(r => r.Path.EndsWith("/live/getLiveConfigByCode")).Param("code"));
        TextMesh info = box.BoxInfo.GetComponentInChildren<TextMesh>();
        // Box info first shows the 00:02 text, fetched through /lottery/time with the programme id
        // as sortid. It then switches to the second text within 4 seconds, and ten extra frames
        // let it settle before the click.
        Assert.True(PlayerLoop.RunUntil(() => info.text == "还剩 00:02", 5f));
        StubRequest time = TestStart.Server.Received.Last(r => r.Path == "/lottery/time");
        Assert.Equal("l001", time.Param("sortid"));
        Assert.Equal("baoxiang", time.Param("action"));
        Assert.True(PlayerLoop.RunUntil(() => info.text == "打开看看吧", 4f));
        PlayerLoop.RunFrames(10, 0.1f);

        // The first open shows a card with the first prize text and signs in through /user/auth
        // with the session token. It also hides box info and shows the finish belt.
        Click(box);
        Assert.True(PlayerLoop.RunUntil(() => Card(box) != null, 5f));
        Assert.Equal("蓝瘦香菇", Card(box).text);
        Assert.Equal(s.accesstoken, TestStart.Server.Received.Last(r => r.Path == "/user/auth").Param("accesstoken"));
        Assert.True(HttpTreasureBoxLogin.GetInstance().LoginDone);
        Assert.False(box.BoxInfo.activeSelf);
        Assert.True(box.FinishBelt.activeSelf);

        // IsBoxOpen and CardAnimationFinsh are called directly, since the Animators here have no
        // controller. After this card the countdown starts again with exactly one more
        // /lottery/time request, and the card goes away.
        times = Requests("/lottery/time");
        box.openboxAnimation.GetComponent<BoxAnimationState>().IsBoxOpen();
        box.giftBox.GetComponentInChildren<PrizeCardAnimationState>().CardAnimationFinsh();
        Assert.True(PlayerLoop.RunUntil(() => info.text == "还剩 00:02", 4f));
        Assert.Equal(times + 1, Requests("/lottery/time"));
        Assert.True(box.BoxInfo.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => info.text == "打开看看吧" && Card(box) == null, 4f));
        PlayerLoop.RunFrames(10, 0.1f);

        // The second open shows a different card and reuses the earlier sign-in, so the token
        // reaches /user/auth only once in all. Opening adds a particle effect, and finishing the
        // card brings up the result dialog instead of a new countdown.
        Click(box);
        Assert.True(PlayerLoop.RunUntil(() => Card(box) != null, 5f));
        Assert.Equal("Concert Ticket", Card(box).text);
        Assert.Equal(1, TestStart.Server.Received.Count(r => r.Path == "/user/auth" && r.Param("accesstoken") == s.accesstoken));
        box.openboxAnimation.GetComponent<BoxAnimationState>().IsBoxOpen();
        Assert.NotNull(box.giftBox.GetComponentInChildren<ParticleSystem>());
        box.giftBox.GetComponentInChildren<PrizeCardAnimationState>().CardAnimationFinsh();
        UILotteryResult result = null;
        Assert.True(PlayerLoop.RunUntil(() => (result = Object.FindObjectOfType<UILotteryResult>()) != null, 4f));
        Assert.Equal(times + 1, Requests("/lottery/time"));

        // Taking the prize closes the dialog, and the resume message then restarts the countdown
        // with a second extra /lottery/time request.
        result.OnGetLotteryBtn();
        PlayerLoop.RunFrames(2);
        Assert.Null(Object.FindObjectOfType<UILotteryResult>());
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "Manager2UnityResume");
        Assert.True(PlayerLoop.RunUntil(() => info.text == "还剩 00:02", 4f));
        Assert.Equal(times + 2, Requests("/lottery/time"));
        Assert.True(PlayerLoop.RunUntil(() => info.text == "打开看看吧", 4f));

        // Clicking CloseBox destroys it within a frame, hides box info and starts a particle
        // effect; after RunFrames(12, 1f) the whole box is destroyed. The null checks use Unity's
        // equality, which treats destroyed objects as null.
        CloseBox close = box.GetComponentInChildren<CloseBox>();
        ExecuteEvents.Execute(close.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        PlayerLoop.RunFrames(1);
        Assert.True(close == null);
        Assert.False(box.BoxInfo.activeSelf);
        Assert.True(box.giftBox.GetComponentsInChildren<ParticleSystem>().Any(p => p.isPlaying));
        PlayerLoop.RunFrames(12, 1f);
        Assert.True(box == null);
        // On failure the message lists each recorded exception.
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
    }

    [Fact]
    public void AnExpiredTokenIsRefusedByTheLotteryHostAndTheViewerIsAskedToSignIn()
    {
        TestStart.Splash();
        // The user carries an expired token. The warning dialog needs the mask and
        // WarningSubmitInfo prefabs, with the Bg text and two button labels.
        PluginDataManager.GetInstance().userInfo = new UserInfo { mwid = 10001, access_token = "expired-token", device_id = SettingTool.DeviceId };
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<Warn.UIFullScreenMask>().gameObject;
        PlayerLoop.Prefabs["Normal/View_new/WarningSubmitInfo"] = () =>
        {
            var go = new GameObject("WarningSubmitInfo", typeof(RectTransform));
            go.AddComponent<Warn.UISubmitWarnning>();
            var bg = new GameObject("Bg", typeof(RectTransform)).transform;
            bg.SetParent(go.transform, false);
            TestStart.Child(bg, "Text").gameObject.AddComponent<UnityEngine.UI.Text>();
            TestStart.Child(TestStart.Child(bg, "SubmitButton"), "Label").gameObject.AddComponent<UnityEngine.UI.Text>();
            TestStart.Child(TestStart.Child(bg, "CancelButton"), "Label").gameObject.AddComponent<UnityEngine.UI.Text>();
            return go;
        };
        StartLive();
        object dialog = null;
        System.Action<object> onDialog = x => dialog = x;
        // The login-dialog notification's payload is captured here, and the observer is removed in
        // finally.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG, onDialog);
        try
        {
            // After the failed sign-in, the dialog payload and the warning text contain the same
            // string, and the expired token is what reached /user/auth. Even after five more
            // frames no new /lottery/start request was made.
            int opens = Requests("/lottery/start");
            TreatureBoxManager.Getinstance().Send_UserLoginInfo();
            Assert.True(PlayerLoop.RunUntil(() => dialog != null, 5f), string.Join("\n", TestStart.Exceptions));
            Assert.Equal("宝箱", dialog);
            Assert.Contains("宝箱", GameObject.Find("WarningSubmitInfo").transform.FindChild("Bg/Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("expired-token", TestStart.Server.Received.Last(r => r.Path == "/user/auth").Param("accesstoken"));
            PlayerLoop.RunFrames(5);
            Assert.Equal(opens, Requests("/lottery/start"));
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG, onDialog);
        }
    }
}
