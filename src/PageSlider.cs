/*
 * Shows a page indicator with left and right buttons. Assigning the current page updates the
 * "n/max" label and the buttons' raycast targets at once, then sets their interactable state
 * through a delayed Invoke. Button clicks step the page within 1 and the maximum and report the
 * new page to onChangePageNumEvent. PageSliderInitData carries the settings that MainView applies,
 * and MainViewRecoverData holds the home view's saved state.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PageSlider : MonoBehaviour
{
    public Text currentPageNumText;
    public Button leftBtn;
    public Button rightBtn;
    public Action<int> onChangePageNumEvent;

    int maxNum = 1;
    int mCurrentNum = 1;

    /// <summary>
    /// Page 1 is tested before maxNum, so with a maximum of 1 the left button turns off and the
    /// right stays on. With max 3, page 2 enables both. The value is not clamped here.
    /// </summary>
    int currentNum
    {
        get
        {
            return mCurrentNum;
        }
        set
        {
            mCurrentNum = value;
            if (value == 1)
            {
                leftBtn.GetComponent<Image>().raycastTarget = false;
                rightBtn.GetComponent<Image>().raycastTarget = true;
                // Invoke finds the method by name string, so renaming SetLeftBtnDisable or its
                // siblings makes the delayed call fail without a compile error.
                Invoke("SetLeftBtnDisable", 0.2f);
            }
            else if (value == maxNum)
            {
                leftBtn.GetComponent<Image>().raycastTarget = true;
                rightBtn.GetComponent<Image>().raycastTarget = false;
                Invoke("SetRightBtnDisable", 0.2f);
            }
            else
            {
                leftBtn.GetComponent<Image>().raycastTarget = true;
                rightBtn.GetComponent<Image>().raycastTarget = true;
                Invoke("SetAllBtnAble", 0.2f);
            }
            currentPageNumText.text = currentNum.ToString() + "/" + maxNum;
        }
    }

    void SetLeftBtnDisable()
    {
        leftBtn.interactable = false;
        rightBtn.interactable = true;
    }

    void SetRightBtnDisable()
    {
        leftBtn.interactable = true;
        rightBtn.interactable = false;
    }

    void SetAllBtnAble()
    {
        leftBtn.interactable = true;
        rightBtn.interactable = true;
    }


    #region PressJudgemont

    /// <summary>
    /// Negative values are ignored, but 0 is accepted.
    /// </summary>
    public int maxPageNum
    {
        get
        {
            return maxNum;
        }
        set
        {
            if (value >= 0)
            {
                maxNum = value;
            }
        }
    }

    /// <summary>
    /// The setter goes through currentNum, so an external assignment also refreshes the label and
    /// button state, with no range check.
    /// </summary>
    public int CurretnValue
    {
        get
        {
            return mCurrentNum;
        }
        set
        {
            currentNum = value;
        }
    }

    /// <summary>
    /// The callback runs only when the page actually changed, after the label already shows the new
    /// number.
    /// </summary>
    public void OnClickLeftBtn()
    {
        if (currentNum > 1)
        {
            currentNum--;
            if (onChangePageNumEvent != null)
            {
                onChangePageNumEvent(currentNum);
            }
        }
    }

    public void OnClickRightBtn()
    {
        if (currentNum < maxNum)
        {
            currentNum++;
            if (onChangePageNumEvent != null)
            {
                onChangePageNumEvent(currentNum);
            }
        }
    }
    #endregion
}

public class PageSliderInitData
{
    public int maxPageNum;
    public int currentNum = 1;
    public Action<int> openPageEvent;
    /// <summary>
    /// When true, MainView.SetPageSlider leaves the slider's visibility unchanged and only updates
    /// its values.
    /// </summary>
    public bool isQuiet = false;

    public PageSliderInitData(int max, int current, Action<int> callBack = null, bool quiet = false)
    {
        maxPageNum = max;
        currentNum = current;
        openPageEvent = callBack;
        isQuiet = quiet;
    }
}

/// <summary>
/// Page numbers default to 1. A null twoLevelData tells MainView.OnEnter not to restore a
/// second-level panel.
/// </summary>
public class MainViewRecoverData
{
    public WData navigationData;
    public WData activatedNgItemData;
    public float navigationScrollPos;
    public WData toptagData;
    public WData activatedToptag;
    public string oneLevelEnterCode;
    public ShopWindowType oneLevelEnterType;
    public WData oneLevelData;
    public PanelManager.LevelOnePanelType oneLevelStype;
    public ShopWindowData twoLevelEnterData;
    public WData twoLevelData;
    public PanelManager.LevelTwoPanelType twoLevelStype;
    public int oneLevelPageNum = 1;
    public int twoLevelPageNum = 1;

}
