/*
 * Manages the change-password input box. It shows a clear button only while the box has text,
 * moves the text mark when the length changes, and on click makes this field the keyboard's
 * target. Start wires both listeners and publishes the instance through _instance. A click that
 * changes the target recolours the previous target back to the default and this field to the
 * highlight colour; every click sets the normal keyboard layout and recentres the keyboard.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 修改密码的InputText
/// </summary>
public class InputTextControl_changepassword : MonoBehaviour, IPointerClickHandler
{
    public static InputTextControl_changepassword _instance = null;
    public InputField inputField;
    public GameObject deleteicon;
    /// <summary>
    /// Holds the last seen text length, so markMove runs once per length change rather than on
    /// every value event.
    /// </summary>
    private int lenth = 0;
    public CurrentView currentView;
    // Use this for initialization
    void Start()
    {
        _instance = this;
        //清空输入框的红叉点击事件
        deleteicon.GetComponent<Button>().onClick.AddListener(OndeltebtnClick);
        //默认隐藏清除按钮
        deleteicon.SetActive(false);
        //添加输入值改变，来显示或者隐藏清除按钮
        inputField.onValueChanged.AddListener(OnTextChange);
    }


    //当按下确定按钮时，输入框变色
    //  ex//之前的inputfield ，value当前的inputfield 
    protected void ChangeInputFieldColor(InputField ex, InputField value)
    {
        // ex is null on the first selection, when no field was targeted yet; then only the new
        // field is coloured.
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
        // Visibility follows the current text, so clearing through OndeltebtnClick also hides the
        // button through this handler, because setting text raises onValueChanged.
        if (inputField.text == "")
        {
            deleteicon.SetActive(false);
        }
        else
        {
            deleteicon.SetActive(true);
        }

        //显示mark的移动
        if (s.Length != lenth)
        {
            TextMark._instance.markMove();
            lenth = s.Length;
        }
    }


    /**
    * 当鼠标点击的时候触发
    * 当输入框被点击，标记为选中输入框。
    * 键盘显示在视角正中，输入框变色。
    */
    public void OnPointerClick(PointerEventData eventData)
    {
        currentView.SetStateShow("修改密码", Color.white);
        // Recolouring and retargeting happen only when the target changes, so repeated clicks on
        // the same box keep its colour.
        if (KeyboardManager_new._instance.keyboardInputField != inputField)
        {

            ChangeInputFieldColor(KeyboardManager_new._instance.keyboardInputField, inputField);
            //更改当前选中的excelinputfield
            KeyboardManager_new._instance.keyboardInputField = inputField;

        }
        //显示键盘的中间部分代码
        KeyboardManager_new._instance.TransformKeyboardShape(KeyBoardType.Normal);

        //对键盘的操作和动画，将键盘放在视线正中
        KeyboardManager_new._instance.HideKeyboardANDSetCenter(false, 41f);

        //显示mark的移动的开始点
        TextMark._instance.SetMark(transform.localPosition.y, inputField.textComponent);

    }

}
