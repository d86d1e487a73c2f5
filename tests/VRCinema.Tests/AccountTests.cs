using System;
using System.Linq;
using RallaLia.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class AccountTests : EngineTest
{
    static T Add<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static void Click(Component c)
    {
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    static int Requests(string path)
    {
        return TestStart.Server.Received.Count(r => r.Path.EndsWith(path));
    }

    /// The keyboard and caret mark that the login prefabs hold.
    static KeyboardManager_new Keyboard(Transform root)
    {
        KeyboardManager_new keyboard = Add<KeyboardManager_new>(root, "Keyboard");
        keyboard.gameObject.AddComponent<CanvasGroup>();
        keyboard.enterKeyobj = Add<Button>(keyboard.transform, "Enter").gameObject;
        Add<Image>(keyboard.enterKeyobj.transform, "Imagecircle");
        keyboard.inputobj = Add<RectTransform>(root, "Input").gameObject;
        keyboard.leftPart = Add<RectTransform>(keyboard.transform, "Left").gameObject;
        keyboard.middlePart = Add<RectTransform>(keyboard.transform, "Middle").gameObject;
        keyboard.rightPart = Add<RectTransform>(keyboard.transform, "Right").gameObject;
        Add<TextMark>(root, "Mark").markPos = Add<RectTransform>(root, "MarkPos");
        return keyboard;
    }

    static InputField Field<T>(Transform root, string name) where T : MonoBehaviour
    {
        InputField field = Add<InputField>(root, name);
        field.gameObject.AddComponent<Image>();
        T control = field.gameObject.AddComponent<T>();
        GameObject delete = Add<Button>(field.transform, "Delete").gameObject;
        typeof(T).GetField("deleteicon").SetValue(control, delete);
        typeof(T).GetField("inputField").SetValue(control, field);
        return field;
    }

    /// panel_UserLogin as its prefab holds it.
    static UserLoginView LoginView()
    {
        var root = new GameObject("UserLogin", typeof(RectTransform));
        root.SetActive(false);
        UserLoginView view = root.AddComponent<UserLoginView>();
        view.keyboard = Keyboard(root.transform);
        view.username = Field<InputTextControl_userName>(root.transform, "UserName");
        view.username.GetComponent<InputTextControl_userName>().redRectangle = Add<Image>(root.transform, "Red").gameObject;
        view.password = Field<InputTextControl_password>(root.transform, "Password");
        view.loginBtn = Add<Button>(root.transform, "Login");
        view.loginBtn.gameObject.AddComponent<Image>();
        Add<Text>(view.loginBtn.transform, "Label");
        view.stateshow = Add<Text>(root.transform, "State");
        view.trans1 = Add<Text>(root.transform, "MsgLogin").transform;
        view.trans2 = Add<Text>(root.transform, "Forget").transform;
        root.SetActive(true);
        PlayerLoop.RunFrames(2);
        return view;
    }

    [Fact]
    public void PasswordLogInStoresUserAndTokens()
    {
        TestStart.Splash();
        PluginDataManager.GetInstance().userInfo = null;
        LoginResultMsg posted = null;
        Action<object> observer = x => posted = x as LoginResultMsg;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, observer);
        try
        {
            UserLoginView view = LoginView();
            view.username.text = "13800000001";
            view.password.text = "abc12345";
            Click(view.loginBtn);

            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            Assert.Equal(1, posted.state);
            Assert.Equal("UserLogin", posted.msg);
            UserInfo user = PluginDataManager.GetInstance().userInfo;
            Assert.Equal(10001L, user.mwid);
            Assert.Equal("Tester", user.nickname);
            PlayerPref tokens = new PlayerPref("LoginToken");
            Assert.Equal(user.access_token, tokens.GetString("accesstoken"));
            Assert.NotEqual("", tokens.GetString("refreshtoken"));
            Assert.Equal("登录成功", view.stateshow.text);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, observer);
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void IllFormedNumberIsRefusedAndWrongPasswordsLockTheButton()
    {
        TestStart.Splash();
        UserLoginView view = LoginView();
        view.inputInfoWrongLimit = 2;
        view.loginLockTime = 0.5f;
        int sent = Requests("/login/direct.do");
        view.username.text = "12345678901";
        view.password.text = "wrong-pw";
        Click(view.loginBtn);
        PlayerLoop.RunFrames(3);
        Assert.Equal("手机号格式有误", view.stateshow.text);
        Assert.Equal(sent, Requests("/login/direct.do"));

        view.username.text = "13800000001";
        Click(view.loginBtn);
        Assert.True(PlayerLoop.RunUntil(() => view.stateshow.text == "username or password error", 5f));
        Assert.Equal(1, new PlayerPref("loginFailCount").GetInt("13800000001"));
        view.stateshow.text = "";
        Click(view.loginBtn);
        Assert.True(PlayerLoop.RunUntil(() => view.stateshow.text == "username or password error", 5f));
        Click(view.loginBtn);
        Assert.Equal("登录次数过于频繁，请10分钟后再试", view.stateshow.text);
        PlayerLoop.RunFor(0.2f);
        Assert.Equal(sent + 2, Requests("/login/direct.do"));

        PlayerLoop.RunFor(0.5f);
        Click(view.loginBtn);
        Assert.Equal("登录中…", view.stateshow.text);
    }
}
