/*
 * Lays out a nine-key-grid soft keyboard and holds the state that its key buttons read. Awake
 * publishes the component through the static _instance. Start sizes the grid cells from cellWidth,
 * cellHeigh and the spacings, and UpdateKeyboard reruns Start after those values change. The caps
 * and punctuation toggles each flip a flag and then raise onCapsorPunctuationLockChangedEvent so
 * subscribed keys refresh. ShowPanel sets the InputField that backspace and clear edit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 软键盘的布局控制和内部逻辑（9宫格）
/// </summary>
public class KeyboardManager : MonoBehaviour
{
    public static KeyboardManager _instance;
    public InputField keyboardInputField;

    public float keyWordSize;

    public RectTransform layoutGroup;

    public List<GridLayoutGroup> layoutGroupList;

    public GridLayoutGroup mainlayoutGridLayoutGroup;

    public RectTransform abdButton;

    public RectTransform spaceButton;

    public RectTransform returnButton;

    public bool capsLockEnable = false;

    public bool punctuationEnable = false;

    public float cellWidth = 40;

    public float cellHeigh = 40;

    public float cellSpacing_x = 2;

    public float cellSpacing_y = 2;
    /// <summary>
    /// A negative value means no limit; otherwise key presses stop appending once the text reaches
    /// this many characters.
    /// </summary>
    public int InputLength = -1;   //输入框长度限制



    public delegate void OnCapsLockorPunctuationChanged();
    public event OnCapsLockorPunctuationChanged onCapsorPunctuationLockChangedEvent;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // Each main-grid row is as wide as ten keys plus the nine gaps between them; with the
        // defaults that is 40*10 + 2*9 = 418 units.
        mainlayoutGridLayoutGroup.cellSize = new Vector2(cellWidth * 10 + cellSpacing_x * 9, cellHeigh);
        mainlayoutGridLayoutGroup.spacing= new Vector2(0, cellSpacing_y);

        // Only the first five row groups are sized, so layoutGroupList needs at least five
        // entries.
        for (int i = 0; i < 5; i++)
        {
            layoutGroupList[i].cellSize = new Vector2(cellWidth, cellHeigh);
            layoutGroupList[i].spacing = new Vector2(cellSpacing_x, 0);
        }

        abdButton.sizeDelta = new Vector2(cellWidth * 1.5f + cellSpacing_x, cellHeigh);
        spaceButton.sizeDelta = new Vector2(cellWidth * 5 + cellSpacing_x * 4, cellHeigh);
        returnButton.sizeDelta = new Vector2(cellWidth * 1.5f + cellSpacing_x, cellHeigh);

    }

    public void UpdateKeyboard()
    {
        Start();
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
        if (string.IsNullOrEmpty(temp))
            return;
        // Drops the last character; the empty check above keeps Substring from getting a length of
        // -1.
        temp = temp.Substring(0, temp.Length-1);

        keyboardInputField.text = temp;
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
