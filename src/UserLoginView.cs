/*
 * Login screen that sends the entered phone number and password through the shared login HTTP
 * request and shows progress and results in a status text. Start wires the login and keyboard
 * enter buttons, leaves them disabled, and subscribes SetStateShow1 to login results. A result
 * state of 109 runs lockcontrol, which keeps a per-user failure count and timestamp in PlayerPref
 * storage and, after enough failures on the same day, blocks login attempts for loginLockTime
 * seconds.
 */
using System.Globalization;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;

public class UserLoginView : UITransitionView_enableRightpart
{
    private int loginFailIndex = 0;
    /// <summary>
    /// With the default 10, stored counts below 9 are advanced, and the failure that finds 9 stored
    /// triggers the lock instead.
    /// </summary>
    public int inputInfoWrongLimit = 10;
    /// <summary>
    /// Lock duration in seconds, passed to Invoke; 600 is ten minutes, matching the lock message.
    /// </summary>
    public float loginLockTime = 600f;
    /// <summary>
    /// Set by lockcontrol and cleared by RealseLock; while true, OnLoginBtnClick only shows the
    /// lock message.
    /// </summary>
    private bool lockTheLoginButton = false;
    public Button loginBtn;
    public static UserLoginView _instance;
    public InputField username, password;
    public Text stateshow;
    private Button enterKey;

    [Space(20f)]
    PlayerPref loginFailCount;
    PlayerPref logininfor;
    public KeyboardManager_new keyboard;
    public TextMark textmark;
    public Transform trans1;
    public Transform trans2;

