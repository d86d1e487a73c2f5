/*
 * Handles the phone number box. It checks the format with a regular expression and lights the
 * send-code button once the number is complete and the view's time limit has passed. Click
 * switches the keyboard to digits only and caps input at 11.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using UnityEngine.UI;
/// <summary>
/// 手机号输入框
/// </summary>
public class InputTextControl_phoneNum : InputTextControlBase, IPointerClickHandler
{
    public static InputTextControl_phoneNum _instance = null;
    public const int LegalUserLength = 11;
    public GameObject getSafeCodeBtn;

    public void Start()
    {
        base.Start();
        _instance = this;
        inputField.onValueChanged.AddListener(OnTextChange);
    }
    /// <summary>
    /// 查看手机号是否符合格式
    /// </summary>
    /// <returns></returns>
    public bool PhoneNumberCheck()
    {
        // Matches one or more 1s, one or more of 3, 5, 7, 8 or comma, then nine digits, with no
        // end anchor. For example, "13812345678" matches as 1, 3, 812345678. A failed check also
        // sets a red status.
        bool b = Regex.IsMatch(inputField.text, @"^[1]+[3,5,7,8]+\d{9}");//11位数,输入的电话是否为正确的数字格式
        if (b == false)
        {
            currentView.SetStateShow("手机号格式有误", Color.red);
        }
        return b;
    }
    public void OnTextChange(string s)
    {
        base.OnTextChange(s);
        LightButtonCheck();
    }
    private void LightButtonCheck()
    {
        bool a1 = false;
        if (inputField.text.Length == LegalUserLength)
        {
            // The button lights only for exactly 11 characters, a valid format and no running
            // countdown.
            if (PhoneNumberCheck() && !currentView.WithinTimeLimit()) a1 = true;
        }
        currentView.LightButtons(ButtonName.SendSafeCode, a1);
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (currentView.GetState() == TextState.IlegalPhoneNumber)
        {
            currentView.SetStateShow(currentView.GetViewTitle(), Color.white);
        }

        //显示键盘的中间部分代码
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.OnlyNumber);

        KeyboardManager_new._instance.MaxInputLength = LegalUserLength;
    }
}
