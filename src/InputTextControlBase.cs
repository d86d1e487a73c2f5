/*
 * Shared behaviour for input boxes that use the on-screen keyboard. Start wires a clear button and
 * a text-change listener. OnTextChange shows the clear button only while there is text, and moves
 * the text mark when the length changes. OnPointerClick points the shared keyboard at this field,
 * recolours the old and new fields, and places the mark. Subclasses call OnPointerClick from their
 * own click handlers, because this class does not receive pointer events itself.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 输入控制文本框基类
/// </summary>
public class InputTextControlBase : MonoBehaviour {


    public InputField inputField;
    public GameObject deleteicon;
    public CurrentView currentView;
    /// <summary>
    /// Length seen at the last change. It starts at 0, so the first non-empty input also calls
    /// markMove.
    /// </summary>
    int lenth = 0;
    // Use this for initialization
  public  void Start()
    {

        deleteicon.GetComponent<Button>().onClick.AddListener(OndeltebtnClick);
        deleteicon.SetActive(false);
        inputField.onValueChanged.AddListener(OnTextChange);

    }


    protected void ChangeInputFieldColor(InputField ex, InputField value)
    {
        // Unity objects convert to false when null or destroyed, so a first click with no previous
        // field only highlights the new one.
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
    public void OnTextChange(string s)
    {

        if (inputField.text == "")
        {
            deleteicon.SetActive(false);
        }
        else
        {
            deleteicon.SetActive(true);
        }
        if (s.Length !=lenth)
        {
            TextMark._instance.markMove();
            lenth = s.Length;
        }
       
    }
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (KeyboardManager_new._instance.keyboardInputField != this.inputField)
        {
            ChangeInputFieldColor(KeyboardManager_new._instance.keyboardInputField, this.inputField);
            KeyboardManager_new._instance.keyboardInputField = this.inputField;
        }

        KeyboardManager_new._instance.HideKeyboardANDSetCenter(false, 41.0f);
        TextMark._instance.SetMark(this.transform.localPosition.y, inputField.textComponent);
    }
}
