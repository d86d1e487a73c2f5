/*
 * Scrolls a UI Text sideways when its content is wider than its parent. Start forces the
 * ContentSizeFitter to preferred width and records the parent's width once. Update then compares
 * the two every frame: on overflow it starts ScrollAnim, and once the text fits again it stops the
 * coroutine, pauses tweens and resets the position. A flag keeps only one coroutine running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening; // tweening

[RequireComponent(typeof(ContentSizeFitter))]

public class TextScroll : MonoBehaviour
{
    Text m_text;
    float m_scrollWidth;
    float m_tweenTime = 3.0f; // text move time
    bool m_isShowAnim = false;
    bool m_isStartAnimCort = false;
    RectTransform m_textRect;
    ContentSizeFitter sizefilter;
    
    // Use this for initialization
    void Start ()
    {
        sizefilter = GetComponent<ContentSizeFitter>();
        sizefilter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        m_text = GetComponent<Text>();
        m_textRect = m_text.GetComponent<RectTransform>();
        RectTransform parentRectTransform = m_text.transform.parent.GetComponent<RectTransform>();
        m_scrollWidth = parentRectTransform.sizeDelta.x;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, text 300 wide in a 200-wide parent starts scrolling, while any width up to
        // 200 keeps it still.
        m_isShowAnim = m_textRect.sizeDelta.x > m_scrollWidth ;

        if ( m_isShowAnim )
        {
            if ( !m_isStartAnimCort )
            {
                m_isStartAnimCort = true;
                StartCoroutine("ScrollAnim");
            }
        }
        else
        {
            if ( m_isStartAnimCort )
            {
                StopCoroutine("ScrollAnim");
                m_textRect.DOPause();
                m_isStartAnimCort = false;
                m_textRect.localPosition = new Vector3(0, 0, 0);
            }
        }
    }
    
    IEnumerator ScrollAnim()
    {
        while ( true )
        {
            yield return null;
            while ( m_isShowAnim )
            {
                // Each cycle slides left to minus the width over 3 seconds, jumps to plus the
                // width, then slides back to 0.
                m_textRect.DOAnchorPosX(-1.0f * m_scrollWidth, m_tweenTime).SetEase(Ease.Linear);
                yield return new WaitForSeconds(m_tweenTime);
                m_textRect.localPosition = new Vector3(m_scrollWidth, 0, 0);
                m_textRect.DOAnchorPosX(0.0f, m_tweenTime).SetEase(Ease.Linear);
                yield return new WaitForSeconds(m_tweenTime);
            }
        }
    }
}
