/*
 * Base view for phone-number flows such as code login and registration. Start wires the login
 * button and the keyboard's enter key to OnLoginBtnClick, dims both buttons, and points the
 * keyboard at the phone box in number-only mode. Subclasses then fill the SendMsg and
 * RegisterAndMsgLogin delegates. Sending a code dims its button, and a successful send starts a
 * 59-second countdown that re-enables the button if the phone number is still valid. Login results
 * arrive through NotificationCenter and become status text, and SetStateShow records a TextState
 * for two known format errors.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using RallaLia.UI;

/// <summary>
/// 立即登录界面 
/// </summary>
public class ViewUIInteract : CurrentView
{
    public Button loginBtn;
    public static ViewUIInteract _instance;
    public GameObject sendSafeCodeBtn;

    public InputField username, password;

    public Text stateshow;
    /// <summary>
    /// Enter key of the shared keyboard, so it also submits this view.
    /// </summary>
    Button enterKey;
    public GameObject redRectangle;//红框提示
    Text timetext;

   
    public KeyboardManager_new keyboard;
    public TextMark textmark;
    [HideInInspector]
    public TextState state;
    [HideInInspector]
    public bool WithTimeLimit = false;


    public string viewtitle = "";

    public Action SendMsg;

    public Action RegisterAndMsgLogin;
    public void goToLogin()
    {
        Singleton<ContextManager>.Instance.ReplaceView(ContextDefine.panel_UserLogin);
    }
    public override bool WithinTimeLimit()
    {
        return WithTimeLimit;
    }
    public override TextState GetState()
    {
        return state;
    }
    public override string GetViewTitle()
    {
        return viewtitle;
    }
    #region Life Circle
    public override void Start()
    {
        base.Start();
        _instance = this;

        loginBtn.onClick.AddListener(OnLoginBtnClick);
        // This must come before the LightButtons calls below, which use enterKey.
        enterKey = KeyboardManager_new._instance.enterKeyobj.GetComponent<Button>();
        enterKey.onClick.AddListener(OnLoginBtnClick);

        LightButtons(ButtonName.NextStep, false);
        LightButtons(ButtonName.SendSafeCode, false);
        SetStateShow(viewtitle, Color.white);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, SetStateShow1);
        KeyboardManager_new._instance.keyboardInputField = username;
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.OnlyNumber);
        // The countdown writes its seconds into this label, so it has to be set before any code is
        // sent.
        timetext = sendSafeCodeBtn.GetComponentInChildren<Text>();
        
    }
    #endregion




    #region 进入界面的时候 调整输入框的状态

    public override void OnEnter(BaseContext context)
    {
       
        
        base.OnEnter(context);
        
       
        blackballGloblaControl._instance.Show(true);
        
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        blackballGloblaControl._instance.Show(false);
    }
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        blackballGloblaControl._instance.Show(false);
    }
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        blackballGloblaControl._instance.Show(true);
        // Restores the shared keyboard and text-mark singletons, which another view may have
        // replaced while this one was paused.
        KeyboardManager_new._instance = keyboard;

        TextMark._instance = textmark;
    }
    #endregion






    #region 重写逻辑
    /// <summary>
    /// Success callback for the send-code request; it starts the resend countdown.
    /// </summary>
    protected void onsuceess()
    {
        Debug.Log("SendMsgToPhone success.");
        SetStateShow("验证码已发送，请查看手机短信", Color.white);
        SartCountDown();
    }
    protected void onRgiste(string token)
    {
        Debug.Log("下面走设置用户名密码……");
        // Opens the username-and-password panel, where a newly registered user picks credentials.
        Singleton<ContextManager>.Instance.Show(ContextDefine.panel_SetUsernameAndPassword);
    }
    protected void onFailed(string error)
    {
        SetStateShow(error, Color.red);
    }
    #endregion





    //主要的点亮函数根据按钮名称点亮按钮
    public override void LightButtons(ButtonName buttonName, bool light)
    {

        // NextStep switches the login button and the enter key together. SendSafeCode switches
        // only the send-code button. Other names do nothing. Disabling the Button component blocks
        // clicks, while the colours show the state.
        switch (buttonName)
        {
            case ButtonName.NextStep:
                {
                    if (light)
                    {
                        loginBtn.enabled = true;
                        enterKey.enabled = true;
                        //是否开启Raycast target
                        loginBtn.GetComponent<Image>().color = new Color(97.0f / 255, 195.0f / 255, 234.0f / 255);//setPasswordbtn
                        loginBtn.GetComponentInChildren<Text>().color = Color.white;//name
                        UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = new Color(97.0f / 255, 195.0f / 255, 234.0f / 255);//d底部
                    }
                    else
                    {
                        loginBtn.enabled = false;
                        enterKey.enabled = false;
                        //是否开启Raycast target
                        loginBtn.GetComponent<Image>().color = ColorDefine.backColor;//setPasswordbtn
                        loginBtn.GetComponentInChildren<Text>().color = ColorDefine.TransparentWhiteColor;//name
                        UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = ColorDefine.backColor;//d底部
                    }
                }
                break;
            case ButtonName.SendSafeCode:
                {
                    if (light)
                    {
                        sendSafeCodeBtn.GetComponent<Button>().enabled = true;
                        sendSafeCodeBtn.GetComponentInChildren<Text>().color = Color.white;//name
                        sendSafeCodeBtn.GetComponent<Image>().color = new Color(97.0f / 255, 195.0f / 255, 234.0f / 255);//name
                    }
                    else
                    {
                        sendSafeCodeBtn.GetComponent<Image>().color = ColorDefine.backColor;//name
                        sendSafeCodeBtn.GetComponentInChildren<Text>().color = ColorDefine.TransparentWhiteColor;//name
                        //是否开启Raycast target
                        sendSafeCodeBtn.GetComponent<Button>().enabled = false;//setPasswordbtn
                    }
                }
                break;
            default:
                break;

        }

    }



    #region 按钮事件跳转
    //返回按钮

    public void OnBackBtnClick()
    {
        Singleton<ContextManager>.Instance.OnBack();
    }
    /// <summary>
    /// 立即登录按钮事件
    /// </summary>
    void OnLoginBtnClick()
    {

        // Both static field controls must report valid input before the subclass's delegate runs.
        // The && skips the code check when the phone check fails.
        if (InputTextControl_phoneNum._instance.PhoneNumberCheck() && InputTextControl_safeWord._instance.ValidSafeCodeCheck())
        {
            RegisterAndMsgLogin();

        }
    }



    /// <summary>
    /// 获取验证码
    /// </summary>
    public void GetPhoneMsgBtnClicked()
    {
        SendMsg();
        // The send button is dimmed right away, so a code cannot be requested twice while the
        // request is pending.
        SetStateShow("请稍后…", Color.white);
        LightButtons(ButtonName.SendSafeCode, false);
    }
    #endregion






    #region 倒计时执行
    public void SartCountDown()
    {
        StartCoroutine(OneMinCountDown());
    }
    IEnumerator OneMinCountDown()
    {
        WithTimeLimit = true;
        // Starting at 59, each pass shows the count, waits one real-time second (unaffected by
        // timeScale), then decrements. Example: the label runs 59 S to 1 S, and after the last
        // wait it returns to its default text. s then reaches 0 and the loop ends, about 59
        // seconds in all.
        int s = 59;
        while (s > 0)
        {
            timetext.text =  s + " S";
            yield return new WaitForSecondsRealtime(1.0f);
            if (s == 1)
            {
                timetext.text = "获取安全码";
                // The send button comes back only if the phone box is still valid at that moment.
                if (InputTextControl_phoneNum._instance.PhoneNumberCheck())
                {
                    LightButtons(ButtonName.SendSafeCode, true);
                }
              
            }
            s--;
        }
        WithTimeLimit = false;
    
    }
    #endregion




    public void SetStateShow1(object logining)
    {
        LoginResultMsg loginstate = logining as LoginResultMsg;
        // State 1 means success and 104 a wrong code. Any other state shows the server's message
        // in red.
        if (loginstate.state == 1)
        {
            SetStateShow("登录成功", Color.white);
        }
        else if (loginstate.state == 104)
        {
            SetStateShow("验证码输入错误", Color.red);
        }
        else
        {
            SetStateShow(loginstate.msg, Color.red);

        }
    }

    public override void SetStateShow(string str,Color color)
    {
        // The red box is hidden on every call and shown again only for the phone-format error.
        redRectangle.SetActive(false);
        stateshow.color = color;
        stateshow.text = str;
        // state is chosen by exact message text, so callers must pass these strings unchanged. Any
        // other message leaves state as it was.
        if (str == "手机号格式有误")
        {
            state = TextState.IlegalPhoneNumber;
            redRectangle.SetActive(true);
        }
        else if(str=="安全码格式不正确")
        {
            state = TextState.IlegalSafeCode;
                
        }
       
    }

    private void OnDestroy()
    {
        // Removes the observer added in Start, so login results are not delivered to a destroyed
        // view.
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOGIN_RESULT, SetStateShow1);
    }
}
