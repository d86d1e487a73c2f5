/*
 * Runs the account flows end to end against the stub server in TestStart.Server. Every test starts
 * with TestStart.Splash, and most then build the login, SMS-code or password views by hand, with
 * the children and fields their prefabs hold. They type into the input fields, click the buttons
 * and step the player loop until a notification or a status text appears. Results are checked in
 * the PluginDataManager user, the tokens kept under the LoginToken PlayerPref and the requests the
 * server received. The user and the notification observers live in shared singletons, so tests
 * that set them clear them in finally blocks. Flows that switch views register prefab and scene
 * factories in PlayerLoop first.
 */
using System;
using System.Linq;
using RallaLia.Data;
using Stubs.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class AccountTests : EngineTest
{
    /// <summary>
    /// Makes a child object with a RectTransform under parent, keeping local placement as SetParent
    /// with false does, and returns its T. When T is already there, as RectTransform is from the
    /// constructor, that component is returned instead of a second one being added.
    /// </summary>
    static T Add<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>
    /// Counts the requests the stub server has received whose path ends with the given suffix.
    /// Tests take the count before an action and compare it afterwards to tell whether that action
    /// sent a request.
    /// </summary>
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
        // The control's deleteicon and inputField are set by reflection, so every control type
        // passed as T must have public instance fields with exactly these names; otherwise
        // GetField gives null and SetValue throws.
        typeof(T).GetField("deleteicon").SetValue(control, delete);
        typeof(T).GetField("inputField").SetValue(control, field);
        return field;
    }

    /// panel_UserLogin as its prefab holds it; live, it is in the scene and started.
    static UserLoginView LoginView(bool live = true)
    {
        var root = new GameObject("UserLogin", typeof(RectTransform));
        // The root stays inactive while its fields are wired. As with Unity objects, the view's
        // enable-time code then runs only after the activation below, with everything already set.
        root.SetActive(false);
        UserLoginView view = root.AddComponent<UserLoginView>();
        view.keyboard = Keyboard(root.transform);
        view.username = Field<InputTextControl_userName>(root.transform, "UserName");
        view.username.GetComponent<InputTextControl_userName>().redRectangle = Add<Image>(root.transform, "Red").gameObject;
        view.password = Field<InputTextControl_password>(root.transform, "Password");
        view.loginBtn = LitButton(root.transform, "Login");
        view.stateshow = Add<Text>(root.transform, "State");
        view.trans1 = Add<Text>(root.transform, "MsgLogin").transform;
        view.trans2 = Add<Text>(root.transform, "Forget").transform;
        root.SetActive(true);
        // Live views get two frames, so their start-up has run before a test types into them.
        // Prefab factories pass false and run no frames while a prefab is loaded.
        if (live) PlayerLoop.RunFrames(2);
        return view;
    }

    static Button LitButton(Transform root, string name)
    {
        Button button = Add<Button>(root, name);
        button.gameObject.AddComponent<Image>();
        Add<Text>(button.transform, "Label");
        return button;
    }

    /// A ViewUIInteract view (phone and SMS code fields) as its prefab holds it; live, it is in the scene and started.
    static T CodeView<T>(string name, bool live = true) where T : ViewUIInteract
    {
        var root = new GameObject(name, typeof(RectTransform));
        root.SetActive(false);
        T view = root.AddComponent<T>();
        view.keyboard = Keyboard(root.transform);
        view.username = Field<InputTextControl_phoneNum>(root.transform, "Phone");
        // Both field controls get a reference back to the view. The SendCode button is wired to
        // the view's GetPhoneMsgBtnClicked, which the SMS tests rely on when they click it.
        view.username.GetComponent<InputTextControl_phoneNum>().currentView = view;
        view.password = Field<InputTextControl_safeWord>(root.transform, "Code");
        view.password.GetComponent<InputTextControl_safeWord>().currentView = view;
        view.loginBtn = LitButton(root.transform, "Login");
        Button send = LitButton(root.transform, "SendCode");
        send.onClick.AddListener(view.GetPhoneMsgBtnClicked);
        view.sendSafeCodeBtn = send.gameObject;
        view.stateshow = Add<Text>(root.transform, "State");
        view.redRectangle = Add<Image>(root.transform, "Red").gameObject;
        root.SetActive(true);
        if (live) PlayerLoop.RunFrames(2);
        return view;
    }

    /// The prompt window that says "registered" or "changed" (Normal/View_new/PayMediaWarningView).
    static void PromptWindow()
    {
        // Registers a factory, not an instance, so the object is built only when something loads
        // this path. The seven windows become children with a Panel image and are assigned by
        // reflection to the PayMeidaWarningView field of the same name, so these names must match
        // its public fields.
        PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = () =>
        {
            var go = new GameObject("PayMediaWarningView", typeof(RectTransform));
            go.SetActive(false);
            PayMeidaWarningView v = go.AddComponent<PayMeidaWarningView>();
            v.rootGo = Add<CanvasGroup>(go.transform, "Root").gameObject;
            v.mMaskAnimation = Add<MeshRenderer>(go.transform, "Mask");
            v.mMaskAnimation.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
            foreach (string name in new[] { "PayMentTipWindow", "PayMentSuccessWindow", "TakeOffPhoneTip", "ThreeBuyTip", "CommonTipWindow", "ConfirmAndCancleWindow", "ThreeTipDisappearWindow" })
            {
                Transform window = Add<RectTransform>(go.transform, name);
                Add<Image>(window, "Panel");
                typeof(PayMeidaWarningView).GetField(name).SetValue(v, window.gameObject);
            }
            return go;
        };
    }

    /// The "VRPlayer" scene with the home page and the login views' backdrop, as the player holds them.
    static RallaLia.UI.ContextManager Scene()
    {
        // Registers the home page prefab and the VRPlayer scene builder, which provides the view
        // and dialog roots and the blackball control. It then shows the scene and waits up to five
        // seconds for the context manager to reach page_Home; otherwise the assert fails the test.
        PlayerLoop.Prefabs["UI/HomeView/MainView"] = () => { var go = new GameObject("MainView"); go.AddComponent<RallaLia.UI.UIView>(); return go; };
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            var root = new GameObject("VRPlayer");
            RallaLia.UI.UINormalScene s = root.AddComponent<RallaLia.UI.UINormalScene>();
            s.rootView = TestStart.Child(root.transform, "Views");
            s.rootDialog = TestStart.Child(root.transform, "Dialogs");
            TestStart.Child(root.transform, "blackballGlobal").gameObject.AddComponent<blackballGloblaControl>();
        };
        RallaLia.UI.ContextManager cm = RallaLia.UI.ContextManager.Instance;
        cm.Show(RallaLia.UI.ContextDefine.scene_VRPlayer);
        Assert.True(PlayerLoop.RunUntil(() => cm.ActiveContext == RallaLia.UI.ContextDefine.page_Home, 5f));
        return cm;
    }

    /// Signs a new mobile in by SMS code through the register requests; returns the stored access token.
    static string Register(string mobile)
    {
        // The SMS code is read from the server's account store only after the send callback has
        // fired, and is then used for RegisterAndMsgLogin. The token stays null until the success
        // callback, which is what the second wait polls.
        bool sent = false;
        string token = null;
        RallaLia.MivetixHttpRequst.Instance.GetTokenAndSendMsg(null, mobile, "86", () => sent = true, null);
        Assert.True(PlayerLoop.RunUntil(() => sent, 5f));
        RallaLia.MivetixHttpRequst.Instance.RegisterAndMsgLogin(mobile, TestStart.Server.Accounts.SmsCode(mobile), "86", PluginInterface.getDeviceToken(), "rallaLia", t => token = t, null);
        Assert.True(PlayerLoop.RunUntil(() => token != null, 5f));
        return token;
    }

    [Fact]
    public void PasswordLogInStoresUserAndTokens()
    {
        TestStart.Splash();
        PromptWindow();
        // The user is cleared first, so the checks below can only pass on data that this login
        // stored.
        PluginDataManager.GetInstance().userInfo = null;
        LoginResultMsg posted = null;
        Action<object> observer = x => posted = x as LoginResultMsg;
        // The observer is removed in finally, so a later test's LOGIN_RESULT never lands in this
        // test's variable, even when an assert here fails.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, observer);
        try
        {
            UserLoginView view = LoginView();
            view.username.text = "13800000001";
            view.password.text = "abc12345";
            Click(view.loginBtn);

            // Waits up to five seconds of loop time for the LOGIN_RESULT post. State 1 and
            // UserLogin are the values expected for a successful password login.
            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            Assert.Equal(1, posted.state);
            Assert.Equal("UserLogin", posted.msg);
            UserInfo user = PluginDataManager.GetInstance().userInfo;
            // 10001 and Tester are the stub server's account for 13800000001 with this password.
            Assert.Equal(10001L, user.mwid);
            Assert.Equal("Tester", user.nickname);
            // Both tokens are expected in the LoginToken store: the access token equal to the
            // user's, and a refresh token that is not empty.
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
        // Two wrong passwords lock the button for 0.5 s here, which is short enough for the test
        // to wait out.
        view.inputInfoWrongLimit = 2;
        view.loginLockTime = 0.5f;
        // The count taken before is kept, so the asserts can tell how many logins this test sent.
        int sent = Requests("/login/direct.do");
        view.username.text = "12345678901";
        view.password.text = "wrong-pw";
        Click(view.loginBtn);
        // A number the view rejects is refused before any request: the format message shows and
        // the login count stays the same.
        PlayerLoop.RunFrames(3);
        Assert.Equal("手机号格式有误", view.stateshow.text);
        Assert.Equal(sent, Requests("/login/direct.do"));

        view.username.text = "13800000001";
        Click(view.loginBtn);
        Assert.True(PlayerLoop.RunUntil(() => view.stateshow.text == "username or password error", 5f));
        // The failure count is kept per mobile in the loginFailCount store; one wrong password
        // leaves it at 1.
        Assert.Equal(1, new PlayerPref("loginFailCount").GetInt("13800000001"));
        // Clearing the status text makes the next wait look for a fresh error rather than the one
        // already shown.
        view.stateshow.text = "";
        Click(view.loginBtn);
        Assert.True(PlayerLoop.RunUntil(() => view.stateshow.text == "username or password error", 5f));
        // With the limit of 2 reached, the third click shows the lock message at once, without a
        // frame being run.
        Click(view.loginBtn);
        Assert.Equal("登录次数过于频繁，请10分钟后再试", view.stateshow.text);
        // After 0.2 s, still inside the lock, exactly two login requests have gone out, so the
        // locked click sent none.
        PlayerLoop.RunFor(0.2f);
        Assert.Equal(sent + 2, Requests("/login/direct.do"));

        // 0.2 s plus 0.5 s is past the 0.5 s lock, so this click goes ahead and shows the
        // logging-in text straight away.
        PlayerLoop.RunFor(0.5f);
        Click(view.loginBtn);
        Assert.Equal("登录中…", view.stateshow.text);
    }

    [Fact]
    public void SmsCodeLogIn()
    {
        TestStart.Splash();
        PluginDataManager.GetInstance().userInfo = null;
        LoginResultMsg posted = null;
        Action<object> observer = x => posted = x as LoginResultMsg;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, observer);
        try
        {
            MsgLoginView view = CodeView<MsgLoginView>("UserLoginByMsg");
            view.username.text = "13900000002";
            // Clicking SendCode runs the handler wired in CodeView; the sent message and a 59 S
            // countdown label are expected to follow.
            Click(view.sendSafeCodeBtn.GetComponent<Button>());
            Assert.True(PlayerLoop.RunUntil(() => view.stateshow.text == "验证码已发送，请查看手机短信", 5f));
            Assert.Equal("59 S", view.sendSafeCodeBtn.GetComponentInChildren<Text>().text);
            string code = TestStart.Server.Accounts.SmsCode("13900000002");

            // The wrong code is chosen so it can never equal the real one: 111111 when the
            // server's code is 000000, and 000000 otherwise.
            view.password.text = code == "000000" ? "111111" : "000000";
            Click(view.loginBtn);
            // A wrong code still posts LOGIN_RESULT, so the wait ends there and the error text is
            // checked. Resetting posted makes the next wait need a new post.
            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            Assert.Equal("验证码输入错误", view.stateshow.text);
            posted = null;
            view.password.text = code;
            Click(view.loginBtn);
            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            // msgLogin is the message expected for an SMS-code login, and Viewer is the server's
            // user for this mobile.
            Assert.Equal("msgLogin", posted.msg);
            Assert.Equal("登录成功", view.stateshow.text);
            UserInfo user = PluginDataManager.GetInstance().userInfo;
            Assert.Equal("Viewer", user.nickname);
            Assert.Equal(user.access_token, new PlayerPref("LoginToken").GetString("accesstoken"));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, observer);
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void RefreshTokenStoresTheNewTokens()
    {
        TestStart.Splash();
        // Signs in on the stub server directly, which gives a real pair of access and refresh
        // tokens without going through any view.
        AccountService.Session session = TestStart.Server.Accounts.SignIn("Viewer", "pass6789");
        object posted = null;
        Action<object> observer = x => posted = x;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.REFRESHTOKEN_RESULT, observer);
        try
        {
            HttpRefreshToken.SendData data = new HttpRefreshToken.SendData();
            data.accesstoken = session.accesstoken;
            data.refreshtoken = session.refreshtoken;
            data.device_id = PluginInterface.getDeviceToken();
            HttpRefreshToken.GetInstance().m_stSendData = data;
            // SendRequest is called only after m_stSendData on the singleton holds both tokens and
            // the device id.
            HttpRefreshToken.GetInstance().SendRequest(false);

            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            // The posted value is compared as an object, so it must be a boxed int equal to 1.
            Assert.Equal(1, posted);
            PlayerPref tokens = new PlayerPref("LoginToken");
            // Both stored tokens must differ from the ones sent, which shows the refresh replaced
            // them, and the refresh token must not be empty.
            Assert.NotEqual(session.refreshtoken, tokens.GetString("refreshtoken"));
            Assert.NotEqual("", tokens.GetString("refreshtoken"));
            Assert.NotEqual(session.accesstoken, tokens.GetString("accesstoken"));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.REFRESHTOKEN_RESULT, observer);
        }
    }

    [Fact]
    public void LogOutDialogPlaysItsFramesBackwardsOnEnter()
    {
        TestStart.Splash();
        // Three separate sprite objects, so Assert.Same can tell which frame is shown.
        Sprite[] frames = { Sprite.Create(null, new Rect(), Vector2.zero), Sprite.Create(null, new Rect(), Vector2.zero), Sprite.Create(null, new Rect(), Vector2.zero) };
        PlayerLoop.Prefabs["Test/LogOutDialog"] = () =>
        {
            var go = new GameObject("LogOutDialog", typeof(RectTransform));
            go.AddComponent<LogOutDialog>();
            SpriteFrameAnimation animation = Add<Image>(go.transform, "Animation").gameObject.AddComponent<SpriteFrameAnimation>();
            animation.sprites = frames;
            animation.frameTime = 0.05f;
            return go;
        };

        var dialog = RallaLia.UI.ContextManager.Instance.ShowDialog(new RallaLia.UI.UIDialogContext(new RallaLia.ResourceManage.UIResource("Test/LogOutDialog")));
        Image image = dialog.GetComponentInChildren<Image>();
        PlayerLoop.RunFrames(1);
        // One frame in, the image already shows the last sprite, so the animation starts from the
        // end.
        Assert.Same(frames[2], image.sprite);
        // 0.3 s is six frame times of 0.05 s, more than the two steps from frames[2] to frames[0],
        // so the image is expected to rest on the first sprite.
        PlayerLoop.RunFor(0.3f);
        Assert.Same(frames[0], image.sprite);
    }

    [Fact]
    public void RegisterSendsNewUsersToSetNameAndLogsOldOnesIn()
    {
        TestStart.Splash();
        // Scene lets the context manager switch to the set-name panel, whose prefab is registered
        // here as a bare UIView.
        RallaLia.UI.ContextManager cm = Scene();
        PlayerLoop.Prefabs["UI/Userlogin/SetUsernameAndPassword"] = () => { var go = new GameObject("SetUsernameAndPassword"); go.AddComponent<RallaLia.UI.UIView>(); return go; };
        LoginResultMsg posted = null;
        Action<object> observer = x => posted = x as LoginResultMsg;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, observer);
        try
        {
            RegisteView view = CodeView<RegisteView>("Registe");
            // 13700000003 is a new mobile: after the code is entered, the context moves to the
            // set-name panel, an access token is stored and no LOGIN_RESULT is posted.
            view.username.text = "13700000003";
            Click(view.sendSafeCodeBtn.GetComponent<Button>());
            Assert.True(PlayerLoop.RunUntil(() => view.stateshow.text == "验证码已发送，请查看手机短信", 5f));
            view.password.text = TestStart.Server.Accounts.SmsCode("13700000003");
            Click(view.loginBtn);
            Assert.True(PlayerLoop.RunUntil(() => cm.ActiveContext == RallaLia.UI.ContextDefine.panel_SetUsernameAndPassword, 5f));
            Assert.NotEqual("", new PlayerPref("LoginToken").GetString("accesstoken"));
            Assert.Null(posted);

            bool sent = false;
            // For the existing account, the code is requested through the request singleton rather
            // than through the view's button.
            RallaLia.MivetixHttpRequst.Instance.GetTokenAndSendMsg(null, "13800000001", "86", () => sent = true, null);
            Assert.True(PlayerLoop.RunUntil(() => sent, 5f));
            view.username.text = "13800000001";
            view.password.text = TestStart.Server.Accounts.SmsCode("13800000001");
            Click(view.loginBtn);
            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            // An existing user is logged in straight away, which posts RegistemsgLogin and sets
            // the server's Tester user.
            Assert.Equal("RegistemsgLogin", posted.msg);
            Assert.Equal("Tester", PluginDataManager.GetInstance().userInfo.nickname);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, observer);
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void NewUserSetsNameAndPassword()
    {
        TestStart.Splash();
        PromptWindow();
        // Registers a fresh mobile by SMS code first; the returned token is not used here.
        Register("13600000004");
        var root = new GameObject("SetUsernameAndPassword", typeof(RectTransform));
        root.SetActive(false);
        SetUsernameAndPasswordView view = root.AddComponent<SetUsernameAndPasswordView>();
        view.keyboard = Keyboard(root.transform);
        view.passwordUP = Field<InputTextControl_setUsername>(root.transform, "UserName");
        view.passwordDown = Field<InputTextControl_setPassword>(root.transform, "Password");
        view.saveBtn = LitButton(root.transform, "Save");
        view.stateshow = Add<Text>(root.transform, "State");
        root.SetActive(true);
        // The view is built by hand like the others: kept inactive while it is wired, then given
        // two frames to start.
        PlayerLoop.RunFrames(2);
        try
        {
            view.passwordUP.text = "Newcomer";
            view.passwordDown.text = "abc_123";
            Click(view.saveBtn);
            // A successful save leaves the user logged in under the new name, and the server then
            // accepts the new name and password for sign-in.
            Assert.True(PlayerLoop.RunUntil(() => PluginDataManager.GetInstance().isLogin(), 5f));
            Assert.Equal("Newcomer", PluginDataManager.GetInstance().userInfo.nickname);
            Assert.NotNull(TestStart.Server.Accounts.SignIn("Newcomer", "abc_123"));
        }
        finally
        {
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void ForgottenPasswordIsResetWithTheSmsCodeAndTheNewOneSignsIn()
    {
        TestStart.Splash();
        PromptWindow();
        bool set = false;
        // The account is set up with the password old_pw5 through Register's token, so the test
        // can later show that this password no longer works.
        RallaLia.MivetixHttpRequst.Instance.SetUserNameAndPassword(null, Register("13500000005"), "Forgetful", "old_pw5", () => set = true, null);
        Assert.True(PlayerLoop.RunUntil(() => set, 5f));
        RallaLia.UI.ContextManager cm = Scene();
        // The factories build their views with live set to false, so no frames are run inside a
        // prefab load.
        PlayerLoop.Prefabs["UI/Userlogin/UserLogin"] = () => LoginView(false).gameObject;
        PlayerLoop.Prefabs["UI/Userlogin/ForgetPassword_sendSMS"] = () => CodeView<ForgetPasswordView>("ForgetPassword_sendSMS", false).gameObject;
        PlayerLoop.Prefabs["UI/Userlogin/ChangePassword"] = () =>
        {
            var root = new GameObject("ChangePassword", typeof(RectTransform));
            ChangePasswordView v = root.AddComponent<ChangePasswordView>();
            v.keyboard = Keyboard(root.transform);
            v.passwordUP = Field<InputTextControl_changepassword>(root.transform, "Password");
            v.passwordDown = Field<InputTextControl_changepassword>(root.transform, "Again");
            v.saveBtn = LitButton(root.transform, "Save");
            v.stateshow = Add<Text>(root.transform, "State");
            return root;
        };
        LoginResultMsg posted = null;
        Action<object> observer = x => posted = x as LoginResultMsg;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, observer);
        try
        {
            // The flow starts from the login panel and goes through its forget-password handler,
            // as a person would from that panel.
            cm.Show(RallaLia.UI.ContextDefine.panel_UserLogin);
            PlayerLoop.RunFrames(2);
            (cm.GetViewByContext(RallaLia.UI.ContextDefine.panel_UserLogin) as UserLoginView).ForgetPasswordClicked();
            PlayerLoop.RunFrames(2);
            ForgetPasswordView forget = cm.GetViewByContext(RallaLia.UI.ContextDefine.panel_ResetPassword_SendSMS) as ForgetPasswordView;
            forget.username.text = "13500000005";
            // The handler is called directly; the SendCode button in CodeView is wired to the same
            // method.
            forget.GetPhoneMsgBtnClicked();
            Assert.True(PlayerLoop.RunUntil(() => forget.stateshow.text == "验证码已发送，请查看手机短信", 5f));
            Assert.Equal("59 S", forget.sendSafeCodeBtn.GetComponentInChildren<Text>().text);
            string code = TestStart.Server.Accounts.SmsCode("13500000005");

            // Tries a wrong code first and then the real one; the wrong code is chosen as in
            // SmsCodeLogIn, so the two always differ.
            foreach (string entered in new[] { code == "000000" ? "111111" : "000000", code })
            {
                forget.password.text = entered;
                Click(forget.loginBtn);
                // The step slides away before the next one is used, as a person would see it.
                Assert.True(PlayerLoop.RunUntil(() => !forget.gameObject.activeSelf, 5f));
                ChangePasswordView change = cm.GetViewByContext(RallaLia.UI.ContextDefine.panel_ResetPassword) as ChangePasswordView;
                change.passwordUP.text = "fresh_99";
                change.passwordDown.text = "fresh_99";
                // The code is only judged when the new password is saved; a wrong code shows sms
                // code error on the change view.
                Click(change.saveBtn);
                // With the right code the loop ends here, and the checks below wait for the login
                // that the change brings about.
                if (entered == code) break;
                Assert.True(PlayerLoop.RunUntil(() => change.stateshow.text == "sms code error", 5f));
                // Going back must return to the send-SMS step, so the right code can be entered in
                // the same view.
                change.OnBackBtnClick();
                PlayerLoop.RunFrames(2);
                Assert.Same(RallaLia.UI.ContextDefine.panel_ResetPassword_SendSMS, cm.ActiveContext);
            }

            // A successful change posts LOGIN_RESULT with state 1 and changepassword, leaves the
            // home page active and signs in the user of this mobile.
            Assert.True(PlayerLoop.RunUntil(() => posted != null, 5f));
            Assert.Equal(1, posted.state);
            Assert.Equal("changepassword", posted.msg);
            Assert.Same(RallaLia.UI.ContextDefine.page_Home, cm.ActiveContext);
            Assert.Equal("13500000005", PluginDataManager.GetInstance().userInfo.mobile);

            // The old password must now be refused by the server.
            cm.Show(RallaLia.UI.ContextDefine.panel_UserLogin);
            PlayerLoop.RunFrames(2);
            UserLoginView login = cm.GetViewByContext(RallaLia.UI.ContextDefine.panel_UserLogin) as UserLoginView;
            login.username.text = "13500000005";
            login.password.text = "old_pw5";
            Click(login.loginBtn);
            Assert.True(PlayerLoop.RunUntil(() => login.stateshow.text == "username or password error", 5f));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, observer);
            PluginDataManager.GetInstance().userInfo = null;
        }
    }
}
