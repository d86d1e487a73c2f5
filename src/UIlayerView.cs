/*
 * Base view for choosing a username and password. Both inputs are validated on every change, and
 * the save button and the keyboard's enter key light only when both are legal. Either button sends
 * the pair through the resetUsernameAndPassword delegate, which a subclass assigns. After a
 * successful save, BackToLogin shows a success popup and calls userLogin. Entering, leaving and
 * resuming the view toggle a global overlay, and resuming points the shared keyboard and text-mark
 * singletons back at this view's own instances.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RallaLia.UI;
 



public class UIlayerView : CurrentView {

    public Button saveBtn;
    [HideInInspector]
    public Button enterKey;
    public InputField passwordUP, passwordDown;

    public Text stateshow;
    public KeyboardManager_new keyboard;
    public TextMark textmark;
    private string number = "";
    /// <summary>
    /// 安全码
    /// </summary>
    private string safecode = null;
    /// <summary>
    //手机号
    /// </summary>
    private string phoneNum = null;


    /// <summary>
    /// The change handlers set uplegal for the username box and downlegal for the password box.
    /// Each handler lights the button only when both are true.
    /// </summary>
    public bool uplegal = false;
    public bool downlegal = false;
    public static UIlayerView _instance;
    
    public string viewtitle = "";
    /// <summary>
    /// A subclass assigns this after base.Start. It is called with BackToLogin as the success
    /// callback.
    /// </summary>
    public Action<Action> resetUsernameAndPassword;

    public Action userLogin;
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        _instance = this;
        saveBtn.onClick.AddListener(OnLoginBtnClick);



        enterKey = KeyboardManager_new._instance.enterKeyobj.GetComponent<Button>();
        // The keyboard is shared across views, so the input limit for this view's fields is set
        // here.
        KeyboardManager_new._instance.MaxInputLength = 20;
        enterKey.onClick.AddListener(OnLoginBtnClick);
        passwordDown.onValueChanged.AddListener(ontextchangedDown);
        passwordUP.onValueChanged.AddListener(ontextchangedUP);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOGIN_RESULT, SetStateShow1);
    }
    public override string GetViewTitle()
    {
        return viewtitle;
    }
    void SetStateShow1(object x)
    {
        LoginResultMsg msg = x as LoginResultMsg;
        if (msg.state != 1)
        {
            SetStateShow(msg.msg,Color.red);
        }
    }
    void ontextchangedDown(string str)
    {

        bool light = false;
        downlegal = false;
        // Only lengths 6 to 18 can make the password legal. A length of exactly 19 leaves it
        // illegal without a message. A longer one shows an error and returns before the buttons
        // are updated, with downlegal already reset to false.
        if (str.Length > 5 && str.Length < 19)
        {
            if (CheckPasswordIligal(str))
            {
                downlegal = true;
            }
            if (downlegal && uplegal)
            {
                light = true;
            }
        }
        else if(str.Length > 19)
        {
            SetStateShow("密码输入不合法",Color.red);
           
            return;
        }

        LightButtons(ButtonName.NextStep, light);
    }
    void ontextchangedUP(string str)
    {

        bool light = false;
        uplegal = false;
        // The username needs 3 to 30 characters and must not start with vr_. The prefix case shows
        // an error and returns with uplegal already false.
        if (str.Length > 2 && str.Length < 31)
        {

            if (!str.StartsWith("vr_"))
            {
                uplegal = true;
            }
            else
            {
                SetStateShow("用户名输入不合法，不可以vr_开头！",Color.red);
                return;
            }

            if (uplegal && downlegal)
            {
                light = true;
            }
        }
        
        
        LightButtons(ButtonName.NextStep,light);
    }
    /// <summary>
    /// 向服务器发送数据 更改密码 跳转
    /// </summary>
    public void OnLoginBtnClick()
    {
        // Only the password rule is checked here. The username state is handled by the button
        // lighting.
        if (CheckPasswordIligal(passwordDown.text))
        {
            SetStateShow("设置用户名密码", Color.white);
            resetUsernameAndPassword(BackToLogin);
        }
        else
        {
            SetStateShow("密码输入不合法", Color.red);
        } 
}
    public bool CheckPasswordIligal(string str)
    {
        // Accepts 5 to 19 characters and needs at least two of three kinds: numeric characters,
        // letters and underscore. Other characters are ignored. Example: abc123 has a letter and a
        // digit, so 1 + 1 + 0 = 2 passes; abcdef scores 1 and fails.
        if (str==null||str.Length<5||str.Length>19)
        {
            return false;
        }
        char[] array = str.ToCharArray();

        int Number = 0;
        int Letter = 0;
        int symble = 0;


        foreach (char c in array)
        {
            if (Char.IsNumber(c))
            {
                Number = 1;
            }
            else if (Char.IsLetter(c))
            {
                Letter = 1;           
            }
            else if (c.Equals('_'))
            {
                symble = 1;
            }

        }
      
        if ((symble + Letter + Number) > 1)
            return true;
        return false;
    }
    /// <summary>
    /// 点亮按钮接口
    /// </summary>
    /// <param name="name"></param>
    /// <param name="light"></param>
    public override void LightButtons(ButtonName name, bool light)
    {
        if (light)
        {
            saveBtn.enabled = true;
            enterKey.enabled = true;
            //是否开启Raycast target
            saveBtn.GetComponent<Image>().color = new Color(97.0f / 255, 195.0f / 255, 234.0f / 255);//setPasswordbtn
            saveBtn.GetComponentInChildren<Text>().color = Color.white;//name
            UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = new Color(97.0f / 255, 195.0f / 255, 234.0f / 255);//d底部

        }
        else
        {
            saveBtn.enabled = false;
            enterKey.enabled = false;
            //是否开启Raycast target
            saveBtn.GetComponent<Image>().color = ColorDefine.backColor;//setPasswordbtn
            saveBtn.GetComponentInChildren<Text>().color = ColorDefine.TransparentWhiteColor;//name
            UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = ColorDefine.backColor;//d底部
        }
    }
    public override void SetStateShow(string showtext, Color color)
    {
        stateshow.color = color;
        stateshow.text = showtext;
      
    }


    #region 返回按钮处理逻辑

    public void BackToLogin()
    {
        // passwordUP holds the chosen username, which is shown highlighted in the success popup
        // before the login delegate runs.
        Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "恭喜你,<color=blue>" + passwordUP.text + "</color>注册成功", 2);//游客注册成功
        Debug.Log("HttpUserLogin SendRequest");
        userLogin();
    }

    /// <summary>
    /// 重写进入逻辑
    /// </summary>
    /// <param name="context"></param>
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        blackballGloblaControl._instance.Show(true);
        // as string yields null when the bundle entry is missing or not a string. The log reports
        // only whether a safecode arrived, never its value.
        safecode = context.GetBundle(RallaLia.GlobalDefine.CONTEXT_BUNDLE_SAFECODE) as string;
        phoneNum = context.GetBundle(RallaLia.GlobalDefine.CONTEXT_BUNDLE_PHONENUM) as string;

        Debug.Log("The safecode is" + (string.IsNullOrEmpty(safecode) ? " missing" : " received"));
    }
    /// <summary>
    /// 重写退出逻辑
    /// </summary>
    /// <param name="context"></param>
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        blackballGloblaControl._instance.Show(false);
    }
    /// <summary>
    /// 重写Resume
    /// </summary>
    /// <param name="context"></param>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        blackballGloblaControl._instance.Show(true);
        // Another view may have replaced these shared singletons while this one was paused, so
        // they are set back to this view's keyboard and text mark.
        KeyboardManager_new._instance = keyboard;
        TextMark._instance = textmark;
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void OnBackBtnClick()
    {
        Singleton<ContextManager>.Instance.OnBack();
    }

    #endregion
}
