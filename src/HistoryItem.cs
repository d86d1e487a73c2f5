/*
 * One cell of the browse history list, which draws a BrowsHistoryData record and lets the user
 * select or play it. Setting data runs DataChange, which fills in the name, duration, progress
 * bar, off-shelf mark, pay tag and layout. A "HistorySelect" notification, registered in Awake and
 * removed in OnDestroy, switches the cell between the selecting and normal layouts through
 * StatuChange, and the selected flag is kept in step with the record. A focus "enter" shows the
 * play button and "exit" hides it again through OnDisable; playing checks the network, fetches
 * details by shop window type and starts playback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using static BrowsHistoryData;

public class HistoryItem : MonoBehaviour, IData, IUEventListener, ISelect, IListItemShow
{
    //影片数据
    private WData m_data = null;
    //选择，编辑状态标志

    private bool m_select = false;

    //选择标盒

    public RectTransform SelectStatu;
    public RectTransform NomalStatu;

    /// <summary>
    /// Check mark, shown while m_select is true.
    /// </summary>
    public GameObject SelectItem;

    public WebImage Bg;

    public MaskScrollText Name;

    //当前item触摸背景
    public GameObject SelectedBg;
    //已下架节目标志
    public GameObject Invalid;

    public Button PlayBtn;

    public UnityEngine.UI.Text TotalPlayTime;

    public RectTransform ProcessImage;

    //是否显示时间进度条
    public GameObject TimeGO;

    public GameObject needPayTagPrefab;
    public Transform leftTagsRoot;

    private bool m_canSelected;
    /// <summary>
    /// Full width of the progress bar, read from ProcessImage on the first DataChange; -1 means it
    /// has not been read yet.
    /// </summary>
    private float m_barWidth = -1f;
    /// <summary>
    /// Pay tag made for the current record; it is destroyed when the record changes.
    /// </summary>
    private GameObject m_payTag = null;

    bool _show = false;
    private bool ImageNotLoaded = false;
    private bool Loading = false;

    /// <summary>
    /// Handles "enter" and "exit" directly. Any other event on an off-shelf program outside
    /// selecting mode shows an unavailable dialog and is consumed by returning true; otherwise
    /// returning false lets the event pass on.
    /// </summary>
    public bool EventHandler(string eventType, UEventData eventData, GameObject eventGameObject)
    {
        if (eventType == "enter")
        {
            Name.OnScroll();
            if (SelectedBg != null)
            {
                SelectedBg.SetActive(true);
            }
            // Off-shelf items keep the play button hidden. The listener added here is removed in
            // OnDisable, which "exit" also runs.
            if (!Invalid.activeSelf)
            {
                PlayBtn.gameObject.SetActive(true);
                PlayBtn.onClick.AddListener(OnClickPlayBtn);
            }
            return true;
        }
        else if (eventType == "exit")
        {
            OnDisable();
            return true;
        }
        else
        {
            BrowsHistoryData HData = (BrowsHistoryData)data;
            if (HData.programStatus == ProgramStatus.DOWN && !JBrowseHistoryPanel.SelectStatu)
            {
                ToastViewManager.GetInstence().ShowSingleBtnDialog("异常提示", "抱歉,该节目已下架，无法播放！", "确定", null);
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Setting Show to true loads the record's picture into Bg; setting it to false only stores the
    /// flag.
    /// </summary>
    public bool Show
    {
        get
        {
            return _show;
        }
        set
        {
            _show = value;
            if (_show)
            {
                BrowsHistoryData data = this.data as BrowsHistoryData;
                Bg.ImageUrl = data.pic_url;
            }
        }
    }


    public WData data
    {
        get
        {
            return m_data;
        }
        set
        {
            // Assigning the same record again does nothing; a different record is redrawn through
            // DataChange.
            if (m_data == value)
                return;
            m_data = value;
            DataChange();
        }
    }

    public bool selected
    {
        get { return m_select; }
        set
        {
            // Outside selecting mode the assignment is ignored; inside it, a change is written
            // back to the record and the check mark is updated.
            if (!JBrowseHistoryPanel.SelectStatu)
                return;
            if (m_select != value)
            {
                BrowsHistoryData data = (BrowsHistoryData)this.data;
                m_select = value;
                data.selected = m_select;
                SelectChange();
            }
        }
    }

    /// <summary>
    /// 版权方
    /// </summary>
    /// <param name="vd"></param>
    /// <returns></returns>
    public string getVedioType(VideoDetail vd)
    {
        // Maps the source to a provider label: Live gives "live", Lewo and Wasu give "recorded",
        // anything else gives "content_packge"; the starting value is always overwritten.
        string Provider = "live";
        switch (vd.VideoFrom)
        {
            case VideoFrom.Live:
                Provider = "live";
                break;
            case VideoFrom.Lewo:
            case VideoFrom.Wasu:
                Provider = "recorded";
                break;
            default:
                Provider = "content_packge";
                break;
        }
        return Provider;
    }


    void OnClickPlayBtn()
    {
        BrowsHistoryData mdata = (BrowsHistoryData)data;
        // Off-shelf programs get a dialog instead of playback.
        if (mdata.programStatus == ProgramStatus.DOWN)
        {
            ToastViewManager.GetInstence().ShowSingleBtnDialog("异常提示", "抱歉,该节目已下架，无法播放！", "确定", null);
            return;
        }
        NetTools.DoWithDetecteNetStatus(() =>
        {
            // The same data is read as ShopWindowData here, and its stype picks which detail
            // request to make.
            ShopWindowData itemData = data as ShopWindowData;
            switch (itemData.stype)
            {
                //--------------------电影点播------------------------
                case ShopWindowType.Film:

                    ShopWindowModel.Instance.GetFilmDetail(itemData.linkArrangeValue, (d) =>
                    {
                        if (GetComponent<ScaleEffectAsLayoutItem>() != null) GetComponent<ScaleEffectAsLayoutItem>().OnPointerExit(null);
                        var detail = (d as FilmDetailData).GetDetail();
                        SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.HistoryFlag = true;
                        // Resume point as a fraction: 1800 of 3600 seconds gives 0.5; the float
                        // cast on TotalTime keeps the division fractional.
                        SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentProgress = mdata.playTime / (float)mdata.TotalTime;

                        // Playback starts only when the detail carries a URL, and UICanvas.Restore
                        // runs first.
                        if (detail.Url != null)
                        {
                            UICanvas.Instance.Restore();
                            SynSingleton<MovieMgr>.Instance.PlayVideo(detail);
                        }
                    });
                    break;
                //----------------------引力波直播页--------------------------------
                case ShopWindowType.LiveRadio:
                //-------------------------纬度高清直播--------------------------------
                case ShopWindowType.Teleplay:
                    // LiveRadio and Teleplay share this live-detail path.
                    ShopWindowModel.Instance.GetLiveDetail(itemData.linkArrangeValue, (d) =>
                    {
                        var detail = (d as LivePlayData).GetDetail();
                        if (detail.Url != null)
                        {
                            UICanvas.Instance.Restore();
                            SynSingleton<MovieMgr>.Instance.PlayVideo(detail);
                        }
                    });
                    break;
                //-------------------小剧场(经纬度回看)--------------------
                case ShopWindowType.DynamicProgram:
                    ShopWindowModel.Instance.GetDynamicProgramDetail(itemData.linkArrangeValue, (d) =>
                    {
                        var detail = (d as CinemaInteractData).GetDetail();
                        if (detail != null)
                        {
                            // The container fields are copied from the record before playing; this
                            // path has no URL check and no Restore call.
                            detail.ContainerCode = itemData.ContainerCode;
                            detail.ContainerStype = itemData.ContainerStype;
                            detail.linkValueInContainer = itemData.linkArrangeValue;
                            SynSingleton<MovieMgr>.Instance.PlayVideo(detail);
                        }
                    });
                    break;
                //-----------------------安排是容器页---------------------
                case ShopWindowType.Arrange:
                //--------------------推荐位容器页--------------------------
                case ShopWindowType.Recommendpage:
                    // Container pages and unlisted types do nothing here.
                    break;

                default:
                    break;
            }
        });
    }

    private void DataChange()
    {
        var data = (BrowsHistoryData)this.data;
        Name.RealText = data.shop_window_name;
        TotalPlayTime.text = GetHourAndMinute(data.TotalTime);
        // A zero total hides the time bar, so the progress is never computed against a zero total.
        if (data.TotalTime != 0)
        {
            TimeGO.SetActive(true);
            var progress = (float)data.playTime / (float)data.TotalTime;
            // Watched time beyond the total is clamped: 4000 of 3600 seconds gives 1.11, which is
            // drawn as 1.
            progress = progress > 1.0f ? 1.0f : progress;
            Vector2 size = ProcessImage.sizeDelta;
            // The width is captured once, so later records scale from the full bar rather than
            // from one already shortened.
            if (m_barWidth < 0f)
                m_barWidth = size.x;
            // Scales the bar's full width, taken on first use, by the progress.
            ProcessImage.sizeDelta = new Vector2(progress * m_barWidth, size.y);
        }
        else
        {
            TimeGO.SetActive(false);
        }
        Invalid.SetActive(data.programStatus == ProgramStatus.DOWN);

        //根据编辑状态，进行item响应的显示
        if (JBrowseHistoryPanel.SelectStatu)
            StatuChange("selecting");
        else
            StatuChange("normal");
        // A selected record goes through the selected setter, which applies only in selecting
        // mode. Otherwise a leftover check mark is cleared directly, skipping the setter's mode
        // check.
        if (data.selected)
        {
            selected = true;
        }
        else if (m_select)
        {
            m_select = false;
            SelectChange();
        }
        // Only dynamic programs keep a single pay tag; any earlier one is removed first.
        if (m_payTag != null)
        {
            UnityEngine.Object.Destroy(m_payTag);
            m_payTag = null;
        }
        if (data.stype == ShopWindowType.DynamicProgram)
        {
            GameObject payTag = UnityEngine.Object.Instantiate(needPayTagPrefab, leftTagsRoot, false);
            payTag.GetComponent<VideoPayTag>().VideoCornerType = CornerType.DynamicProgram;
            m_payTag = payTag;
        }

    }

    /// <summary>
    /// Returns hours, minutes and seconds: 3725 seconds gives 1, 2 and 5, shown as "01:02:05"; 100
    /// hours or more print three hour digits.
    /// </summary>
    private string GetHourAndMinute(int time)
    {
        int hour = time /3600;
        int minute = (time - hour*3600) / 60;
        int second = time - hour*3600 - minute * 60;

        string HOUR = hour.ToString("00");
        string MINUTE = minute.ToString("00");
        string SECOND = second.ToString("00");

        return HOUR + ":" + MINUTE + ":" + SECOND;
    }

    //根据当前状态更改UI
    private void SelectChange()
    {
        SelectItem.SetActive(m_select);
    }

    public void OnDestroy()
    {
        // Removes the observer that Awake added under the same key.
        NotificationCenter.GetInstance().RemoveObsever("HistorySelect".GetHashCode(), StatuChange);
    }

    /// <summary>
    /// Also runs on "exit", undoing what "enter" set up.
    /// </summary>
    void OnDisable()
    {
        Name.OnStopScroll();
        if (SelectedBg != null)
        {
            SelectedBg.SetActive(false);
        }
        PlayBtn.gameObject.SetActive(false);
        PlayBtn.onClick.RemoveListener(OnClickPlayBtn);
    }

    /// <summary>
    /// Any status other than "selecting" gives the normal layout; only selecting mode enables the
    /// UTriggerClick component.
    /// </summary>
    void StatuChange(object statu)
    {
        string Statu = (string)statu;

        if (Statu == "selecting")
        {
            SelectStatu.gameObject.SetActive(true);
            NomalStatu.gameObject.SetActive(false);
            GetComponent<UTriggerClick>().enabled = true;
            m_canSelected = true;
        }
        else
        {
            SelectStatu.gameObject.SetActive(false);
            NomalStatu.gameObject.SetActive(true);
            GetComponent<UTriggerClick>().enabled = false;
            m_canSelected = false;
        }
    }

    void Awake()
    {
        NotificationCenter.GetInstance().AddObsever("HistorySelect".GetHashCode(), StatuChange);
    }

    void Update()
    {

    }
}
