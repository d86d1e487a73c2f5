/*
 * Drives a left-hand first-level channel entry: shows the channel name and styles it as
 * highlighted or idle. Toggle changes record the on state and fire onTrigger only when the toggle
 * turns on. Hover always highlights, and leaving restores the style that matches the toggle state.
 * The idle font size is captured in Awake.
 */
using System;
using RallaLia.UI;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 左侧一级栏目Item
/// </summary>
public class NavigationItem : BaseDataItem, IPointerEnterHandler, IPointerExitHandler
{
    public Text channelName;

    public Action<OneLevelChannelData> onTrigger;

    OneLevelChannelData mData;
    int primeFontSize = 0;

    bool toggleIsOn = false;
    
    public override WData data
    {
        get { return mData; }
        set
        {
            mData = value as OneLevelChannelData;
            if (mData != null)
            {
                channelName.text = mData.channelName;
            }
        }
    }
    
    void Awake()
    {
        // The base size must be read before any style change, since highlight adds 2 to it; a size
        // of 20 becomes 22 on highlight.
        primeFontSize = channelName.fontSize;
    }

    /// <summary>
    /// The callback fires only on turning on, so turning the toggle off never triggers it. The
    /// stored state is what pointer exit later restores.
    /// </summary>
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

    /// <summary>
    /// Highlighted text is opaque white at base size plus 2; idle text is white at 60% alpha at
    /// base size.
    /// </summary>
    void SetTextStatus(bool isOn)
    {
        if (isOn)
        {
            channelName.color = Color.white;
            channelName.fontSize = primeFontSize + 2;
        }
        else
        {
            channelName.fontSize = primeFontSize;
            channelName.color = new Color(1, 1, 1, 0.6f);
        }
    }
}
