/*
 * Tests of the pop-up panels, dialogs, toasts, hover highlight and virtual keyboard. Each test
 * builds small GameObject trees to stand in for prefabs and registers their factories in
 * PlayerLoop.Prefabs under the resource path the UI code loads. It then drives them through public
 * methods, button clicks and simulated frames. Assertions check text, active state and the values
 * posted through NotificationCenter. NotificationCenter is one shared instance, so most tests that
 * add observers remove them again in a finally block, and later tests do not see stray posts.
 */
using System.Collections.Generic;
using System.Reflection;
using RallaLia.MySearchPage;
using RallaLia;
using UnityEngine;
using UnityEngine.UI;
using Warn;
using Xunit;

public class UiPartsTests : EngineTest
{
    /// <summary>
    /// Makes a bare UI child with a RectTransform. Passing false to SetParent keeps the child's
    /// local position, rotation and scale instead of preserving its world placement.
    /// </summary>
    static Transform UiChild(Transform parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    static void Set(object target, string field, object value)
    {
        // Reaches private fields as well as public ones. GetField returns null for a misspelt
        // name, so a wrong name fails here with a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void SubmitWarningPostsConfirmOrCancelsItselfAfterFiveSeconds()
    {
        TestStart.Splash();
        // The factory builds a fresh mask object each time the path is loaded. Later asserts use
        // the mask's presence or absence to tell whether a panel is still masking input.
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<UIFullScreenMask>().gameObject;
        // The panel's children sit at the paths the assertions read, such as Bg/Text and the
        // labels under SubmitButton and CancelButton.
        PlayerLoop.Prefabs["Normal/View_new/WarningSubmitInfo"] = () =>
        {
            var go = new GameObject("WarningSubmitInfo", typeof(RectTransform));
            go.AddComponent<UISubmitWarnning>();
            Transform bg = UiChild(go.transform, "Bg");
            UiChild(bg, "Text").gameObject.AddComponent<Text>();
            UiChild(UiChild(bg, "SubmitButton"), "Label").gameObject.AddComponent<Text>();
            UiChild(UiChild(bg, "CancelButton"), "Label").gameObject.AddComponent<Text>();
            return go;
        };
        var posted = new List<string>();
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT,
            n => posted.Add(string.Join(",", (string[])n)));

        // The values 2.5f and 0.004f are passed through unchanged. The test relies only on what
        // the panel does with them, not on what they mean.
        UISubmitWarnning.GetInstence().Show("log in?", NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, 2.5f, 0.004f);
        GameObject panel = GameObject.Find("WarningSubmitInfo");
        Assert.Equal("log in?", panel.transform.FindChild("Bg/Text").GetComponent<Text>().text);
        PlayerLoop.RunFrames(2);
        panel.GetComponent<UISubmitWarnning>().OnSubmitButtonClicked();
        PlayerLoop.RunFrames(2);
        // The handler joins the posted string array, so "0,1" records a submit. The cancel case
        // below posts "0,0".
        Assert.Equal(new[] { "0,1" }, posted);
        // GameObject.Find skips inactive objects, so null here means the panel is either destroyed
        // or deactivated.
        Assert.Null(GameObject.Find("WarningSubmitInfo"));

        UISubmitWarnning.GetInstence().Show("log in?", NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, 2.5f, 0.004f);
        // Forty frames of 0.1 add up to 4 seconds, and nothing has been posted yet. Fifteen more
        // frames bring the total to 5.5 seconds, and by then the timeout has posted a cancel.
        PlayerLoop.RunFrames(40, 0.1f);
        Assert.Equal(new[] { "0,1" }, posted);
        PlayerLoop.RunFrames(15, 0.1f);
        Assert.Equal(new[] { "0,1", "0,0" }, posted);
        Assert.Null(GameObject.Find("WarningSubmitInfo"));
    }

    [Fact]
    public void HoverHighlightShowsWhileThePointerIsOverTheButton()
    {
        var go = new GameObject("Button", typeof(RectTransform));
        // Unity defers Awake and OnEnable on an inactive object. The component therefore first
        // runs at the SetActive(true) line, when the bg_highlight child already exists.
        go.SetActive(false);
        GameObject highlight = UiChild(go.transform, "bg_highlight").gameObject;
        var button = go.AddComponent<MouseMoveHighLight>();
        go.SetActive(true);
        Assert.False(highlight.activeSelf);

        // Neither handler reads the event data, so a PointerEventData with no EventSystem is
        // enough.
        button.OnPointerEnter(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.True(highlight.activeSelf);
        button.OnPointerExit(new UnityEngine.EventSystems.PointerEventData(null));
        Assert.False(highlight.activeSelf);
    }

    [Fact]
    public void FullKeyboardEditsTheBoundFieldWithinItsLengthAndSwitchesToTheNumberLayout()
    {
        var root = new GameObject("Keyboard", typeof(RectTransform));
        // The keyboard starts inactive so that its Awake and OnEnable run only after every field
        // below is wired.
        root.SetActive(false);
        root.AddComponent<CanvasGroup>();
        var keyboard = root.AddComponent<KeyboardManager_new>();
        keyboard.inputobj = UiChild(root.transform, "Input").gameObject;
        keyboard.keyboardInputField = keyboard.inputobj.AddComponent<InputField>();
        keyboard.middlePart = UiChild(root.transform, "Middle").gameObject;
        keyboard.leftPart = UiChild(root.transform, "Left").gameObject;
        keyboard.rightPart = UiChild(root.transform, "Right").gameObject;
        keyboard.MaxInputLength = 3;
        var key = UiChild(keyboard.middlePart.transform, "Q").gameObject.AddComponent<VirtualKeyboardButton_new>();
        Button button = key.gameObject.AddComponent<Button>();
        Set(key, "buttonKeyKind", ButtonKeyKind.letter);
        Set(key, "keyText", UiChild(key.transform, "Label").gameObject.AddComponent<Text>());
        // The key's three characters are lower case, upper case and punctuation. The keyboard's
        // mode picks which one a click types.
        Set(key, "keyWord", new List<string> { "q", "Q", "?" });
        root.SetActive(true);
        PlayerLoop.RunFrames(1);

        // Trace: the first click types "q". Caps lock gives "Q", and caps lock again turns it off.
        // Punctuation mode gives "?". The fourth click is dropped because MaxInputLength is 3, so
        // the text is "qQ?".
        button.onClick.Invoke();
        keyboard.OnCapsLockEnable();
        button.onClick.Invoke();
        keyboard.OnCapsLockEnable();
        keyboard.OnPunctuationButtonClick();
        button.onClick.Invoke();
        button.onClick.Invoke();
        Assert.Equal("qQ?", keyboard.keyboardInputField.text);
        keyboard.OnBackSpaceClicked();
        Assert.Equal("qQ", keyboard.keyboardInputField.text);

        // Switching to the number layout must hide the letter block held in middlePart.
        keyboard.TransformKeyboardShape(KeyBoardType.OnlyNumber);
        Assert.False(keyboard.middlePart.activeSelf);
        keyboard.OnCloseKeyboard();
        // Closing stops the CanvasGroup from catching raycasts, so pointer input passes through
        // the keyboard.
        Assert.False(root.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void WarningToastsHideThemselvesAndTheGlobalWarningPostsItsIdOnHide()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<UIFullScreenMask>().gameObject;
        PlayerLoop.Prefabs["Prefabs/Items/WarningInfo"] = () =>
        {
            var go = new GameObject("WarningInfo", typeof(RectTransform));
            go.AddComponent<UIWarnning>();
            UiChild(go.transform, "Text").gameObject.AddComponent<Text>();
            return go;
        };
        GlobalWarning();
        // Each id gets its own observer that records that id. The posted list therefore shows
        // which warnings posted and in what order.
        const int timedId = 9101, buttonId = 9102, replacedId = 9103;
        var posted = new List<int>();
        foreach (int id in new[] { timedId, buttonId, replacedId })
        {
            int i = id;
            NotificationCenter.GetInstance().AddObsever(i, n => posted.Add(i));
        }

        UIWarnning.Show("网络连接失败", null, 2);
        GameObject info = GameObject.Find("WarningInfo");
        Assert.Equal("网络连接失败", info.GetComponentInChildren<Text>().text);
        Assert.NotNull(GameObject.Find("FullScreenMask"));
        // The warning was shown for 2, and 25 frames of 0.1 make 2.5. By then both the toast and
        // its mask must be gone.
        PlayerLoop.RunFrames(25, 0.1f);
        Assert.False(info.activeSelf);
        Assert.Null(GameObject.Find("FullScreenMask"));

        Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        // False hides the button and the sprite shows the icon. With a duration of 1, the 1.5
        // seconds run below are enough for it to post timedId and hide.
        UIGlobalWarning.Show("coins +10", false, "", sprite, null, 1, timedId);
        GameObject global = GameObject.Find("GlobalWarningInfo");
        Assert.Equal("coins +10", global.transform.FindChild("Bg/BtnText").GetComponent<Text>().text);
        Assert.True(global.transform.FindChild("Bg/Icon").gameObject.activeSelf);
        Assert.False(global.transform.FindChild("Bg/Button").gameObject.activeSelf);
        PlayerLoop.RunFrames(15, 0.1f);
        Assert.Equal(new[] { timedId }, posted);
        Assert.Null(GameObject.Find("GlobalWarningInfo"));

        // The second Show comes before the first is closed, so it replaces the first. Only
        // buttonId is posted on the click, and replacedId never appears in posted.
        UIGlobalWarning.Show("first", true, "OK", null, null, 3, replacedId);
        UIGlobalWarning.Show("second", true, "OK", null, null, 3, buttonId);
        global = GameObject.Find("GlobalWarningInfo");
        Assert.Equal("second", global.transform.FindChild("Bg/TopText").GetComponent<Text>().text);
        Assert.Equal("OK", global.transform.FindChild("Bg/Button/Label").GetComponent<Text>().text);
        // Clicking posts the id and deactivates the panel at once, with no frames run in between.
        global.GetComponentInChildren<Button>().onClick.Invoke();
        Assert.Equal(new[] { timedId, buttonId }, posted);
        Assert.False(global.activeSelf);
        NotificationCenter.GetInstance().RemoveObsever(replacedId, null);
    }

    [Fact]
    public void DialogsAndToastsRunTheirCallbacksAndCloseThemselves()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["UI/HomeView/GlobalWarning"] = () =>
        {
            var go = new GameObject("GlobalWarning");
            go.AddComponent<WarningDialog>().warringText = UiChild(go.transform, "Text").gameObject.AddComponent<Text>();
            return go;
        };
        PlayerLoop.Prefabs["Prefabs/Dialogs/WaittingPanel"] = () =>
        {
            var go = new GameObject("WaittingPanel");
            // The spinner Image is what HttpWaitting turns. The rotation assert below checks that
            // it moved over 5 frames.
            go.AddComponent<Http.HttpWaitting>().image = UiChild(go.transform, "Spinner").gameObject.AddComponent<Image>();
            return go;
        };
        ToastAndMessageBox();
        RallaLia.UI.ContextManager cm = LocalMediaTests.Scene();
        var mainCanvas = new List<bool>();
        System.Action<object> onCanvas = n => mainCanvas.Add((bool)n);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ENABLE_MAINCANVAS_EVENT, onCanvas);
        var calls = new List<string>();
        try
        {
            // Each ShowWaiting returns its own token. The panel stays visible after the first
            // token is hidden and hides only when the second one is hidden too.
            int first = GlobalUI.ShowWaiting(), second = GlobalUI.ShowWaiting();
            GameObject waiting = GameObject.Find("WattingPanel");
            PlayerLoop.RunFrames(5, 0.1f);
            Assert.NotEqual(Quaternion.identity, waiting.GetComponent<Http.HttpWaitting>().image.transform.localRotation);
            GlobalUI.HideWaiting(first);
            Assert.True(waiting.activeSelf);
            GlobalUI.HideWaiting(second);
            Assert.False(waiting.activeSelf);

            var warning = (WarningDialog)cm.ShowDialog(RallaLia.UI.ContextDefine.dialog_Warning, true);
            warning.SetWarringText("购买失败");
            Assert.Equal("购买失败", warning.warringText.text);
            // Closing the warning dialog must leave page_Home as the active context.
            warning.OnClickOverBtn();
            Assert.Same(RallaLia.UI.ContextDefine.page_Home, cm.ActiveContext);

            // Cleared so that only the notifications from this dialog's open and close are
            // counted: false when it opens, true when it closes.
            mainCanvas.Clear();
            ToastViewManager.GetInstence().ShowTwoBtnDialog("删除提示", "确定要删除吗？", "确定", "取消", () => calls.Add("confirm"), () => calls.Add("cancel"));
            GameObject toast = GameObject.Find("ToastViewManage");
            Assert.True(toast.GetComponent<ToastViewManager>().TwoButtonItem.activeSelf);
            Assert.Equal("确定要删除吗？", toast.GetComponent<ToastViewManager>().TwoBtnContext.text);
            PlayerLoop.RunFrames(12, 0.1f);
            // Compared to 3 decimal places after 12 frames of 0.1. The dialog's z position should
            // have settled at 2.5 by then.
            Assert.Equal(2.5f, toast.transform.localPosition.z, 3);
            toast.GetComponent<ToastViewManager>().ConfirmBtnCallback();
            // One frame is run before checking, so the callback and teardown may complete on the
            // next frame.
            PlayerLoop.RunFrames(1);
            Assert.Equal(new[] { "confirm" }, calls);
            Assert.Null(GameObject.Find("ToastViewManage"));
            Assert.Equal(new[] { false, true }, mainCanvas);

            ToastViewManager.GetInstence().ShowAutoDisappearDialog("缓存错误，无法继续下载", 2);
            Assert.NotNull(GameObject.Find("ToastViewManage"));
            PlayerLoop.RunFrames(25, 0.1f);
            Assert.Null(GameObject.Find("ToastViewManage"));

            // The box uses a duration of 2, and 2.5 seconds pass with no click. The timeout runs
            // the cancel callback, which appends "no" after the earlier "confirm".
            UIMessageBox.Show("退出登录?", () => calls.Add("ok"), () => calls.Add("no"), 2);
            GameObject box = GameObject.Find("MessageBox");
            Assert.True(box.GetComponent<UIMessageBox>().buttonWithCancelPanel.activeSelf);
            Assert.False(box.GetComponent<UIMessageBox>().buttonOnlyOKPanel.activeSelf);
            PlayerLoop.RunFrames(25, 0.1f);
            Assert.Equal(new[] { "confirm", "no" }, calls);
            Assert.Null(GameObject.Find("MessageBox"));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ENABLE_MAINCANVAS_EVENT, onCanvas);
        }
    }

