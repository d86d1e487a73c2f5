/*
 * Drives a screen where the user types a new password twice and submits it with a code received on
 * entry. OnEnter pulls that code and a phone number from the context bundle. Each field's change
 * handler runs the legality check and then lights or dims both the save button and the keyboard's
 * enter key. Either button runs the submit path, which validates again and hands the code and
 * password to the shared reset request. BackToLogin then logs in with the phone number and the new
 * password, and calls ContextManager.OnBack three times.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;
using UIController;
using Ionic.Zlib;

public class ChangePasswordView : CurrentView
{
    /// <summary>
    /// Assigned in Start, so it stays null until this view has started.
    /// </summary>
    public static ChangePasswordView _instance;
    public Button saveBtn;
    /// <summary>
    /// Filled in Start from the shared keyboard's enter key, so any inspector value would be
    /// overwritten.
    /// </summary>
    [HideInInspector]
    public Button enterKey;
    public InputField passwordUP;
    public InputField passwordDown;
    public Text stateshow;
    public KeyboardManager_new keyboard;
    public TextMark textmark;
    public string viewtitle = "";
    /// <summary>
    /// Each flag becomes true once its field has held a legal value; nothing in this class sets it
    /// back to false.
    /// </summary>
    bool uplegal = false;
    bool downlegal = false;
    /// <summary>
    /// Both come from the context bundle in OnEnter; submit refuses to send without safecode, and
    /// BackToLogin uses phoneNum as the login user name.
    /// </summary>
    string safecode = null;
    string phoneNum = null;


    public override string GetViewTitle()
    {
        return viewtitle;
    }

    /// <summary>
    /// Start reads KeyboardManager_new._instance, so the keyboard must have set that field first.
    /// MaxInputLength 20 is one above the 19-character limit in CheckPasswordIligal, so typing a
    /// 20th character makes the entry fail and dims the buttons.
    /// </summary>
    public void Start()
    {
        _instance = this;
        saveBtn.onClick.AddListener(OnLoginBtnClick);
        enterKey = KeyboardManager_new._instance.enterKeyobj.GetComponent<Button>();
        KeyboardManager_new._instance.MaxInputLength = 20;
        enterKey.onClick.AddListener(OnLoginBtnClick);
        passwordDown.onValueChanged.AddListener(ontextchangedDown);
        passwordUP.onValueChanged.AddListener(ontextchangedUP);
    }


    void ontextchangedDown(string str)
    {

        bool light = false;
        if (CheckPasswordIligal(str))//第一次输入的合法情况  
        {
            downlegal = true;
            // Light only when the changed text passes and both fields are equal, which means the
            // other field passes too: "abc_1" in both lights the buttons, while "abc_1" against
            // "abc_2" dims them.
            if (downlegal && uplegal && passwordDown.text == passwordUP.text)
            {
                light = true;
            }
        }
        LightButtons(ButtonName.NextStep, light);



    }

    /// <summary>
    /// Same rule as the handler above, run when the upper field changes.
    /// </summary>
    void ontextchangedUP(string str)
    {

        bool light = false;
        if (CheckPasswordIligal(str))//第二次输入的合法情况
        {
            uplegal = true;
            if (downlegal && uplegal && passwordDown.text == passwordUP.text)
            {

                light = true;
            }

        }
        LightButtons(ButtonName.NextStep, light);
    }

    /// <summary>
    /// Checks run in the order mismatch, empty, legality, so two empty fields report the empty
    /// message rather than a mismatch.
    /// </summary>
    public void OnLoginBtnClick()
    {
        if (passwordDown.text != passwordUP.text)
        {
            SetStateShow("两次输入密码不一致", Color.red);
        }
        else if (passwordUP.text == "")
        {
            SetStateShow("输入为空", Color.red);
        }
        else if (!CheckPasswordIligal(passwordUP.text))
        {
            SetStateShow("输入密码不合法！", Color.red);
        }
        else
        {
            SetStateShow("修改密码", Color.white);

            HttpResetPassword_Reset.ResetRequest SendData = new HttpResetPassword_Reset.ResetRequest();
            // The status text is already set when this guard returns, so a missing code leaves
            // that text showing and only the log records the failure.
            if (safecode == "" || safecode == null)
            {
                Debug.LogError("safecode is empty");
                return;
            }
            SendData.code = safecode;
            // passwordDown is sent; the mismatch check above guarantees it equals passwordUP here.
            SendData.password = passwordDown.text;
            // The data is placed on the shared instance before SendRequest is called, so these two
            // lines must stay in this order.
            HttpResetPassword_Reset.GetInstance().m_stSendData = SendData;
            HttpResetPassword_Reset.GetInstance().SendRequest(false);
        }
    }




    /// <summary>
    /// Passes only a length of 5 to 19 with at least two of three kinds: numbers, letters,
    /// underscore. Each counter is a flag set to 1, so the sum counts kinds, not characters. Other
    /// characters are ignored rather than rejected, and IsNumber and IsLetter accept any Unicode
    /// number or letter. "abcde" sums to 1 and fails; "ab!12" sums to 2 and passes.
    /// </summary>
    public bool CheckPasswordIligal(string str)
    {
        if (str == null || str.Length < 5 || str.Length > 19)
            return false;
        char[] allcharacter = str.ToCharArray();
        int numCount = 0;
        int letterCount = 0;
        int otherCount = 0;
        foreach (char character in allcharacter)
        {
            if (Char.IsNumber(character))
                numCount = 1;
            else if (Char.IsLetter(character))
                letterCount = 1;
            else if (character.Equals('_'))
                otherCount = 1;
        }
        if (otherCount + letterCount + numCount > 1)
            return true;
        else
            return false;

    }



    /// <summary>
    /// Both buttons switch together, so the enter key can't submit while save is dimmed. The lit
    /// branch uses a fixed color on the save button and on the enter key's "Imagecircle" child; the
    /// dim branch uses the ColorDefine colors.
    /// </summary>
    public override void LightButtons(ButtonName name, bool light)
    {
        if (light)
        {
            saveBtn.enabled = true;
            enterKey.enabled = true;
            saveBtn.GetComponent<Image>().color = new Color(0.38039216f, 0.7647059f, 0.91764706f, 1);
            saveBtn.GetComponentInChildren<Text>().color = Color.white;
            UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = new Color(0.38039216f, 0.7647059f, 0.91764706f, 1);
        }

        else
        {
            saveBtn.enabled = false;
            enterKey.enabled = false;
            saveBtn.GetComponent<Image>().color = ColorDefine.backColor;
            saveBtn.GetComponentInChildren<Text>().color = ColorDefine.TransparentWhiteColor;
            UnityAssisstant.GetChild(enterKey.gameObject, "Imagecircle").GetComponent<Image>().color = ColorDefine.backColor;
        }


    }

    public override void SetStateShow(string showtext, Color color)
    {
        stateshow.color = color;
        stateshow.text = showtext;
    }
    /// <summary>
    /// Relies on passwordDown still holding the submitted password and on phoneNum from OnEnter.
    /// UserLoginMark tags this login as coming from this flow. The three OnBack calls follow
    /// directly after the request is started.
    /// </summary>
    public void BackToLogin()
    {
        Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "修改成功", 2);

        Debug.Log("HttpUserLogin SendRequest");
        HttpUserLogin.SendData SendData = new HttpUserLogin.SendData();
        SendData.username = phoneNum;
        SendData.password = passwordDown.text;
        SendData.device_id = PluginInterface.getDeviceToken();
        SendData.from = "rallaLia";
        HttpUserLogin.GetInstance().m_stSendData = SendData;
        HttpUserLogin.GetInstance().UserLoginMark = "changepassword";
        HttpUserLogin.GetInstance().SendRequest(false);


        Singleton<ContextManager>.Instance.OnBack();

        Singleton<ContextManager>.Instance.OnBack();

        Singleton<ContextManager>.Instance.OnBack();
    }



    /// <summary>
    /// Must run before any submit: it fills safecode and phoneNum, and the as-casts leave them null
    /// if the bundle entries are missing or are not strings.
    /// </summary>
    public override void OnEnter(BaseContext context)
    {

        base.OnEnter(context);
        blackballGloblaControl._instance.Show(true);
        safecode = context.GetBundle(GlobalDefine.CONTEXT_BUNDLE_SAFECODE) as string;
        phoneNum = context.GetBundle(GlobalDefine.CONTEXT_BUNDLE_PHONENUM) as string;
        // Only whether the code arrived is logged, never its value.
        Debug.Log("The safecode is" + (string.IsNullOrEmpty(safecode) ? " empty" : " received"));


    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        blackballGloblaControl._instance.Show(false);
    }

    /// <summary>
    /// Points the shared keyboard and text-mark singletons back at this view's own instances when
    /// the view becomes current again.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        blackballGloblaControl._instance.Show(true);
        KeyboardManager_new._instance = keyboard;
        TextMark._instance = textmark;
    }

    public void OnBackBtnClick()
    {
        Singleton<ContextManager>.Instance.OnBack();

    }
}
