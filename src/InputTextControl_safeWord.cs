/*
 * Handles the verification code box. It checks that the text is all digits and six characters
 * long, reports format errors through the current view, and lights the next-step and send-code
 * buttons. Each text change re-evaluates both buttons, which also reruns the phone number check on
 * InputTextControl_phoneNum. Click clears a stale safe code error, switches the keyboard to digits
 * and caps input at six.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 验证码/安全码输入框InputTextControl
/// </summary>
public class InputTextControl_safeWord : InputTextControlBase, IPointerClickHandler
{
    public static InputTextControl_safeWord _instance = null;

    public const int LegalSafeWordLength = 6;

    public void Start()
    {
        base.Start();
        _instance = this;
        inputField.onValueChanged.AddListener(OnTextChange);
        gameObject.GetComponent<Image>().color = ColorDefine.backColor;
    }

    //  ex//之前的inputfield ，value当前的inputfield 
    protected void OnInputFieldChanged(InputField ex, InputField value)
    {
        if (ex)
        {
            ex.gameObject.GetComponent<Image>().color = ColorDefine.backColor;
        }
        // 高亮显示 
        value.gameObject.GetComponent<Image>().color = new Color(0.34901962f, 0.3647059f, 0.7529412f, 1f);
    }


    void OndeltebtnClick()
    {
        inputField.text = "";
    }

    public void OnTextChange(string s)
    {
        base.OnTextChange(s);
        // Empty text also fails StrIsInt, so clearing the box shows the red format message.
        if (!StrIsInt(inputField.text))
        {
            currentView.SetStateShow("安全码格式不正确", Color.red);
        }
        else
        {
            if (inputField.text.Length > LegalSafeWordLength)
            {
                currentView.SetStateShow("安全码格式不正确", Color.red);
            }
            else if (inputField.text.Length < LegalSafeWordLength)
            {
                // Shorter input clears the message only in the IlegalSafeCode state; exactly six
                // digits leave the status as it is.
                if (currentView.GetState() == TextState.IlegalSafeCode)
                    currentView.SetStateShow(currentView.GetViewTitle(), Color.white);
            }
        }
        bool a1 = false;//提交安全码   下一步 按钮是否高亮
        bool a2 = false;//立刻发送安全码   下一步 按钮是否高亮
        // The phone check runs after the messages above, so an invalid phone number replaces them
        // with its own red status.
        if (ValidSafeCodeCheck() && InputTextControl_phoneNum._instance.PhoneNumberCheck())//不可见和点击状态
        {
            a1 = true;
        }
        // Send-code depends only on the phone number and the countdown, not on the code typed
        // here.
        if (InputTextControl_phoneNum._instance.PhoneNumberCheck() && !currentView.WithinTimeLimit())
        {
            a2 = true;
        }
        currentView.LightButtons(ButtonName.NextStep, a1);

        currentView.LightButtons(ButtonName.SendSafeCode, a2);
    }

    /// <summary>
    /// 检查安全码是否合法
    /// </summary>
    public bool ValidSafeCodeCheck()
    {
        bool b = false;
        if (inputField.text.Length == LegalSafeWordLength && StrIsInt(inputField.text))
        {
            b = true;
        }
        return b;
    }

    /// <summary>
    /// 判断输入字符串是不是全部为数字
    /// </summary>
    public static bool StrIsInt(string Str)
    {
        bool b = true;
        if (Str == "")
        {
            b = false;
        }
        else
        {
            for (int i = 0; i < Str.Length; i++)
            {
                // char.IsNumber accepts any Unicode numeric character, such as fullwidth digits,
                // not only 0-9. For example, "12a456" stops at index 2 and returns false.
                if (char.IsNumber(Str, i) == false)
                {
                    b = false;
                    break;
                }
            }
        }

        return b;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (currentView.GetState() == TextState.IlegalSafeCode)
        {
            currentView.SetStateShow(currentView.GetViewTitle(), Color.white);
        }
        // The phone number is rechecked on each click, which may show its format error.
        InputTextControl_phoneNum._instance.PhoneNumberCheck();
        //显示键盘的中间部分代码
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.OnlyNumber);

        KeyboardManager_new._instance.MaxInputLength = LegalSafeWordLength;
    }
}
