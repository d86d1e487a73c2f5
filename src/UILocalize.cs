/*
 * Replaces a Text's contents with Localization.Get(key) on Start and on each later enable. When
 * key is empty, the current text becomes the key.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent (typeof(Text))]
public class UILocalize : MonoBehaviour
{
    public string key;
    private bool mStarted = false;

    public string value
    {
        set
        {
            Text text = GetComponent<Text>();
            text.text = value;
        }
    }

    void OnEnable () 
    {
        // The first OnEnable runs before Start, so the flag leaves the first pass to Start.
        if (mStarted) OnLocalize();
    }

    void Start ()
    {
        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        // The key taken from the text is kept, so later passes translate the original key rather
        // than the already-translated text.
        if (string.IsNullOrEmpty(key))
        {
            Text text = GetComponent<Text>();

            if (text != null)
                key = text.text;
        }

        if (!string.IsNullOrEmpty(key)) this.value = Localization.Get(key);
    }
}
