using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A label under a Mask whose Text, when too long, scrolls as a marquee while the item is hovered.
/// The scrolling is done by the HoseRaceLamp_Ex beside the Text.
/// </summary>
public class MaskScrollText : MonoBehaviour
{
    Text m_Text;

    Text text
    {
        get
        {
            if (m_Text == null) m_Text = GetComponentInChildren<Text>(true);
            return m_Text;
        }
    }

    HoseRaceLamp_Ex lamp { get { return text.GetComponent<HoseRaceLamp_Ex>(); } }

    void Awake()
    {
        // The lamp plays whenever it is enabled, so it is enabled only while hovered.
        if (lamp != null) lamp.enabled = false;
    }

    public string RealText
    {
        get { return text.text; }
        set
        {
            text.text = value;
            if (lamp != null && lamp.enabled) lamp.HandleTextChange();
        }
    }

    public int FontSize
    {
        get { return text.fontSize; }
        set { text.fontSize = value; }
    }

    public Color TextColor
    {
        set { text.color = value; }
    }

    public void OnScroll()
    {
        if (lamp != null) lamp.enabled = true;
    }

    public void OnStopScroll()
    {
        if (lamp == null || !lamp.enabled) return;
        lamp.Stop();
        lamp.enabled = false;
    }
}