    [Fact]
    public void ASecondTimedGlobalWarningStaysForItsOwnTimeAndTheHiddenPanelIsReused()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<UIFullScreenMask>().gameObject;
        GlobalWarning();
        UIGlobalWarning.Show("first", false, "", null, null, 2);
        // Trace: "first" shows at t=0 for 2 and is replaced at t=1 by "second", also for 2. At
        // t=2.5 "second" is still showing, so the first timer did not close it. At t=3.5 it is
        // hidden.
        PlayerLoop.RunFrames(10, 0.1f);
        UIGlobalWarning.Show("second", false, "", null, null, 2);
        PlayerLoop.RunFrames(15, 0.1f);
        GameObject global = GameObject.Find("GlobalWarningInfo");
        Assert.Equal("second", global.transform.FindChild("Bg/BtnText").GetComponent<Text>().text);
        PlayerLoop.RunFrames(10, 0.1f);
        Assert.False(global.activeSelf);
        UIGlobalWarning.Show("third", false, "", null, null, 2);
        // GetComponentsInChildren with true counts inactive objects too. Exactly one instance
        // means the hidden panel was reused instead of a new one being loaded.
        Assert.Single(RallaLia.VrInterface.GetMain().GetComponentsInChildren<UIGlobalWarning>(true));
    }

    [Fact]
    public void ADialogOpenedFromAnOkCallbackStaysOpen()
    {
        TestStart.Splash();
        ToastAndMessageBox();
        // The confirm callback opens a second dialog on the same manager. That new dialog must
        // survive the first one's close.
        ToastViewManager.GetInstence().ShowTwoBtnDialog("删除提示", "确定要删除吗？", "确定", "取消", () => ToastViewManager.GetInstence().ShowSingleBtnDialog("提示", "已删除", "好的"));
        GameObject.Find("ToastViewManage").GetComponent<ToastViewManager>().ConfirmBtnCallback();
        PlayerLoop.RunFrames(1);
        Assert.Equal("已删除", GameObject.Find("ToastViewManage").GetComponent<ToastViewManager>().singleBtnContext.text);

        // The same check for UIMessageBox: a box shown from the OK callback must still be there
        // one frame later, holding the new message.
        UIMessageBox.Show("退出登录?", () => UIMessageBox.Show("已退出"));
        GameObject.Find("MessageBox").GetComponent<UIMessageBox>().OnSubmitButtonClicked();
        PlayerLoop.RunFrames(1);
        Assert.Equal("已退出", GameObject.Find("MessageBox").GetComponent<UIMessageBox>().message.text);
    }

    [Fact]
    public void AModalDialogReplacedByAnotherGivesTheWindowsBack()
    {
        TestStart.Splash();
        // C# gives each foreach iteration a fresh variable, so each factory creates an object
        // named after its own path.
        foreach (string name in new[] { "Test/ModalDialog", "Test/Dialog" })
            PlayerLoop.Prefabs[name] = () => new GameObject(name, typeof(RectTransform)).AddComponent<RallaLia.UI.UITransitionDialog>().gameObject;
        RallaLia.UI.ContextManager cm = LocalMediaTests.Scene();
        var mainCanvas = new List<bool>();
        System.Action<object> onCanvas = n => mainCanvas.Add((bool)n);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ENABLE_MAINCANVAS_EVENT, onCanvas);
        try
        {
            // True opens the dialog as modal. The view root's CanvasGroup must then stop being
            // interactable.
            cm.ShowDialog(new RallaLia.UI.UIDialogContext(new RallaLia.ResourceManage.UIResource("Test/ModalDialog")), true);
            Assert.False(cm.ViewRoot().GetComponent<CanvasGroup>().interactable);
            // Opening a non-modal dialog over the modal one must make the windows interactable
            // again. The main canvas observer sees false, then true.
            cm.ShowDialog(new RallaLia.UI.UIDialogContext(new RallaLia.ResourceManage.UIResource("Test/Dialog")));
            Assert.Equal(new[] { false, true }, mainCanvas);
            Assert.True(cm.ViewRoot().GetComponent<CanvasGroup>().interactable);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ENABLE_MAINCANVAS_EVENT, onCanvas);
        }
    }

    [Fact]
    public void GlobalSubmitPanelPostsTheAnswerAndLiftsTheMask()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<UIFullScreenMask>().gameObject;
        PlayerLoop.Prefabs["Prefabs/Items/GlobleSubmitWarningPanel"] = () =>
        {
            var go = new GameObject("GlobleSubmitWarningPanel", typeof(RectTransform));
            go.AddComponent<UIGlobalSubmitWarnPanel>();
            Transform bg = UiChild(go.transform, "Bg");
            UiChild(bg, "Text").gameObject.AddComponent<Text>();
            UiChild(UiChild(bg, "SubmitButton"), "Label").gameObject.AddComponent<Text>();
            UiChild(UiChild(bg, "CancelButton"), "Label").gameObject.AddComponent<Text>();
            return go;
        };
        const int answerId = 9201;
        var posted = new List<string>();
        System.Action<object> onAnswer = n => posted.Add(string.Join(",", (string[])n));
        NotificationCenter.GetInstance().AddObsever(answerId, onAnswer);
        try
        {
            // Besides the text and id, the panel gets the two button labels, "删除" and "保留". The
            // assertion reads the submit label back.
            UIGlobalSubmitWarnPanel.GetInstence().Show("删除全部记录?", null, answerId, 2.5f, 0.004f, false, "删除", "保留");
            GameObject panel = GameObject.Find("GlobleSubmitWarningPanel");
            Assert.Equal("删除全部记录?", panel.transform.FindChild("Bg/Text").GetComponent<Text>().text);
            Assert.Equal("删除", panel.transform.FindChild("Bg/SubmitButton/Label").GetComponent<Text>().text);
            Assert.NotNull(GameObject.Find("FullScreenMask"));
            // Cancelling posts "0,0" to answerId. One frame later the panel and its full-screen
            // mask must both be gone.
            panel.GetComponent<UIGlobalSubmitWarnPanel>().OnCancelButtonClicked();
            PlayerLoop.RunFrames(1);
            Assert.Equal(new[] { "0,0" }, posted);
            Assert.Null(GameObject.Find("GlobleSubmitWarningPanel"));
            Assert.Null(GameObject.Find("FullScreenMask"));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(answerId, onAnswer);
        }
    }

    /// The global warning's prefab (Prefabs/Items/GlobalWarningInfo): a button with a label, the two texts and an icon under "Bg".
    static void GlobalWarning()
    {
        // The paths built here match what the tests read: Bg/Button/Label, Bg/TopText, Bg/BtnText
        // and Bg/Icon. The Icon node carries its own Image and a child Image.
        PlayerLoop.Prefabs["Prefabs/Items/GlobalWarningInfo"] = () =>
        {
            var go = new GameObject("GlobalWarningInfo", typeof(RectTransform));
            go.AddComponent<UIGlobalWarning>();
            Transform bg = UiChild(go.transform, "Bg");
            Transform button = UiChild(bg, "Button");
            button.gameObject.AddComponent<Button>();
            UiChild(button, "Label").gameObject.AddComponent<Text>();
            UiChild(bg, "TopText").gameObject.AddComponent<Text>();
            UiChild(bg, "BtnText").gameObject.AddComponent<Text>();
            Transform icon = UiChild(bg, "Icon");
            icon.gameObject.AddComponent<Image>();
            UiChild(icon, "Image").gameObject.AddComponent<Image>();
            return go;
        };
    }

    /// The pop-up dialog's prefab (Normal/View_new/ToastViewManage) and the message box's (Prefabs/Items/MessageBox).
    static void ToastAndMessageBox()
    {
        PlayerLoop.Prefabs["Normal/View_new/ToastViewManage"] = () =>
        {
            var go = new GameObject("ToastViewManage", typeof(RectTransform));
            var t = go.AddComponent<ToastViewManager>();
            t.mMaskAnimation = UiChild(go.transform, "Mask").gameObject.AddComponent<MeshRenderer>();
            t.TwoButtonItem = UiChild(go.transform, "TwoButton").gameObject;
            t.SingleBTnItem = UiChild(go.transform, "SingleButton").gameObject;
            t.AutoDisappearItem = UiChild(go.transform, "AutoDisappear").gameObject;
            t.TakeOffItem = UiChild(go.transform, "TakeOff").gameObject;
            // Each Text child is named after the field it fills, and Set writes it, including
            // non-public fields.
            foreach (string f in new[] { "TwobtnTitle", "TwoBtnContext", "singleBtnTitle", "singleBtnContext", "AutoBtnContext", "TwoSurebtnText", "TwocanclBtnText", "singleBTntext" })
                Set(t, f, UiChild(go.transform, f).gameObject.AddComponent<Text>());
            // All four item groups start hidden. A group found active afterwards must have been
            // switched on by the Show call that uses it.
            foreach (GameObject item in new[] { t.TwoButtonItem, t.SingleBTnItem, t.AutoDisappearItem, t.TakeOffItem }) item.SetActive(false);
            return go;
        };
        PlayerLoop.Prefabs["Prefabs/Items/MessageBox"] = () =>
        {
            var go = new GameObject("MessageBox", typeof(RectTransform));
            var box = go.AddComponent<UIMessageBox>();
            // The two button panels are separate objects. The assertions tell the OK-and-cancel
            // layout from the OK-only layout by which one is active.
            box.buttonWithCancelPanel = UiChild(go.transform, "OkCancel").gameObject;
            box.buttonOnlyOKPanel = UiChild(go.transform, "Ok").gameObject;
            box.message = UiChild(go.transform, "Message").gameObject.AddComponent<Text>();
            return go;
        };
    }
}
