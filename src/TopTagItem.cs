/*
 * Drives a second-level tag entry with a scrolling name. It uses the same toggle, hover and
 * font-size highlighting scheme as the first-level entry, and it also starts or stops the name
 * scroll on hover. SetBackground picks capsule sprites from the item's sibling position, so tags
 * laid out in rows of three form one joined pill per row. onTrigger receives the bound
 * ShopWindowData when the toggle turns on.
 */
using System;
using RallaLia.UI;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 左侧二级栏目Item
/// </summary>
public class TopTagItem : BaseDataItem, IPointerEnterHandler, IPointerExitHandler
{
    public MaskScrollText channelName;

    public Sprite halfCapsule;//栏目为上中下时用

    public Sprite capsule;//栏目为中时用

    public Action<ShopWindowData> onTrigger;

    ShopWindowData mData;
    int primeFontSize = 0;

    bool toggleIsOn = false;

    public override WData data
    {
        get { return mData; }
        set
        {
            mData = value as ShopWindowData;
            channelName.RealText = mData.shop_window_name;
        }
    }

    void Awake()
    {
        // The base font size is captured once here; highlighting adds 2 to this value.
        primeFontSize = channelName.FontSize;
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
        channelName.OnScroll();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetTextStatus(toggleIsOn);
        channelName.OnStopScroll();
    }

    void SetTextStatus(bool isOn)
    {
        if (isOn)
        {
            channelName.TextColor = Color.white;
            channelName.FontSize = primeFontSize + 2;
        }
        else
        {
            channelName.FontSize = primeFontSize;
            channelName.TextColor = new Color(1, 1, 1, 0.6f);
        }
    }

    /// <summary>
    /// Assumes every child of the parent is a tag, because position comes from the sibling index.
    /// With 7 children, indices 0 to 5 fill two full rows, each a left half capsule, a plain middle
    /// and a mirrored right half; index 6 is alone and gets the full capsule.
    /// </summary>
    public void SetBackground()
    {
        //底图
        Image image = GetComponent<Toggle>().targetGraphic as Image;
        //选中时图
        Image checkImage = GetComponent<Toggle>().graphic as Image;
        int curIndex = transform.GetSiblingIndex();
        // childCount / 3 * 3 is the count of items in full rows; for 8 children that is 6, so
        // indices 6 and 7 take the else branch.
        if (curIndex < (transform.parent.childCount / 3 * 3))
        {
            curIndex = curIndex % 3;
            if (curIndex == 1)
            {
                image.transform.SetScaleX(1);
                image.sprite = null;
                checkImage.sprite = null;
            }
            else if (curIndex == 2)
            {
                image.transform.SetScaleX(-1);
                image.sprite = halfCapsule;
                checkImage.sprite = halfCapsule;
            }
            else if (curIndex == 0)
            {
                image.transform.SetScaleX(1);
                image.sprite = halfCapsule;
                checkImage.sprite = halfCapsule;
            }
        }
        else
        {
            // A single leftover item gets the full capsule. Two leftovers get a left half and a
            // mirrored right half; for 8 children, index 6 is the left half and index 7 is the
            // mirrored right half.
            if (transform.parent.childCount % 3 == 1)
            {
                curIndex = curIndex % 3;
                if (curIndex == 0)
                {
                    image.transform.SetScaleX(1);
                    image.sprite = capsule;
                    checkImage.sprite = capsule;
                }
            }
            else
            {
                curIndex = curIndex % 3;
                if (curIndex == 0)
                {
                    image.transform.SetScaleX(1);
                    image.sprite = halfCapsule;
                    checkImage.sprite = halfCapsule;
                }
                else if (curIndex == 1)
                {
                    image.transform.SetScaleX(-1);
                    image.sprite = halfCapsule;
                    checkImage.sprite = halfCapsule;
                }
            }
        }
    }
}
