/*
 * Moves a marker horizontally so it sits just after the end of a Text's content. The coroutine
 * waits one frame, has the font prepare the text's characters and sums each character's advance
 * width. It then places the marker at its starting x plus that width times the text's horizontal
 * scale. SetMark first moves the marker vertically and switches the target Text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextMark : MonoBehaviour {
    public static TextMark _instance;
    public Text text;
    public RectTransform markPos;
    [HideInInspector]
    private float startPos = -268;

    private float scale = 1;

	// Use this for initialization
	void Start ()
    {
        _instance = this;
        // The marker's position at Start replaces the field default and becomes the left anchor
        // for every later move.
        startPos = markPos.anchoredPosition.x;
	}
	

    public void markMove()
    {
        StartCoroutine(textmarkMove(scale));
    }
    public IEnumerator textmarkMove(float scale)
    {
        if (text == null)
        {
            Debug.Log("There is no Text assigned in the TextMark class");
            yield break;
        }
        yield return null;
        Font textFont = text.font;
        textFont.RequestCharactersInTexture(text.text, text.fontSize, text.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();
        char[] arr = text.text.ToCharArray();
        float widthText = 0;
        foreach (char c in arr)
        {
            textFont.GetCharacterInfo(c, out characterInfo, text.fontSize, text.fontStyle);
            widthText += characterInfo.advance;
        }
        scale = text.transform.localScale.x;

        markPos.anchoredPosition = new Vector2(startPos + widthText * scale, markPos.anchoredPosition.y);


    }

    public void SetMark(float posY, Text textnew)
    {
        markPos.anchoredPosition = new Vector2(markPos.anchoredPosition.x, posY);
        text = textnew;
        StartCoroutine(textmarkMove(scale));
    }
    

}
