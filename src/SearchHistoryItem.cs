/*
 * Drives one clickable history keyword. Assigning mData stores the full keyword, shows it
 * truncated in the label and may enlarge the item, and OnValueChange reports the keyword through
 * onTrigger when switched on. Hover and the toggle state both go through SetTextStatus, so
 * hovering highlights the label and leaving restores whatever the toggle state is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class SearchHistoryItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text channelName;
    public Action<string> onTrigger;
    /// <summary>
    /// Label font size captured in Awake; the highlighted size is this value plus 2.
    /// </summary>
    int primeFontSize = 0;

    private bool toggleIsOn = false;
    private string historyWords = "";

    private RectTransform m_SelfTrans = null;

    /// <summary>
    /// The setter relies on Awake having cached m_SelfTrans, so assign it only after the item is
    /// awake.
    /// </summary>
    public string mData
    {
        get
        {
            return historyWords;
        }

        set
        {
            historyWords = value;
            channelName.text = LimitKeyWords(historyWords);
            ChangeSize();
        }
    }

    private string LimitKeyWords(string words)
    {
        string currentWords = words;
        // Only keywords longer than ten characters are cut; for example, 12 characters become the
        // first 10 plus "...".
        if (currentWords.Length > 10)
            currentWords = currentWords.Substring(0, 10) + "...";
        return currentWords;
    }

    void Awake()
    {
        primeFontSize = channelName.fontSize;
        m_SelfTrans = GetComponent<RectTransform>();

        SetTextStatus(toggleIsOn);
    }

    void ChangeSize()
    {
        if(historyWords.Length > 6)
        {
            // A keyword of more than six characters adds one font size of height to the item.
            m_SelfTrans.sizeDelta = new Vector2(m_SelfTrans.sizeDelta.x, m_SelfTrans.sizeDelta.y + channelName.fontSize);
        }
    }

    public void OnValueChange(bool isOn)
    {
        if (isOn)
        {
            if (onTrigger != null)
            {
                onTrigger(mData);
            }
        }

        toggleIsOn = isOn;
        SetTextStatus(toggleIsOn);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetTextStatus(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetTextStatus(toggleIsOn);
    }

    private void SetTextStatus(bool isOn)
    {
        if(isOn)
        {
            channelName.color = Color.white;
            channelName.fontSize = primeFontSize + 2;
        }
        else
        {
            channelName.fontSize = primeFontSize;
            channelName.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
        }
    }
}