    public void Start()
    {
        _instance = this;
        // The on-screen keyboard's enter key runs the same handler as the login button.
        loginBtn.onClick.AddListener(OnLoginBtnClick);
        enterKey = KeyboardManager_new._instance.enterKeyobj.GetComponent<Button>();
        enterKey.onClick.AddListener(OnLoginBtnClick);
        LightButtons(false);
        SetStateShow("登录", Color.white);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, SetStateShow1);
        // The shared keyboard is switched to digits only and aimed at the username field, which
        // holds a phone number.
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.OnlyNumber);
        KeyboardManager_new._instance.keyboardInputField = username;

        loginFailCount = new PlayerPref("loginFailCount");
        logininfor = new PlayerPref("logininfor");
    }
    public override void OnEnter(BaseContext context)
    {
        Debug.Log("Userloginview onenter");
        base.OnEnter(context);

        if (blackballGloblaControl._instance != null)
            blackballGloblaControl._instance.Show(true);
    }
    public override void OnExit(BaseContext context)
    {
        Debug.Log("User LoginView OnEXIT");
        base.OnExit(context);
        if (blackballGloblaControl._instance != null)
            blackballGloblaControl._instance.Show(false);
    }

    public override void OnPause(BaseContext context)
    {
        fInDuration = 0.1f;
        Debug.Log("userloginview on pause ,RESET ALL CONTENT IN USERLOING");
        base.OnPause(context);

        blackballGloblaControl._instance.Show(false);
    }
    public override void OnResume(BaseContext context)
    {
        fInDuration = 0.1f;
        base.OnResume(context);

        blackballGloblaControl._instance.Show(true);

        // Resuming reassigns the static keyboard and text-mark instances to this view's components
        // and resets both message-login labels to their unhovered look.
        KeyboardManager_new._instance = keyboard;
        TextMark._instance = textmark;
        MsgLoginBtnOnExit(trans1);
        MsgLoginBtnOnExit(trans2);


    }
    public void GoToRegister()
    {
        Singleton<ContextManager>.Instance.ReplaceView(ContextDefine.panel_Registe);
    }

    public void LightButtons(bool light)
    {
        if (light)
        {
            // These fractions equal ColorDefine.blueColor, that is 97, 195 and 234 over 255.
            loginBtn.GetComponent<Image>().color = new Color(0.38039216f, 0.7647059f, 0.91764706f, 1f);
            loginBtn.GetComponentInChildren<Text>().color = Color.white;
            UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = new Color(0.38039216f, 0.7647059f, 0.91764706f, 1f);

            loginBtn.enabled = true;
            enterKey.enabled = true;

        }
        else
        {
            loginBtn.enabled = false;
            enterKey.enabled = false;

            loginBtn.GetComponent<Image>().color = ColorDefine.backColor;
            loginBtn.GetComponentInChildren<Text>().color = ColorDefine.TransparentWhiteColor;
            UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = ColorDefine.backColor;
        }


    }

    public void OnBackBtnClick()
    {
        Singleton<ContextManager>.Instance.OnBack();

    }

    void OnLoginBtnClick()
    {

        if (lockTheLoginButton)
        {
            SetStateShow("登录次数过于频繁，请10分钟后再试", Color.red);
            return;
        }
        // The request is sent only if the username input control's phone-number check passes.
        if (!InputTextControl_userName._instance.PhoneNumberCheck())
        {
            return;
        }
        Debug.Log("HttpUserLogin SendRequest");
        HttpUserLogin.SendData sendData = new HttpUserLogin.SendData();
        sendData.username = username.text;
        sendData.password = password.text;
        sendData.device_id = PluginInterface.getDeviceToken();
        sendData.from = "rallaLia";
        // The request data is stored on the shared HttpUserLogin instance before SendRequest is
        // called.
        HttpUserLogin.GetInstance().m_stSendData = sendData;

        HttpUserLogin.GetInstance().UserLoginMark = "UserLogin";

        HttpUserLogin.GetInstance().SendRequest(false);
        SetStateShow("登录中…", Color.white);



    }

	public void MsgLoginBtnClicked(){
        Singleton<ContextManager>.Instance.Show(ContextDefine.panel_UserLoginByMsg);
        MsgLoginBtnOnExit(trans1);
        MsgLoginBtnOnExit(trans2);


	}

    public void MsgLoginBtnOnEnter(Transform trans)
    {
        Text text = trans.GetComponent<Text>();
        text.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        text.color = ColorDefine.blueColor;

    }
    public void MsgLoginBtnOnExit(Transform trans)
    {
        Text text = trans.GetComponent<Text>();
        text.transform.localScale = new Vector3(1, 1, 1);
        text.color = ColorDefine.TransparentWhiteColor2;
     
    }

    public void ForgetPasswordClicked()
    {
        Singleton<ContextManager>.Instance.Show(ContextDefine.panel_ResetPassword_SendSMS);

    }

    public void SetStateShow1(object logining)
    {
        LoginResultMsg loginMsg = logining as LoginResultMsg;
        // State 1 is success; any other state shows the returned message in red.
        if (loginMsg.state == 1)
        {
            SetStateShow("登录成功", Color.white);
  
                Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "登录成功",2);
        }
        else
        {

            SetStateShow(loginMsg.msg, Color.red);

        }
        // Checked separately, so state 109 also shows its message before the failure counter runs.
        if (loginMsg.state == 109)
        {
            lockcontrol();
        }


    }
    void lockcontrol()
    {
        Debug.Log("into LockControl");
        int count = loginFailCount.GetInt(username.text);
        Debug.Log("<color=yellow>count</color>" + count.ToString());
        string loginFailDate = loginFailCount.GetString(username.text + "time");
        System.DateTime nowTime = System.DateTime.Now;
        System.DateTime olderTime = nowTime;
        // If parsing fails, TryParseExact sets olderTime to DateTime.MinValue, so the date check
        // below treats the failure as a new day.
        if (loginFailDate != "" || loginFailDate.Length > 8)
        {
            System.DateTime.TryParseExact(loginFailDate, new string[] { "MM/ dd / yyyy HH: mm:ss", "MM / dd / yyyy HH: mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out olderTime);
        }
        // Only the calendar date is compared: a failure stored at 23:59 and one at 00:01 the next
        // day count as different days.
        if (nowTime.Year == olderTime.Year && nowTime.Month == olderTime.Month && nowTime.Day == olderTime.Day)
        {
            if (count < inputInfoWrongLimit - 1)
            {
                // The stored count is advanced by one. Example: a stored 5 becomes 6.
                loginFailIndex = count + 1;
                loginFailCount.SetInt(username.text, loginFailIndex);
                loginFailCount.Save();
                loginFailCount.SetString(username.text + "time", System.DateTime.Now.ToString("MM/ dd / yyyy HH: mm:ss", CultureInfo.InvariantCulture));
            }
            else
            {
                // Reaching the limit resets the stored count to 0 and schedules RealseLock by name
                // after loginLockTime seconds.
                lockTheLoginButton = true;
                loginFailIndex = 0;
                loginFailCount.SetInt(username.text, loginFailIndex);
                loginFailCount.Save();

                StopAllCoroutines();
                Invoke("RealseLock", loginLockTime);
            }
        }
        else
        {

            // A failure on a new day starts the count over at 1 and stamps the current time.
            loginFailIndex = 0;
            loginFailIndex++;
            loginFailCount.SetInt(username.text, loginFailIndex);
            loginFailCount.SetString(username.text + "time", System.DateTime.Now.ToString("MM / dd / yyyy HH: mm:ss", CultureInfo.InvariantCulture));


        }

    }


    void RealseLock()
    {
        lockTheLoginButton = false;
    }



    public void SetStateShow(string str, Color color)
    {
        stateshow.color = color;
        stateshow.text = str;
    }



    void OnDestroy()
    {
        // Removes the same method that Start registered, so the notification center no longer
        // calls into this destroyed view.
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, SetStateShow1);
    }

}
