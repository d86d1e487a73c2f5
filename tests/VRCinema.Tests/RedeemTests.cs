/*
 * Tests the redeem-code flow against the test server. Each test boots through the splash and home
 * page, and most sign in. `Prefabs` then registers factories in `PlayerLoop.Prefabs` that assemble
 * the code-input and success panels from bare components. The tests show panels through
 * `ContextManager`, type codes and click buttons, then wait on the requests the server received,
 * on view texts and on the active context. User info, `AndroidMessageCenter.CodeEntry` and a
 * notification observer are shared state, so the `finally` blocks reset them for later tests.
 */
using System.Linq;
using RallaLia.Data;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class RedeemTests : EngineTest
{
    /// <summary>
    /// Builds a button with an Image on the button's own object and a Text child named Label, so
    /// the button has a graphic and a label object under it.
    /// </summary>
    static Button LitButton(Transform parent, string name)
    {
        Button button = Part<Button>(parent, name);
        button.gameObject.AddComponent<Image>();
        Part<Text>(button.transform, "Label");
        return button;
    }

    /// <summary>
    /// Counts every request the test server has received whose path ends in userDoRedeem. The
    /// malformed-code test takes this count before and after a click to show that no request went
    /// out.
    /// </summary>
    static int Redeems()
    {
        return TestStart.Server.Received.Count(r => r.Path.EndsWith("/redeemCode/userDoRedeem"));
    }

    /// panel_ExchangeCodeInput and panel_SuccessExchange as their prefabs hold them.
    static void Prefabs()
    {
        // The factory runs when the context shows the panel. The root stays inactive while the
        // view's fields are assigned and is activated last, because Unity defers Awake and
        // OnEnable of components added to an inactive object until activation, so the view starts
        // with its fields wired.
        PlayerLoop.Prefabs["UI/Userlogin/ExchangeCodeInput"] = () =>
        {
            var go = new GameObject("ExchangeCodeInput", typeof(RectTransform));
            go.SetActive(false);
            ExchangeCodeInputView v = go.AddComponent<ExchangeCodeInputView>();
            v.keyboard = Part<KeyboardManager_new>(go.transform, "Keyboard");
            v.keyboard.gameObject.AddComponent<CanvasGroup>();
            // The keyboard's enterKeyobj is a Button object carrying an Image child named
            // Imagecircle.
            v.keyboard.enterKeyobj = Part<Button>(v.keyboard.transform, "Enter").gameObject;
            Part<Image>(v.keyboard.enterKeyobj.transform, "Imagecircle");
            v.keyboard.inputobj = Part<Image>(go.transform, "Input").gameObject;
            v.keyboard.leftPart = TestStart.Child(v.keyboard.transform, "Left").gameObject;
            v.keyboard.middlePart = TestStart.Child(v.keyboard.transform, "Middle").gameObject;
            v.keyboard.rightPart = TestStart.Child(v.keyboard.transform, "Right").gameObject;
            v.textmark = Part<TextMark>(go.transform, "Mark");
            v.textmark.markPos = TestStart.Child(go.transform, "MarkPos").gameObject.AddComponent<RectTransform>();
            v.exchangeCode = Part<InputField>(go.transform, "Code");
            // The control on the code field owns the delete icon, which the first test expects to
            // be visible once a code is typed.
            InputTextControl_exchangeCode control = v.exchangeCode.gameObject.AddComponent<InputTextControl_exchangeCode>();
            control.deleteicon = Part<Button>(v.exchangeCode.transform, "Delete").gameObject;
            v.exchangeBtn = LitButton(go.transform, "Exchange");
            v.stateshow = Part<Text>(go.transform, "State");
            go.SetActive(true);
            return go;
        };
        // Same pattern as above: the success view's texts and its Watch button are wired while the
        // root is inactive.
        PlayerLoop.Prefabs["UI/Userlogin/ExchangeSuccess"] = () =>
        {
            var go = new GameObject("ExchangeSuccess", typeof(RectTransform));
            go.SetActive(false);
            SuccessExchangeView v = go.AddComponent<SuccessExchangeView>();
            v.videoName = Part<Text>(go.transform, "Name");
            v.price = Part<Text>(go.transform, "Price");
            v.buyDate = Part<Text>(go.transform, "Date");
            v.valideState = Part<Text>(go.transform, "State");
            v.exchangeCodeText = Part<Text>(go.transform, "Code");
            v.WatchButton = LitButton(go.transform, "Watch").gameObject;
            go.SetActive(true);
            return go;
        };
    }

    /// <summary>
    /// Shows the input panel and runs two frames so the prefab is built and shown. The cast throws
    /// if the context maps to a view of another type.
    /// </summary>
    static ExchangeCodeInputView ShowInput()
    {
        ContextManager.Instance.Show(ContextDefine.panel_ExchangeCodeInput);
        PlayerLoop.RunFrames(2);
        return (ExchangeCodeInputView)ContextManager.Instance.GetViewByContext(ContextDefine.panel_ExchangeCodeInput);
    }

    [Fact]
    public void ARedeemCodeGivesItsCouponAndWatchOpensThePackage()
    {
        TestStart.Splash();
        HistoryTests.Home();
        CoinsTests.SignIn("Viewer", "pass6789");
        object opened = null;
        System.Action<object> onOpen = x => opened = x;
        // The observer stores the argument posted with this notification, so the test can inspect
        // what WatchVideo sends. It is removed in finally so the lambda does not outlive the test.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.OPEN_COMPILCATION_PANEL, onOpen);
        try
        {
            CoinsTests.RedeemPage();
            Prefabs();
            ContextManager.Instance.Show(ContextDefine.page_RedeemCode);
            PlayerLoop.RunFrames(2);
            RedeemPageManager page = (RedeemPageManager)ContextManager.Instance.GetViewByContext(ContextDefine.page_RedeemCode);
            UserInfo user = PluginDataManager.GetInstance().userInfo;
            // Syncs the signed-in user's mwid and access token to the program as a plugin message,
            // as the native side would.
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PluginSynData^UserInfo^{\"mwid\":" + user.mwid + ",\"access_token\":\"" + user.access_token + "\"}");
            // A code handed over on entry to the page. It is lowercase here, and the first item on
            // the page is expected to show it uppercased as L8H3DW.
            AndroidMessageCenter.CodeEntry = "l8h3dw";
            PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = PaymentTests.PromptView;
            // The page's input button, wired as the prefab wires it.
            Button inputButton = Part<Button>(page.transform, "Input");
            inputButton.onClick.AddListener(page.InputRedeemCode);
            Click(inputButton);
            // After the click, the code in CodeEntry is redeemed. The asserts below check that the
            // first item, including inactive items, shows the package name and code, and that the
            // redeem request carried the user's mwid as uid.
            PlayerLoop.RunFrames(4, 1f);
            RedeemItemManager first = page.RedeemItem_content.GetComponentsInChildren<RedeemItemManager>(true)[0];
            // RunUntil runs frames until the condition holds or 5 seconds pass, and returns
            // whether the condition held.
            Assert.True(PlayerLoop.RunUntil(() => first.gameObject.activeSelf && first.itemName_text.text == "The Last Lighthouse", 5f));
            Assert.Equal("L8H3DW", first.Redeemcode_text.text);
            Assert.Equal(user.mwid.ToString(), TestStart.Server.Received.Last(r => r.Path.EndsWith("/redeemCode/userDoRedeem")).Param("uid"));

            ExchangeCodeInputView input = ShowInput();
            // With an empty field the exchange button is disabled. Five characters keep it
            // disabled and six enable it.
            Assert.False(input.exchangeBtn.enabled);

            input.exchangeCode.text = "p4n8t";
            Assert.False(input.exchangeBtn.enabled);
            input.exchangeCode.text = "p4n8tz";
            Assert.True(input.exchangeBtn.enabled);
            Assert.True(input.exchangeCode.GetComponent<InputTextControl_exchangeCode>().deleteicon.activeSelf);
            Click(input.exchangeBtn);
            Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.ActiveContext == ContextDefine.panel_SuccessExchange, 5f));
            // The code is sent uppercased: "p4n8tz" goes out as P4N8TZ and is shown that way on
            // the success panel.
            Assert.Equal("P4N8TZ", TestStart.Server.Received.Last(r => r.Path.EndsWith("/redeemCode/userDoRedeem")).Param("redeemCode"));

            SuccessExchangeView success = (SuccessExchangeView)ContextManager.Instance.GetViewByContext(ContextDefine.panel_SuccessExchange);
            Assert.Equal("Island Pack", success.videoName.text);
            Assert.Equal("￥25", success.price.text);
            Assert.Equal("P4N8TZ", success.exchangeCodeText.text);
            Assert.Equal("查看", success.valideState.text);
            // The buy date text starts with a fixed prefix and the current UTC year.
            Assert.StartsWith("购买于" + System.DateTime.UtcNow.Year + "年", success.buyDate.text);
            Assert.True(success.WatchButton.activeSelf);

            // Watching posts the notification with OpenPanelArgs for a content package whose
            // linkCode is p001, and leaves page_Home as the active context.
            success.WatchVideo();
            Assert.True(PlayerLoop.RunUntil(() => opened != null, 5f));
            MainView.OpenPanelArgs args = (MainView.OpenPanelArgs)opened;
            Assert.Equal(ShopWindowType.ContentPackage, args.windowType);
            Assert.Equal("p001", args.linkCode);
            Assert.Same(ContextDefine.page_Home, ContextManager.Instance.ActiveContext);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.OPEN_COMPILCATION_PANEL, onOpen);
            AndroidMessageCenter.CodeEntry = "";
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    /// <summary>
    /// Another InputField holds the keyboard first. Clicking the code field moves the keyboard to
    /// it, so a backspace turns "p4n8t" into "p4n8" and leaves "ab" in the other field.
    /// </summary>
    [Fact]
    public void ClickingTheCodeFieldTakesTheKeyboardFromTheFieldThatHadIt()
    {
        TestStart.Splash();
        HistoryTests.Home();
        Prefabs();
        ExchangeCodeInputView input = ShowInput();
        InputField other = Part<InputField>(input.transform, "Other");
        other.text = "ab";
        input.keyboard.keyboardInputField = other;
        input.exchangeCode.text = "p4n8t";

        Click(input.exchangeCode);
        input.keyboard.OnBackSpaceClicked();
        Assert.Equal("p4n8", input.exchangeCode.text);
        Assert.Equal("ab", other.text);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AMalformedCodeIsRefusedAndTheServersAnswerIsShown()
    {
        TestStart.Splash();
        HistoryTests.Home();
        CoinsTests.SignIn("Viewer", "pass6789");
        try
        {
            Prefabs();
            ExchangeCodeInputView input = ShowInput();
            int before = Redeems();

            // "AB-12!" has six characters, so the button is enabled. The click is refused locally,
            // a message appears in stateshow, and five frames later the redeem count is unchanged.
            input.exchangeCode.text = "AB-12!";
            Assert.True(input.exchangeBtn.enabled);
            Click(input.exchangeBtn);
            Assert.Equal("兑换码格式错误", input.stateshow.text);
            PlayerLoop.RunFrames(5);
            Assert.Equal(before, Redeems());

            // A well-formed code goes to the server. The server's answer is shown in stateshow,
            // and the button is enabled again.
            input.exchangeCode.text = "ZZZZZZ";
            Click(input.exchangeBtn);
            Assert.True(PlayerLoop.RunUntil(() => input.stateshow.text == "兑换码不存在", 5f));
            Assert.True(input.exchangeBtn.enabled);

            // This code succeeds, but its package shows a different state text and the Watch
            // button is hidden.
            input.exchangeCode.text = "k7m2qx";
            Click(input.exchangeBtn);
            Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.ActiveContext == ContextDefine.panel_SuccessExchange, 5f));
            SuccessExchangeView success = (SuccessExchangeView)ContextManager.Instance.GetViewByContext(ContextDefine.panel_SuccessExchange);
            Assert.Equal("未开播", success.valideState.text);
            Assert.False(success.WatchButton.activeSelf);

            // Back from the success panel returns to home. The same code, typed in upper case, is
            // then sent again: the server's answer appears in stateshow and the input panel stays
            // active.
            ContextManager.Instance.OnBack();
            Assert.Same(ContextDefine.page_Home, ContextManager.Instance.ActiveContext);
            input = ShowInput();
            input.exchangeCode.text = "K7M2QX";
            Click(input.exchangeBtn);
            Assert.True(PlayerLoop.RunUntil(() => input.stateshow.text == "兑换码已被本人兑换", 5f));
            Assert.Same(ContextDefine.panel_ExchangeCodeInput, ContextManager.Instance.ActiveContext);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            PluginDataManager.GetInstance().userInfo = null;
        }
    }
}
