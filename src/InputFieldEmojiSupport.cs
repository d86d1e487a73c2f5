using UnityEngine;
using Elnonia.EmojiAssist;
using UnityEngine.UI;

/// <summary>
/// Each frame it copies the InputField text into its text component when that component has
/// EmojiSupport. It destroys itself if added in edit mode.
/// </summary>
[RequireComponent(typeof(InputField))]
[ExecuteInEditMode]
public class InputFieldEmojiSupport : MonoBehaviour
{
    void Awake() {
        //not allowed in edit mode
        if (!Application.isPlaying && Application.isEditor)
        {
            Debug.LogError("cannot add object in editmode");
            DestroyImmediate(this);
        }
    }


    void Update () {
        InputField inputField = GetComponent<InputField>();
        //copy the input field text to an emoji supporting text component
        if (inputField != null && inputField.textComponent != null && inputField.textComponent.GetComponent<EmojiSupport>() != null)
        {
            inputField.textComponent.text = inputField.text;
        }
    }
}
