/*
 * One key of the nine-grid soft keyboard. It picks its sprite and the text it types from
 * KeyboardManager's caps and punctuation flags, and appends that text to the manager's current
 * input field when pressed. Start subscribes UpdateKeyboard to the manager's change event, so it
 * relies on the manager's Awake having already set _instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using RallaLia.MySearchPage;

/// <summary>
/// 软键盘按钮的布局与内部逻辑（9宫格）
/// </summary>
public class VirtualKeyboardButton : MonoBehaviour
{
    [SerializeField]
    ButtonKeyKind buttonKeyKind;

    [SerializeField]
    private Image keyImage;

    [SerializeField]
    private List<Sprite> keyImageSprite;

    /// <summary>
    /// Indexed in step with keyImageSprite: for letter keys, 0 is used with both flags off, 1 with
    /// caps on and 2 with punctuation on; number keys use only entry 0.
    /// </summary>
    [SerializeField]
    private List<string> keyWord;

    private Button keyButton;

    public string currentKey;

    void Awake()
    {}

    void Start()
    {
        keyButton = GetComponent<Button>();

        KeyboardManager._instance.onCapsorPunctuationLockChangedEvent += UpdateKeyboard;

        UpdateKeyboard();

        keyButton.onClick.AddListener(OnClick);
    }

    void Update()
    {}

    private InputField inputField { get { return KeyboardManager._instance.keyboardInputField; } }


    public void UpdateKeyboard()
    {
        bool capsLockenable = KeyboardManager._instance.capsLockEnable;
        bool punctuationEnable = KeyboardManager._instance.punctuationEnable;

        switch (buttonKeyKind)
        {
            case ButtonKeyKind.number:
                keyImage.sprite = keyImageSprite[0];
                currentKey = keyWord[0];
                break;
            case ButtonKeyKind.letter:
                // Punctuation takes priority over caps: with both flags on, a letter key shows and
                // types entry 2.
                if (!punctuationEnable)
                {
                    if (!capsLockenable)
                    {
                        keyImage.sprite = keyImageSprite[0];
                        currentKey = keyWord[0];
                    }
                    else
                    {
                        keyImage.sprite = keyImageSprite[1];
                        currentKey = keyWord[1];
                    }
                }
                else
                {
                    keyImage.sprite = keyImageSprite[2];
                    currentKey = keyWord[2];
                }
                break;
            // Toggle keys only change their sprite and never set currentKey; kinds not listed here
            // are left unchanged.
            case ButtonKeyKind.punctuationLock:
                if (!punctuationEnable)
                {
                    keyImage.sprite = keyImageSprite[0];
                }
                else
                {
                    keyImage.sprite = keyImageSprite[1];
                }
                break;
            case ButtonKeyKind.capsLock:
                if (!capsLockenable)
                {
                    keyImage.sprite = keyImageSprite[0];
                }
                else
                {
                    keyImage.sprite = keyImageSprite[1];
                }
                break;
        }
    }

    public void OnClick()
    {
        // With InputLength 5 and five characters already in the field, the press is ignored; with
        // -1, any length is accepted.
        if (KeyboardManager._instance.InputLength < 0 || inputField.text.Length < KeyboardManager._instance.InputLength)
        {
            inputField.text += currentKey;
        }
    }
}
