/*
 * Exercises the payment prompt and the cinema's try-see flow by running the engine frame loop
 * under test. The constructor registers builders that make the prompt and the theatre tip window
 * from plain GameObjects. The theatre scene hook stores the tip in a field that the first test
 * reads after the scene loads. Billing's static Paid and Asked lists hold the launcher's purchase
 * state for the whole flow, so the constructor clears both and Dispose clears Paid. Prompt() finds
 * whichever prompt instance is currently alive.
 */
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class PaymentTests : EngineTest
{
    /// <summary>
    /// Set only by the new_theater scene hook, so it stays null in tests that never load the
    /// theatre.
    /// </summary>
    CinemaAllTipWindow tip;

    /// <summary>
    /// Billing's lists are static, so they are emptied before any test adds to them. The
    /// dictionaries map resource paths and scene names to builders that the player loop calls when
    /// the game loads them; the IMAX entry supplies the cinema space in IMAX mode.
    /// </summary>
    public PaymentTests()
    {
        Billing.Paid.Clear();
        Billing.Asked.Clear();
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () => CinemaTests.Space(SpaceMode.SM_IMAX);
        // Runs when new_theater becomes active: it builds the player and the tip window and keeps
        // the tip for later assertions.
        PlayerLoop.Scenes["new_theater"] = scene =>
        {
            CinemaTest.Player();
            tip = TipWindow();
        };
        PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = PromptView;
    }

    /// The cinema's try-see tip as the prefab holds it: the tip text and the buy button.
    internal static CinemaAllTipWindow TipWindow()
    {
        var window = new GameObject("CinemaAllTipWindow");
        // Kept inactive while the fields are wired, because Unity defers the component's Awake and
        // OnEnable until activation, so both see the references already set.
        window.SetActive(false);
        CinemaAllTipWindow tip = window.AddComponent<CinemaAllTipWindow>();
        tip.TexttipWindow = TestStart.Child(window.transform, "TextTip").gameObject;
        tip.TextWindowTip = Part<Text>(tip.TexttipWindow.transform, "Tip");
        tip.TextBtnTip = Part<Text>(TestStart.Child(tip.TexttipWindow.transform, "BuyButton"), "Text");
        window.SetActive(true);
        return tip;
    }

    /// The pay prompt prefab with its windows.
    internal static GameObject PromptView()
    {
        // Built with a RectTransform and returned still inactive, unlike the tip window.
        var go = new GameObject("PayMediaWarningView", typeof(RectTransform));
        go.SetActive(false);
        PayMeidaWarningView v = go.AddComponent<PayMeidaWarningView>();
        v.rootGo = Part<RectTransform>(go.transform, "Root").gameObject;
        v.rootGo.AddComponent<CanvasGroup>();
        v.mMaskAnimation = Part<MeshRenderer>(go.transform, "Mask");
        v.mMaskAnimation.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
        // Each window is fetched inactive through Window, and then its panel view is added under
        // it.
        v.PayMentTipWindow = Window(go.transform, "PayMentTipWindow");
        PayMentTipView pay = Part<PayMentTipView>(v.PayMentTipWindow.transform, "Panel");
        pay.gameObject.AddComponent<Image>();
        pay.ContentTip = Part<Text>(pay.transform, "Content");
        pay.PriceBuyTip = Part<Text>(pay.transform, "Buy");
        pay.fanhuibtn = TestStart.Child(pay.transform, "Back").gameObject;
        pay.closebtn = TestStart.Child(pay.transform, "Close").gameObject;
        v.PayMentSuccessWindow = Window(go.transform, "PayMentSuccessWindow");
        PayMentSuccessView success = Part<PayMentSuccessView>(v.PayMentSuccessWindow.transform, "Panel");
        success.ContextTip = Part<Text>(success.transform, "Content");
        success.BtnTip = Part<Text>(success.transform, "Button");
        v.TakeOffPhoneTip = Window(go.transform, "TakeOffPhoneTip");
        // The left-hand Part call is evaluated before the right side, so the Panel child already
        // exists when GetChild(0) reads it, and the Content text lands inside the panel.
        Part<PayTakeOffWindow>(v.TakeOffPhoneTip.transform, "Panel").ContentTip = Part<Text>(v.TakeOffPhoneTip.transform.GetChild(0), "Content");
        v.ThreeBuyTip = Window(go.transform, "ThreeBuyTip");
        Part<CommonTipWindow>(v.ThreeBuyTip.transform, "Panel").ContentTip = Part<Text>(v.ThreeBuyTip.transform.GetChild(0), "Content");
        v.CommonTipWindow = Window(go.transform, "CommonTipWindow");
        Part<CommonTipWindow>(v.CommonTipWindow.transform, "Panel").ContentTip = Part<Text>(v.CommonTipWindow.transform.GetChild(0), "Content");
        v.ConfirmAndCancleWindow = Window(go.transform, "ConfirmAndCancleWindow");
        Part<ConfirmAndCancelTipWindow>(v.ConfirmAndCancleWindow.transform, "Panel").WidnowText = Part<Text>(v.ConfirmAndCancleWindow.transform.GetChild(0), "Content");
        v.ThreeTipDisappearWindow = Window(go.transform, "ThreeTipDisappearWindow");
        Part<PayTakeOffWindow>(v.ThreeTipDisappearWindow.transform, "Panel").ContentTip = Part<Text>(v.ThreeTipDisappearWindow.transform.GetChild(0), "Content");
        return go;
    }

    public override void Dispose()
    {
        // The launcher closes the theatre, so the player leaves its scene while the rig is still there.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_destroy");
        // Three frames let the theatre close before the paid list and try-see flag are reset for
        // the next test.
        PlayerLoop.RunFrames(3);
        Billing.Paid.Clear();
        MovieMgr.Instance.SetIsTrySee(false);
        base.Dispose();
    }

    /// A window of the prompt as the prefab holds it: inactive, its visible panel first.
    static GameObject Window(Transform parent, string name)
    {
        GameObject window = TestStart.Child(parent, name).gameObject;
        window.SetActive(false);
        return window;
    }

    /// <summary>
    /// FindObjectOfType skips inactive objects and returns null when none is found, so null here
    /// means no prompt is open.
    /// </summary>
    static PayMeidaWarningView Prompt()
    {
        return Object.FindObjectOfType<PayMeidaWarningView>();
    }

    [Fact]
    public void AnUnpaidFilmStopsAtTheTrySeeLimitAndPlaysOnOnceTheLauncherHasItPaid()
    {
        TestStart.Splash();
        // A price of 600 shows as 6 on both buy texts, and a try time of 1 shows as 1 remaining
        // second in the theatre tip.
        var film = new VideoDetail
        {
            Id = "f003", Title = "The Last Lighthouse", VideoFrom = VideoFrom.Lewo, Url = "http://vod.media-cdn.example/vod/last_lighthouse.mp4",
            VedioPrice = 600, VedioTryTime = 1
        };
        film.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D" });

        // The page-buy prompt for an unpaid film shows the back button and hides the close button.
        Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, film);
        PlayerLoop.RunFrames(1);
        PayMentTipView pay = Prompt().PayMentTipWindow.GetComponentInChildren<PayMentTipView>();
        Assert.Equal("是否跳转App竖屏模式进行登录/购买，观看完整节目", pay.ContentTip.text);
        Assert.Equal("购买(￥6)", pay.PriceBuyTip.text);
        Assert.True(pay.fanhuibtn.activeSelf);
        Assert.False(pay.closebtn.activeSelf);

        // Choosing try-see loads new_theater, which runs the scene hook and fills tip.
        Prompt().OnTryToSeeFun();
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(MovieMgr.Instance.GetIsTrySee());
        Assert.Equal(100, MovieMgr.Instance.SeeTime);
        // Once the try time runs out, a prompt returns in see-over mode with the player paused.
        Assert.True(PlayerLoop.RunUntil(() => Prompt() != null && Prompt().PayMentTipWindow.activeSelf, 5f));
        Assert.Equal(showType.Pay_SeeOverBuyType, Singleton<PayMediaWarningManager>.Instance.mCurrentType);
        Assert.Equal("试看已结束，是否跳转App竖屏模式进行登录/购买，观看完整节目", Prompt().PayMentTipWindow.GetComponentInChildren<PayMentTipView>().ContentTip.text);
        Assert.Equal(MEDIAPLAYER_STATE.PAUSED, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());
        // After ten 0.2 s frames (2 s) the seek position still lies in 1000–1400, so the pause
        // holds playback near the limit.
        PlayerLoop.RunFrames(10, 0.2f);
        Assert.InRange(CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition(), 1000, 1400);

        // Cancelling the see-over prompt leaves the theatre tip up, showing the remaining time and
        // the price.
        Prompt().OnCancle();
        PlayerLoop.RunFrames(1);
        Assert.True(tip.TexttipWindow.activeSelf);
        Assert.Equal("试看还剩<color=#d7bf48>1</color>秒，购买观看完整版", tip.TextWindowTip.text);
        Assert.Equal("购买观看券 ￥<color=#d7bf48>6</color>元", tip.TextBtnTip.text);

        tip.ClickImmediatelyBuy();
        PlayerLoop.RunFrames(1);
        PayMeidaWarningView prompt = Prompt();
        Assert.True(prompt.PayMentTipWindow.activeSelf);
        // Buying first shows the take-off-phone window with its countdown text.
        prompt.OnBuyMediaFun();
        Assert.True(prompt.TakeOffPhoneTip.activeSelf);
        Assert.Equal("3秒后自动退出", prompt.TakeOffPhoneTip.GetComponentInChildren<Text>().text);
        // With f003 not yet in Paid, the request for f003 is recorded in Asked, and a new prompt
        // instance comes back in see-over mode with try-see still on. The 8 s limit leaves room
        // for the countdown.
        Assert.True(PlayerLoop.RunUntil(() => Billing.Asked.Contains("f003") && Prompt() != null && Prompt() != prompt && Prompt().PayMentTipWindow.activeSelf, 8f));
        Assert.Equal(showType.Pay_SeeOverBuyType, Singleton<PayMediaWarningManager>.Instance.mCurrentType);
        Assert.True(MovieMgr.Instance.GetIsTrySee());
        Assert.Equal(MEDIAPLAYER_STATE.PAUSED, CinemaPlayer.Instance.AndroidPlugin.GetCurrentState());

        // With f003 in Paid, the same buy path ends try-see and hides the tip, and two frames
        // later no prompt remains.
        Billing.Paid.Add("f003");
        prompt = Prompt();
        prompt.OnBuyMediaFun();
        Assert.True(PlayerLoop.RunUntil(() => !MovieMgr.Instance.GetIsTrySee(), 8f));
        Assert.False(tip.TexttipWindow.activeSelf);
        PlayerLoop.RunFrames(2);
        Assert.Null(Prompt());
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TrySeeOnAFilmWithNoPriceKeepsTheNoPriceTipUp()
    {
        TestStart.Splash();
        // No price or try time is set, and no media formats are added.
        var film = new VideoDetail { Id = "f009", Title = "No Price", VideoFrom = VideoFrom.Lewo, Url = "http://vod.media-cdn.example/vod/no_price.mp4" };
        Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, film);
        PlayerLoop.RunFrames(1);

        // Try-see is refused here: the prompt stays open and its common tip window shows the
        // no-price message.
        Prompt().OnTryToSeeFun();
        PlayerLoop.RunFrames(2);
        Assert.NotNull(Prompt());
        Assert.True(Prompt().CommonTipWindow.activeSelf);
        Assert.Equal("该视频暂未设置价格", Prompt().CommonTipWindow.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void ATimedTipShowsItsTextAndClosesAfterItsSeconds()
    {
        TestStart.Splash();
        // The last argument is the tip's lifetime in seconds. After ten 0.15 s frames (1.5 s) the
        // prompt is still there, and it must be gone within the next 2 s.
        Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播未开始", 2);
        PlayerLoop.RunFrames(1);
        PayMeidaWarningView prompt = Prompt();
        Assert.True(prompt.ThreeTipDisappearWindow.activeSelf);
        // The timed window is active while the pay window stays hidden.
        Assert.False(prompt.PayMentTipWindow.activeSelf);
        Assert.Equal("该直播未开始", prompt.ThreeTipDisappearWindow.GetComponentInChildren<Text>().text);
        PlayerLoop.RunFrames(10, 0.15f);
        Assert.NotNull(Prompt());
        Assert.True(PlayerLoop.RunUntil(() => Prompt() == null, 2f));
        Assert.Empty(TestStart.Exceptions);
    }
}
