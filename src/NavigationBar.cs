/*
 * Shows the left channel list. Open fills a ListDataRenderer either from mainView.recoverData or
 * from an OneLevelChannelModel request, and hooks every item's trigger. A triggered item, after a
 * network check, becomes the selection: a non-leaf channel loads its labels into topTagBar, a leaf
 * opens a one-level panel, and viewTitle is repositioned. The up and down buttons move the scroll
 * one step over a window of allowShowMax visible items. Alpha and scale keep a stored baseline
 * separate from temporary values, and pointer exit returns to that baseline.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class NavigationBar : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    /// <summary>
    /// Must be set before Open; MainView.navigationBar assigns it when it creates the bar.
    /// </summary>
    [HideInInspector]
    public MainView mainView;
    public GameObject upBtn;
    public GameObject downBtn;


    /// <summary>
    /// Exposed through Data so that MainView.OnExit can save the full channel list for recovery.
    /// </summary>
    WData mData;
    public WData Data { get { return mData; } set { mData = value; } }

    ListDataRenderer dataRender;

    //已经选中的item的data
    WData mNowSelectedItemData;
    public WData nowSelectedItemData {
        get { return mNowSelectedItemData; }
        set { mNowSelectedItemData = value; }
    }

    /// <summary>
    /// Reads the scroll rect's normalized vertical position, searching inactive children too, for
    /// saving on exit.
    /// </summary>
    public float nowScrollPos
    {
        get
        {
            return transform.GetComponentInChildren<VRScrollRect>(true).verticalNormalizedPosition;
        }
    }

    /// <summary>
    /// Number of visible items. Lists of this size or smaller hide the up and down buttons.
    /// </summary>
    int allowShowMax = 6;
    int mNowSliderPos = 0;
    /// <summary>
    /// The setter accepts only values from 0 to ItemCount minus allowShowMax and ignores everything
    /// else, or when no renderer exists yet. For example, 10 items allow 0 to 4.
    /// </summary>
    int nowSliderPos {
        get {
            return mNowSliderPos;
        }
        set
        {
            if (dataRender != null)
            {
                if (value >= 0 && value <= dataRender.ItemCount - allowShowMax)
                {
                    mNowSliderPos = value;
                }
            }
        }
    }

    /// <summary>
    /// Baselines that pointer exit restores; only calls with isTempory false change them.
    /// </summary>
    float canvasAlpha = 1;
    float canvasScale = 1;

    #region 设置导航条透明度和缩放大小

    public float CanvasAlpha
    {
        get { return canvasAlpha; }
    }

    /// <summary>
    /// A temporary call changes only the displayed alpha and leaves canvasAlpha, and so
    /// CanvasAlpha, as it was.
    /// </summary>
    public void SetCanvasGroupAlpha(float alpha, bool isTempory = false)
    {
        CanvasGroup c = GetComponent<CanvasGroup>();
        if (c == null)
        {
            c = gameObject.AddComponent<CanvasGroup>();
        }
        if (!isTempory)
        {
            canvasAlpha = alpha;
        }
        c.alpha = alpha;
    }

    public void SetCanvasGroupInterable(bool isOn)
    {
        CanvasGroup c = GetComponent<CanvasGroup>();
        if (c == null)
        {
            c = gameObject.AddComponent<CanvasGroup>();
        }
        c.interactable = isOn;
        c.blocksRaycasts = isOn;
    }

    public void SetLocalScale(float scale, bool isTempory = false)
    {
        if (!isTempory)
        {
            canvasScale = scale;
        }
        // The baseline is stored at once, while the visible scale tweens over 0.2 seconds.
        transform.DOScale(scale, .2f);
    }

    #endregion

    #region 获取导航条数据,并初始化导航条显示状态

    /// <summary>
    /// Re-enables the scroll rect each time the bar is activated, including lists short enough that
    /// RequestData disabled it.
    /// </summary>
    void OnEnable() {
        transform.GetComponentInChildren<VRScrollRect>().enabled = true;
    }

    public void Open(bool isRecover = false)
    {
        dataRender = GetComponentInChildren<ListDataRenderer>();

        if(dataRender != null)
        {
            if (isRecover)
            {
                // Recovery path. Unlike RequestData, it leaves the scroll rect enabled for short
                // lists and restores the saved scroll position and toggled item.
                dataRender.SetListData(mainView.recoverData.navigationData);
                if (mainView.recoverData.navigationData.Count <= allowShowMax)
                {
                    upBtn.SetActive(false);
                    downBtn.SetActive(false);
                }
                Data = mainView.recoverData.navigationData;
                dataRender.SetItemToggleOn(mainView.recoverData.activatedNgItemData);
                transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition = mainView.recoverData.navigationScrollPos;

                dataRender.SetItemEvent(ProcessItemEvent);

                nowSelectedItemData = mainView.recoverData.activatedNgItemData;
                // Matches ChangeChannel: non-leaf channels put the title in the high position
                // because a tag bar is shown, and leaf channels put it in the low position.
                if (!(nowSelectedItemData as OneLevelChannelData).IsLeaf)
                {
                    mainView.viewTitle.SetHighPos();
                    mainView.viewTitle.SetTitle((nowSelectedItemData as OneLevelChannelData).IsHome, (nowSelectedItemData as OneLevelChannelData).channelName);
                }
                else
                {
                    mainView.viewTitle.SetLowPos();
                    mainView.viewTitle.SetTitle((nowSelectedItemData as OneLevelChannelData).IsHome, (nowSelectedItemData as OneLevelChannelData).channelName);
                }
            }
            else
            {
                // The fresh path asks for channels only through the network-status check.
                NetTools.DoWithDetecteNetStatus(RequestData);
            }
        }
        else
        {
            Debug.LogError("NavigationBar下没有ListDataRender！");
        }
    }

    void RequestData()
    {
        // On error, NetErrorWithTryAgain is given RequestData itself, so each retry repeats the
        // whole request.
        OneLevelChannelModel.Instance.GetTotleChannel((data) => {
            if(data != null)
            {
                Data = data;
                dataRender.SetListData(data);
                dataRender.SetItemEvent(ProcessItemEvent);

                if (data.Count > 0)
                {
                    // Turns on the first item's Toggle when the list is not empty. For short
                    // lists, the buttons are hidden and scrolling is disabled below.
                    dataRender.GetItemByIndex(0).GetComponent<Toggle>().isOn = true;
                }
                if (data.Count <= allowShowMax)
                {
                    upBtn.SetActive(false);
                    downBtn.SetActive(false);
                    transform.GetComponentInChildren<VRScrollRect>().enabled = false;
                }

            }
            else
            {
                Debug.LogError("Data Return Error!");
            }

        }, (errorData) => {
            NetTools.NetErrorWithTryAgain(RequestData);
        });
    }

    #endregion

    void ProcessItemEvent(GameObject o)
    {
        // Replaces any earlier onTrigger. The selection is recorded and the channel changed only
        // when the network check runs the action.
        o.GetComponent<NavigationItem>().onTrigger = (d) => {
            NetTools.DoWithDetecteNetStatus(() =>
            {
                nowSelectedItemData = d;
                ChangeChannel(d);
            });
        };
    }

    void ChangeChannel(OneLevelChannelData data)
    {
        if (data != null)
        {
            if (!data.IsLeaf)
            {
                // Non-leaf channel: labels arrive asynchronously and open topTagBar in the
                // callback, while the title updates at once.
                OneLevelChannelModel.Instance.GetLabelData(data.code, (sd) => {
                    mainView.topTagBar.Open(sd, data.IsHome);
                });

                mainView.viewTitle.SetHighPos();
                mainView.viewTitle.SetTitle(data.IsHome, data.channelName);
            }
            else
            {
                // Leaf channel: the tag bar is cleared and the one-level panel opens directly from
                // the channel's code and type.
                mainView.topTagBar.SetEmpty();
                mainView.panelsManager.OpenOneLevelPanel(data.code, data.SType);
                mainView.viewTitle.SetLowPos();
                mainView.viewTitle.SetTitle(data.IsHome, data.channelName);
            }
        }
        else
        {
            Debug.LogError("onelevelchannelData is null!");
        }
    }

    /// <summary>
    /// Moves one item down. The normalized position (1 at the top) is 1 - temp/(ItemCount -
    /// allowShowMax). For example, with 10 items at position 0, temp 1 gives 1 - 1/4 = 0.75,
    /// tweened over 0.3 seconds.
    /// </summary>
    public void DownItem()
    {
        if (dataRender.ItemCount > allowShowMax)
        {
            int temp = nowSliderPos + 1;
            if (temp > 0 && temp <= dataRender.ItemCount - allowShowMax)
            {
                DOTween.To(() => transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition,
                x => transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition = x,
                1 - temp * 1f / (dataRender.ItemCount - allowShowMax), .3f);
            }
            else
            {
                transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition = 1 - temp * 1f / (dataRender.ItemCount - allowShowMax);
            }
            // Stored through the range-checked setter, so an out-of-range temp leaves nowSliderPos
            // unchanged.
            nowSliderPos = temp;
        }
    }

    /// <summary>
    /// Mirror of DownItem one step up. For example, with 10 items at position 2, temp 1 tweens to 1
    /// - 1/4 = 0.75.
    /// </summary>
    public void UpItem()
    {
        if (dataRender.ItemCount > allowShowMax)
        {
            int temp = nowSliderPos - 1;
            if (temp >= 0 && temp < dataRender.ItemCount - allowShowMax)
            {
                DOTween.To(() => transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition,
                x => transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition = x,
                 1 - temp * 1f / (dataRender.ItemCount - allowShowMax), .3f);
            }
            else
            {
                transform.GetComponentInChildren<VRScrollRect>().verticalNormalizedPosition = 1 - temp * 1f / (dataRender.ItemCount - allowShowMax);
            }
            nowSliderPos = temp;
        }
    }

    #region 设置鼠标进入导航条事件相应

    /// <summary>
    /// Hovering shows the bar at full alpha and scale without touching the baselines. Exit returns
    /// to the baselines set by MainView's blur handler.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        SetCanvasGroupAlpha(1,true);
        SetLocalScale(1, true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetCanvasGroupAlpha(canvasAlpha, true);
        SetLocalScale(canvasScale, true);
    }

    #endregion
}
