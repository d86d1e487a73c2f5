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
    static Transform UiChild(Transform parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.transform;
    }

    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void SubmitWarningPostsConfirmOrCancelsItselfAfterFiveSeconds()
    {
        TestStart.Splash();
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<UIFullScreenMask>().gameObject;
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

        UISubmitWarnning.GetInstence().Show("log in?", NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, 2.5f, 0.004f);
        GameObject panel = GameObject.Find("WarningSubmitInfo");
        Assert.Equal("log in?", panel.transform.FindChild("Bg/Text").GetComponent<Text>().text);
        PlayerLoop.RunFrames(2);
        panel.GetComponent<UISubmitWarnning>().OnSubmitButtonClicked();
        PlayerLoop.RunFrames(2);
        Assert.Equal(new[] { "0,1" }, posted);
        Assert.Null(GameObject.Find("WarningSubmitInfo"));

        UISubmitWarnning.GetInstence().Show("log in?", NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, 2.5f, 0.004f);
        PlayerLoop.RunFrames(40, 0.1f);
        Assert.Equal(new[] { "0,1" }, posted);
        PlayerLoop.RunFrames(15, 0.1f);
        Assert.Equal(new[] { "0,1", "0,0" }, posted);
        Assert.Null(GameObject.Find("WarningSubmitInfo"));
    }

    [Fact]
    public void FullKeyboardEditsTheBoundFieldWithinItsLengthAndSwitchesToTheNumberLayout()
    {
        var root = new GameObject("Keyboard", typeof(RectTransform));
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
        Set(key, "keyWord", new List<string> { "q", "Q", "?" });
        root.SetActive(true);
        PlayerLoop.RunFrames(1);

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

        keyboard.TransformKeyboardShape(KeyBoardType.OnlyNumber);
        Assert.False(keyboard.middlePart.activeSelf);
        keyboard.OnCloseKeyboard();
        Assert.False(root.GetComponent<CanvasGroup>().blocksRaycasts);
    }
}
