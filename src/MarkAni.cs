/*
 * Places a blinking mark just after the end of a UI Text's content. Awake builds one looping fade
 * tween, and ShowOrHide plays or pauses it. markMove and SetMark both start a coroutine that adds
 * up every character's advance width and moves the mark that far to the right of the start x
 * captured in Start, plus an 8-unit gap.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MarkAni : MonoBehaviour
{
    public Text text;

    public RectTransform markPos;
    public Image m_Mark = null;

    private Tweener m_MarkTween = null;

    /// <summary>
    /// Default start x, used only until Start replaces it with the mark's placed x.
    /// </summary>
    [HideInInspector] private float startPos = -268f;
    private float OffsetPos = 8f;
    private float scale = 1;

    void Awake()
    {

        // With a loop count of -1 and Yoyo, the alpha fades to 0 over 0.6 s and back again with no
        // end.
        m_MarkTween = m_Mark.DOFade(0, 0.6f);
        m_MarkTween.SetLoops(-1, LoopType.Yoyo);
    }

    // Use this for initialization
    private void Start()
    {
        startPos = markPos.anchoredPosition.x;
    }

    /// <summary>
    /// 设置mark的显示与隐藏
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowOrHide(bool isShow)
    {
        if (isShow)
        {
            // Alpha is reset to fully opaque so each show starts visible; when hiding, the tween
            // is paused before the alpha goes to 0, so it cannot fade the mark back in.
            m_Mark.color = new Color(0, 0, 0, 1);
            m_MarkTween.Play();
        }
        else
        {
            m_MarkTween.Pause();
            m_Mark.color = new Color(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// 无论是否有cog存在,都移动mark
    /// </summary>
    public void markMove()
    {
        StartCoroutine(textmarkMove(scale));
    }

    public IEnumerator textmarkMove(float scale)
    {
        if (!text)
        {
            Debug.Log("There is no Text assigned in the TextMark class");
            yield break;
        }

        yield return null;

        Font font = text.font;
        // Characters must be in the font texture at this size and style before GetCharacterInfo
        // returns their metrics.
        font.RequestCharactersInTexture(text.text, text.fontSize, text.fontStyle);
        CharacterInfo characterInfo = new CharacterInfo();


        char[] arr = text.text.ToCharArray();
        int adv = 0;

        foreach (char c in arr)
        {
            font.GetCharacterInfo(c, out characterInfo, text.fontSize, text.fontStyle);
            adv += characterInfo.advance;
        }

        scale = text.transform.localScale.x;
        // Example: with a start x of -268 and advances 10 and 12 for "ab", the mark moves to -268
        // + 22 + 8 = -238, and its y is unchanged.
        markPos.anchoredPosition = new Vector2(startPos + adv + OffsetPos,
            markPos.anchoredPosition.y);
    }


    /// <summary>
    /// 赋值移动
    /// </summary>
    /// <param name="posY"> mark 赋值</param>
    /// <param name="textnew"></param>
    public void SetMark(float posY, Text textnew)
    {
        // Only y is set here; the coroutine sets x from the new text's width.
        markPos.anchoredPosition = new Vector2(markPos.anchoredPosition.x, posY);
        text = textnew;
        StartCoroutine(textmarkMove(scale));
    }
}
