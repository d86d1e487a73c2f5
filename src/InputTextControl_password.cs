/*
 * Controls the password box on the user login view. It shows a clear button when the box has text,
 * moves the text mark on length changes, and lights the login view's button once both fields look
 * complete. On click it becomes the keyboard's target, runs the phone number check on the user
 * name box, switches to the normal layout and caps input at LegalMaxPasswordLength.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 密码输入框
/// </summary>
public class InputTextControl_password : MonoBehaviour, IPointerClickHandler
{
    public InputField inputField;
    public GameObject deleteicon;
    /// <summary>
    /// LightButtonCheck tests only the minimum; the maximum is enforced through the keyboard's
    /// MaxInputLength on click.
    /// </summary>
    public const int LegalMinPasswordLength = 6;
    public const int LegalMaxPasswordLength = 20;
    public static InputTextControl_password _instance = null;
    private int lenth = 0;
    // Use this for initialization
    protected void Start()
    {
        _instance = this;
        // inputField is taken from this GameObject, replacing any value assigned in the inspector.
        inputField = GetComponent<InputField>();
        //清空输入框的红叉点击事件
        deleteicon.GetComponent<Button>().onClick.AddListener(OndeltebtnClick);
        //默认隐藏清除按钮
        deleteicon.SetActive(false);
        //添加输入值改变，来显示或者隐藏清除按钮
        inputField.onValueChanged.AddListener(OnTextChange);
        // The box starts in the unselected colour.
        gameObject.GetComponent<Image>().color = ColorDefine.backColor;
    }


    //当按下确定按钮时，输入框变色
    //  ex//之前的inputfield ，value当前的inputfield 
    protected void OnInputFieldChanged(InputField ex, InputField value)
    {
        // ex is null when nothing was selected before; then only the new field changes colour.
        if (ex)
        {
            ex.gameObject.GetComponent<Image>().color = ColorDefine.backColor;
        }
        // 高亮显示 
        value.gameObject.GetComponent<Image>().color = new Color(0.34901962f, 0.3647059f, 0.7529412f, 1f);
    }

    /**
     * 清除掉输入框的内容
     */
    void OndeltebtnClick()
    {
        inputField.text = "";

    }
    /**
     *输入值改变，来显示或者隐藏清除按钮
     */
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

        //判断button1是否要高亮显示
        LightButtonCheck();

        //显示mark的移动
        if (s.Length != lenth)
        {
            TextMark._instance.markMove();
            lenth = s.Length;
        }
    }


    //改变下一步按钮的是否高亮显示
    private void LightButtonCheck()
    {
        bool b1 = false;//下一步 按钮是否高亮

        // Both conditions must hold: at least 6 password characters and a user name of exactly
        // LegalUserLength. For example, a 5-character password keeps the button dark whatever the
        // user name is.
        if (inputField.text.Length >= LegalMinPasswordLength)
        {
            if (InputTextControl_userName._instance.inputField.text.Length == InputTextControl_userName.LegalUserLength)
            {
                b1 = true;
            }
        }
        // Also called with false, so shortening the password dims a lit button again.
        UserLoginView._instance.LightButtons(b1);
    }
    /// <summary>
    /// 当鼠标点击InputField的时候，输入框变色，键盘放在视线正中
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        //对键盘的操作和动画，将键盘放在视线正中
        KeyboardManager_new._instance.HideKeyboardANDSetCenter(false, 41f);

        //更改输入框颜色
        if (KeyboardManager_new._instance.keyboardInputField != inputField)
        {

            OnInputFieldChanged(KeyboardManager_new._instance.keyboardInputField, inputField);
            //更改当前选中的excelinputfield
            KeyboardManager_new._instance.keyboardInputField = inputField;

        }
        // The user name check runs every time the password box is clicked.
        InputTextControl_userName._instance.PhoneNumberCheck();
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.Normal);

        KeyboardManager_new._instance.MaxInputLength = LegalMaxPasswordLength;

        TextMark._instance.SetMark(transform.localPosition.y, inputField.textComponent);

    }
}
