/*
 * One key of the full soft keyboard, read against KeyboardManager_new. UpdateKeyboard chooses the
 * key's label and typed text from the manager's caps and punctuation flags, and OnClick appends
 * that text to the manager's input field within MaxInputLength. Start subscribes to the manager's
 * change event and refreshes once, so the manager's Awake must already have set _instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.MySearchPage;

/// <summary>
/// 软键盘按钮的布局与内部逻辑（全键盘）
/// </summary>
public class VirtualKeyboardButton_new : MonoBehaviour
{
    [SerializeField]
    ButtonKeyKind buttonKeyKind;

    [SerializeField]
    private Image keyImage;

    [SerializeField]
    private Text keyText;

    [SerializeField]
    private List<Sprite> keyImageSprite;

    [SerializeField]
    private List<string> keyWord;

    private Button keyButton;

    public string currentKey;

    private InputField inputField { get { return KeyboardManager_new._instance.keyboardInputField; } }

    void Awake()
    {}

    void Start()
    {
        keyButton = GetComponent<Button>();

        KeyboardManager_new._instance.onCapsorPunctuationLockChangedEvent += UpdateKeyboard;

        UpdateKeyboard();

        keyButton.onClick.AddListener(OnClick);
    }

    public void UpdateKeyboard()
    {
        bool capsLockenable = KeyboardManager_new._instance.capsLockEnable;
        bool punctuationEnable = KeyboardManager_new._instance.punctuationEnable;

        switch (buttonKeyKind)
        {
            // The space key has no label to update; it only takes its typed text from keyWord
            // entry 0.
            case ButtonKeyKind.space:
                currentKey = keyWord[0];
                break;
            case ButtonKeyKind.number:
                keyText.text = keyWord[0];
                currentKey = keyWord[0];

                break;
            // Label and typed text come from keyWord: index 0 with both flags off, 1 with caps on,
            // and 2 whenever punctuation is on, which takes priority over caps.
            case ButtonKeyKind.letter:
                if (!punctuationEnable)
                {
                    if (!capsLockenable)
                    {
                        keyText.text = keyWord[0];
                        currentKey = keyWord[0];
                    }
                    else
                    {
                        keyText.text = keyWord[1];
                        currentKey = keyWord[1];
                    }
                }
                else
                {
                    keyText.text = keyWord[2];
                    currentKey = keyWord[2];
                }
                break;
            // Toggle keys swap between two sprites and never set currentKey.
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
        // A negative MaxInputLength disables the limit; with a limit of 8 and eight characters
        // already in the field, presses add nothing.
        if (KeyboardManager_new._instance.MaxInputLength < 0 ||
            inputField.text.Length < KeyboardManager_new._instance.MaxInputLength)
        {
            inputField.text += currentKey;
        }
    }
}
