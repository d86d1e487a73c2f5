/*
 * Handles the exchange-code input field: a click points the shared on-screen keyboard at this
 * field, centres it and places the text mark, while every text change toggles the clear icon,
 * updates the next-button highlight and moves the mark. Start wires these listeners and caps
 * keyboard input at LegalLength.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 兑换码输入框InputTextControl
/// </summary>
public class InputTextControl_exchangeCode : MonoBehaviour, IPointerClickHandler
{
    public static InputTextControl_exchangeCode _instance = null;
    public InputField inputField;
    public GameObject deleteicon;
    public const int LegalLength = 6;
    /// <summary>
    /// Last seen text length; the mark moves only when a new value's length differs from it.
    /// </summary>
    private int lenth = 0;
    // Use this for initialization
    void Start()
    {
        _instance = this;
        inputField = GetComponent<InputField>();
        //清空输入框的红叉点击事件
        deleteicon.GetComponent<Button>().onClick.AddListener(OndeltebtnClick);
        //默认隐藏清除按钮
        deleteicon.SetActive(false);
        //添加输入值改变，来显示或者隐藏清除按钮
        inputField.onValueChanged.AddListener(OnTextChange);
        KeyboardManager_new._instance.MaxInputLength = LegalLength;
    }

    /**
     * 清除掉输入框的内容
     */
    void OndeltebtnClick()
    {
        // Setting the text fires onValueChanged, so OnTextChange then hides the clear icon.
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

        // Only exactly six characters light the next button; any other length also blanks the
        // state text in white.
        if (inputField.text.Length == LegalLength)
        {
            b1 = true;
        }
        else
        {
          ExchangeCodeInputView._instance.SetStateShow(" ", Color.white);
        }
        ExchangeCodeInputView._instance.LightButtons(b1);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Assigned before showing the keyboard so typed keys go into this field.
        KeyboardManager_new._instance.keyboardInputField = inputField;
        //对键盘的操作和动画，将键盘放在视线正中
        KeyboardManager_new._instance.HideKeyboardANDSetCenter(false, 41f);
        KeyboardManager_new._instance.gameObject.GetComponent<CanvasGroup>().alpha = 1;
        KeyboardManager_new._instance.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;

        //显示mark的移动的开始点

        TextMark._instance.SetMark(transform.localPosition.y, inputField.textComponent);
    }

}
