/*
 * Controls a full soft keyboard: its shared caps and punctuation state, its switch between a full
 * layout and a numeric one, and showing or hiding it over the input box. Awake publishes the
 * component through _instance, which the key buttons use to read the flags, subscribe to
 * onCapsorPunctuationLockChangedEvent and reach keyboardInputField. HideKeyboardANDSetCenter hides
 * the keyboard by fading its CanvasGroup and keeps the object active, while ShowPanel and
 * HidePanel activate and deactivate the object itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 软键盘的布局控制和内部逻辑（全键盘）
/// </summary>
public class KeyboardManager_new : MonoBehaviour
{
    public static KeyboardManager_new _instance;

    [HideInInspector]
    public bool capsLockEnable = false;
    [HideInInspector]
    public bool punctuationEnable = false;

    [SerializeField]
    public InputField keyboardInputField;
    public GameObject enterKeyobj;
    public GameObject inputobj;
    public GameObject middlePart;
    public GameObject leftPart;
    public GameObject rightPart;
    /// <summary>
    /// A negative value means unlimited; otherwise keys stop appending once the field's text
    /// reaches this length.
    /// </summary>
    public int MaxInputLength = -1;

    /// <summary>
    /// Records which layout is applied, so TransformKeyboardShape only rearranges the parts when
    /// the requested type differs from the current one.
    /// </summary>
    private bool isNumberKeyboard = false;

    public delegate void OnCapsLockorPunctuationChanged();
    public event OnCapsLockorPunctuationChanged onCapsorPunctuationLockChangedEvent;

    void Awake()
    {
        _instance = this;
    }


    public void TransformKeyboardShape(KeyBoardType type)
    {
        // The numeric layout hides the middle part, moves the left and right parts to fixed local
        // positions and removes the whole keyboard's tilt; the Normal branch restores the parts
        // and tilts the keyboard 15 degrees on x. Any other type leaves the layout as it is.
        if (type == KeyBoardType.NumberOrSign && !isNumberKeyboard)
        {
            gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            middlePart.SetActive(false);
            leftPart.transform.localPosition = new Vector3(21.42f, 0, 0);
            leftPart.transform.localRotation = Quaternion.Euler(0f,0f,0f);
            rightPart.transform.localPosition = new Vector3(30.92f, 0, 0);
            rightPart.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            isNumberKeyboard = true;
        }
        else if (type == KeyBoardType.Normal && isNumberKeyboard)
        {
            middlePart.SetActive(true);
            leftPart.transform.localPosition = new Vector3(-220f, 0, 0);
            leftPart.transform.localRotation = Quaternion.Euler(0, 0, 0);
            rightPart.transform.localPosition = new Vector3(220f, 0, 0);
            rightPart.transform.localRotation = Quaternion.Euler(0, 0, 0);
            gameObject.transform.localRotation = Quaternion.Euler(15f, 0f, 0f);
            isNumberKeyboard = false;
        }
    }

    /// <summary>
    /// With center true, the input box moves to y 0 and the keyboard turns invisible and stops
    /// taking raycasts. Otherwise the box moves to resetPos, 41 by default, and the keyboard shows
    /// again. The box's x is read first so that only its y changes.
    /// </summary>
    public void HideKeyboardANDSetCenter(bool center,float resetPos = 41f)
    {
        float x = inputobj.GetComponent<RectTransform>().anchoredPosition.x;
        if (center)
        {
            inputobj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, 0);
            gameObject.GetComponent<CanvasGroup>().alpha = 0;
            gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        else
        {
            inputobj.GetComponent<RectTransform>().anchoredPosition = new Vector2(x, resetPos);
            gameObject.GetComponent<CanvasGroup>().alpha = 1;
            gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    public void OnCapsLockEnable()
    {
        if (capsLockEnable)
            capsLockEnable = false;
        else
            capsLockEnable = true;

        if (onCapsorPunctuationLockChangedEvent != null)
            onCapsorPunctuationLockChangedEvent();
    }

    //关闭键盘
    public void OnCloseKeyboard()
    {
        HideKeyboardANDSetCenter(true,0);
    }
      

    public void OnPunctuationButtonClick()
    {
        if (!punctuationEnable)
            punctuationEnable = true;
        else
            punctuationEnable = false;

        if (onCapsorPunctuationLockChangedEvent != null)
            onCapsorPunctuationLockChangedEvent();
    }

    public void OnBackSpaceClicked()
    {
        string temp = keyboardInputField.text;
        // Only an empty string skips the removal, because Substring on an empty string would be
        // given a length of -1.
        if (temp != "")
        {
            temp = temp.Substring(0, temp.Length-1);
            keyboardInputField.text = temp;
        }
    }

    /// <summary>
    /// 清空软键盘输入框内容
    /// </summary>
    public void ClearInputFieldText()
    {
        keyboardInputField.text = "";
    }

    //显示键盘
    public void ShowPanel(InputField inputField)
    {
        keyboardInputField = inputField;
        this.gameObject.SetActive(true);
    }

    //隐藏键盘
    public void HidePanel()
    {
        this.gameObject.SetActive(false);
    }
}
