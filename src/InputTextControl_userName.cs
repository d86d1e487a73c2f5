/*
 * Phone-number box for the login view, kept as a static instance so other code can query it. Every
 * text change toggles the clear button, moves the text mark when the length changes, and decides
 * again whether the login buttons light. Lighting needs exactly 11 characters that match the phone
 * pattern, plus a password at least as long as the password control's minimum. Clicking the box
 * clears any error, points the shared keyboard at it in number-only mode and caps input at 11.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class InputTextControl_userName : MonoBehaviour,IPointerClickHandler
{
    public GameObject deleteicon;
    public InputField inputField;
    public GameObject redRectangle;//红框提示
    public static InputTextControl_userName _instance;
    public const int LegalUserLength = 11;
    int lenth=0;
    // Use this for initialization
    void Start()
    {
        _instance = this;
        // Replaces any inspector-assigned field with the InputField on this same object.
        inputField = GetComponent<InputField>();
        deleteicon.GetComponent<Button>().onClick.AddListener(OndeltebtnClick);
        deleteicon.SetActive(false);
        inputField.onValueChanged.AddListener(OnTextChange);
        redRectangle.SetActive(false);
        gameObject.GetComponent<Image>().color = new Color(89.0f / 255, 93.0f / 255, 192.0f / 255);
        // The keyboard is shared with other views that set their own limits, so the cap is set
        // here and again on every click.
        KeyboardManager_new._instance.MaxInputLength = LegalUserLength;
    }
    protected void OnInputFieldChanged(InputField ex ,InputField value)
    {
        if (ex)
        {
            ex.gameObject.GetComponent<Image>().color = ColorDefine.backColor;
        }
        value.gameObject.GetComponent<Image>().color = new Color(89.0f / 255, 93.0f / 255, 192.0f / 255);
    }
    void OndeltebtnClick()
    {
        inputField.text = "";
    }
    public bool PhoneNumberCheck()
    {
       
            // Matches from the start of the text: one or more 1s, then one or more characters from
            // the class [3,5,7,8], then nine digits. For example, 13000000000 passes as 1, 3 and
            // nine zeros. Besides returning the result, it shows or hides the red box and sets the
            // login status text.
            bool isPhoneNumber = System.Text.RegularExpressions.Regex.IsMatch(inputField.text, @"^[1]+[3,5,7,8]+\d{9}");
            if (!isPhoneNumber)
            {
                redRectangle.SetActive(true);
                UserLoginView._instance.SetStateShow("手机号格式有误", Color.red);
            }
            else
            {
                redRectangle.SetActive(false);
                UserLoginView._instance.SetStateShow("登录", Color.white);
            }

            return isPhoneNumber;
    }
    void OnTextChange(string s)
    {
       
        if (inputField.text == "")
        {
            deleteicon.SetActive(false);
        }
        else
        {
            deleteicon.SetActive(true);
        }
        LightButtonCheck();
        if (s.Length != lenth)
        {
            TextMark._instance.markMove();
            lenth = s.Length;
        }
    }

    /// <summary>
    /// 点亮登录按钮
    /// </summary>
    void LightButtonCheck()
    {
        bool light = false;
        // PhoneNumberCheck is reached only at exactly 11 characters, so its red box and error text
        // do not appear while the number is still being typed.
        if (inputField.text.Length == LegalUserLength)
        {
            if (PhoneNumberCheck())
            {
                // Reads the password box through its static instance, so both fields must be valid
                // before the button lights.
                if (InputTextControl_password._instance.inputField.text.Length >= InputTextControl_password.LegalMinPasswordLength)
                {
                    light = true;
                }
            }
        }
        UserLoginView._instance.LightButtons(light);
    }
    /// <summary>
    /// 被点击的时候
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clears any earlier format error as soon as the box is tapped again.
        redRectangle.SetActive(false);
        UserLoginView._instance.SetStateShow("登录", Color.white);
        if (KeyboardManager_new._instance.keyboardInputField != this.inputField)
        {
            OnInputFieldChanged(KeyboardManager_new._instance.keyboardInputField,this.inputField);
            KeyboardManager_new._instance.keyboardInputField = this.inputField;
        }
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.OnlyNumber);
        KeyboardManager_new._instance.HideKeyboardANDSetCenter(false, 41.0f);
        TextMark._instance.SetMark(this.transform.localPosition.y, inputField.textComponent);
        KeyboardManager_new._instance.MaxInputLength = LegalUserLength;
    }
}
