/*
 * Shows a collection's name, video count and brief, with either a buy button or a play-in-order
 * button, and pages its medias maxItemCount at a time. Open expects panelData from InitData: it
 * fills the header, computes the page count, renders the requested page through the child
 * ListDataRenderer, and announces the page slider, passing OpenPage as its page callback.
 * Analytics are logged on open, on play-in-order and on destroy, the last with the seconds since
 * Open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Mivetix;

/// <summary>
/// 专辑/Campaign合集页面
/// </summary>
public class CompilationPanel : BasePanel
{
    public int maxItemCount = 6;              //一页最大影片数
    private int pagesCount = 1;               //总共的页数
    private int maxBriefLength = 60;        //名字显示最大显示长度

    public Text compilationName;               //简介及合集名字
    public Text brief;
    public Text countText;
    public GameObject playInOrderBtn;               //顺序播放按钮
    public GameObject buyBtn;

    private WData meidiasData;           //合集里的数据

    /// <summary>
    /// Set in Open; OnDestroy logs the time elapsed since it as the browse duration.
    /// </summary>
    private float timeOpen;
    /// <summary>
    /// Found in Open; each OpenPage call writes the items for one page into it.
    /// </summary>
    private ListDataRenderer dataRender;

    public override BasePanel InitData(WData d)
    {
        panelData = d;
        return this;
    }

    public override void Open(int pageNum = 1, bool justRefresh = false)
    {
        timeOpen = Time.time;
        SendBrowseBI();
        Reset();
        BrandZoneData data = panelData as BrandZoneData;
        dataRender = GetComponentInChildren<ListDataRenderer>();

        if (dataRender != null)
        {
            compilationName.text = data.DisplayName;       //简介及合集名字
            meidiasData = data.Medias;

            countText.text = "共" + data.Medias.Count + "个视频";

            // Unpaid chargeable collections get the buy button with Price divided by 100, so 1990
            // shows as ￥19.9, and the brief is narrowed to 300 to fit beside it, against 370
            // otherwise.
            if (data.IsChargeable && !data.Goodspayed)
            {
                buyBtn.SetActive(true);
                playInOrderBtn.SetActive(false);
                var buyTitle = "  /  <color=#00D6B1ff>已购买</color>";
                // SingleBuyContentPackage gets the program-package label; every other type gets
                // the collection label.
                if(data.stype == ShopWindowType.SingleBuyContentPackage)
                    buyTitle = "购买节目包观看券￥" + (data.Price / 100f);
                else
                    buyTitle = "购买合集观看券￥" + (data.Price / 100f);
                buyBtn.GetComponentInChildren<Text>(true).text = buyTitle;
                Vector2 sizeDelta = brief.rectTransform.sizeDelta;
                sizeDelta.x = 300f;
                brief.rectTransform.sizeDelta = sizeDelta;
            }
            else
            {
                countText.text += "";
                buyBtn.SetActive(false);
                playInOrderBtn.SetActive(true);
                Vector2 sizeDelta = brief.rectTransform.sizeDelta;
                sizeDelta.x = 370f;
                brief.rectTransform.sizeDelta = sizeDelta;
            }

            //简介
            if (!string.IsNullOrEmpty(data.Introduction))
            {
                brief.text = "简介：" + data.Introduction;
            }
            else
            {
                brief.text = data.Introduction;
            }


            // The width set above must be in place first: the brief is laid out at its current
            // rect size to count the visible characters, and longer text is cut to leave room for
            // three dots, so with 50 visible of 80 the first 47 are kept plus "...".
            brief.cachedTextGenerator.Populate(brief.text, brief.GetGenerationSettings(brief.rectTransform.rect.size));
            int showChars = brief.cachedTextGenerator.characterCountVisible;
            if (brief.text.Length > showChars)
            {
                brief.text = brief.text.Substring(0, showChars - 3) + "...";
            }

            //页码
            pagesCount = Mathf.CeilToInt(meidiasData.Count * 1f / maxItemCount);
            pagesCount = pagesCount != 0 ? pagesCount : 1;
            OpenPage(pageNum);
            // justRefresh is passed on as the slider's quiet flag.
            SetPageSlider(pageNum,justRefresh);
        }
        else
        {
            Debug.LogError("CompilationPage下没有ListDataRender！");
        }
    }

    private void SetPageSlider(int pageNum, bool isQuiet)
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pagesCount,pageNum,OpenPage,isQuiet));
    }

    public void RecoverPageSlider()
    {
        // Re-announces the slider with the stored page count and current page, always in non-quiet
        // mode.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pagesCount, CurrentPageNum, OpenPage, false));
    }
    protected override void Reset()
    {
        compilationName.text = "";
        brief.text = "";
        countText.text = "";
    }

    //打开指定页码
    private void OpenPage(int idx)
    {
        // Out-of-range numbers, including any sent by the slider, are ignored and leave
        // currentPageIndex unchanged.
        if (idx < 1 || idx > pagesCount)
            return;
        currentPageIndex = idx;
        ShopWindowData wd = new ShopWindowData();

        // Page idx covers indices (idx-1)*maxItemCount up to but not including idx*maxItemCount,
        // clipped to the count, so page 3 of 13 medias at 6 per page holds only index 12.
        for (int i = (idx - 1) * maxItemCount; i < idx * maxItemCount && i < meidiasData.Count; i++)
        {
            wd.AddWData(meidiasData[i]);
        }

        dataRender.SetListData(wd);
        dataRender.GetComponent<UnityEngine.UI.LayoutGroup>().enabled = true;
    }

    /// <summary>
    /// 点击顺序播放按钮
    /// </summary>
    public void OnClickInOrderPlayBtn()
    {
        BrandZoneData data = panelData as BrandZoneData;
        // Unpaid chargeable collections cannot be played in order; Open also hides this button for
        // them.
        if (data.IsChargeable && !data.Goodspayed)
            return;

        // Inside the network-status callback the click is logged and the whole media list plays,
        // not only the current page.
        NetTools.DoWithDetecteNetStatus(()=>
        {
            SendClickBI();
            if (meidiasData.Count > 0)
                SynSingleton<MovieMgr>.Instance.PlayVideo(meidiasData.ListData);
        });
    }

    public void OnClickBuyBtn()
    {
        // Reads panelData as a ContentPage; the pay window receives its pack code, display name
        // and raw price.
        var cp = panelData as ContentPage;
        if (cp.IsChargeable && !cp.Goodspayed)
        {
            VideoDetail vd = new VideoDetail();
            vd.VideoFrom = VideoFrom.App;
            vd.Id = cp.PackCode;
            vd.Title = cp.DisplayName;
            vd.VedioPrice = cp.Price;
            Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, vd);
        }
    }

    /// <summary>
    /// 找到影片串在合集的索引,整个合集的，非单页的
    /// </summary>
    /// <param name="sd"></param>
    /// <returns></returns>
    public int GetIndexOfShopWindowData(ShopWindowData sd)
    {
        // The search runs over the whole media list, so the index counts from the start of the
        // collection, not from the current page.
        return meidiasData.ListData.IndexOf(sd);
    }

    /// <summary>
    /// 浏览埋点
    /// </summary>
    private void SendBrowseBI()
    {
        PagePerStruct CCPS = new PagePerStruct();
        // ContentPackage maps to programSet and any other content-page type to programPackage,
        // with the pack code as topic id; brand-zone data maps to topic with its parent code.
        if (panelData is ContentPage)
        {
            if ((panelData as ContentPage).stype == ShopWindowType.ContentPackage)
            {
                CCPS.currentPageId = "programSet";
            }
            else
            {
                CCPS.currentPageId = "programPackage";
            }
            CCPS.topicPageId = (panelData as ContentPage).PackCode;
        }
        else if (panelData is BrandZoneData)
        {
            CCPS.currentPageId = "topic";
            CCPS.topicPageId = (panelData as BrandZoneData).ParentCode;
        }
        CCPS.topicName = (panelData as BrandZoneData).DisplayName;
        CCPS.isChargeable = (panelData as BrandZoneData).IsChargeable.ToString();
        SynSingleton<ActivityLogMgr>.Instance.LiveScanAndPrevueLog(CCPS, "browse_view");
    }

    /// <summary>
    /// 点击埋点
    /// </summary>
    private void SendClickBI()
    {
        ShopWindowData vd = null;
        PagePerStruct CCPS = new PagePerStruct();
        if (panelData is ContentPage)
        {
            if ((panelData as ContentPage).stype == ShopWindowType.ContentPackage)
            {
                CCPS.currentPageId = "programSet";
            }
            else
            {
                CCPS.currentPageId = "programPackage";
            }
            CCPS.topicPageId = (panelData as ContentPage).PackCode;
        }
        else if (panelData is BrandZoneData)
        {
            CCPS.currentPageId = "topic";
            CCPS.topicPageId = (panelData as BrandZoneData).ParentCode;
        }
        CCPS.topicName = (panelData as BrandZoneData).DisplayName;
        // The type of the first media picks the next-page id; types other than Film, LiveRadio and
        // DynamicProgram leave it unset.
        if (meidiasData.Count > 0)
        {
            vd = meidiasData[0] as ShopWindowData;
            switch (vd.stype)
            {
                case ShopWindowType.Film:
                    CCPS.nextPageId = "videoDetails";
                    break;
                case ShopWindowType.LiveRadio:
                    CCPS.nextPageId = "liveDetails";
                    break;
                case ShopWindowType.DynamicProgram:
                    CCPS.nextPageId = "dramaDetails";
                    break;
            }
            CCPS.vedioSid = vd.linkArrangeValue;
            CCPS.vedioName = vd.shop_window_name;
        }
        SynSingleton<ActivityLogMgr>.Instance.PackageClickLog(CCPS);
    }

    private void OnDestroy()
    {
        PagePerStruct CCPS = new PagePerStruct();
        if (panelData is ContentPage)
        {
            if ((panelData as ContentPage).stype == ShopWindowType.ContentPackage)
            {
                CCPS.currentPageId = "programSet";
            }
            else
            {
                CCPS.currentPageId = "programPackage";
            }
            CCPS.topicPageId = (panelData as ContentPage).PackCode;
        }
        else if (panelData is BrandZoneData)
        {
            CCPS.currentPageId = "topic";
            CCPS.topicPageId = (panelData as BrandZoneData).ParentCode;
        }
        CCPS.topicName = (panelData as BrandZoneData).DisplayName;
        CCPS.isChargeable = (panelData as BrandZoneData).IsChargeable.ToString();
        // Whole seconds since Open, converted through CalculationMethods.ToInt.
        CCPS.duration = CalculationMethods.ToInt(Time.time - timeOpen).ToString();
        SynSingleton<ActivityLogMgr>.Instance.LiveScanAndPrevueLog(CCPS, "browse_duration");
    }
}
