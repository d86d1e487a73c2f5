/*
 * Acts as the hover overlay for a shop-window tile: assigning swData picks which action buttons
 * the content type gets. OnPointerEnter and OnPointerExit show or hide the button row together
 * with a dark backing image. The play, detail, enter and download handlers read the same record.
 * All of them except download run inside a network check, and most of them log a click through
 * ActivityLogMgr before fetching details or opening a page or scene. SendClickPlayAndDetailBI
 * derives the logged page context from the nearest CompilationPanel ancestor, or falls back to the
 * home page when there is none.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using RallaLia.UI;
using UnityEngine.UI;

public class ItemMark : MonoBehaviour
{
    public GameObject btnRoot;
    public GameObject playBtn;
    public GameObject detailBtn;
    public GameObject downloadBtn;
    public GameObject enterBtn;

    /// <summary>
    /// Backing field shared by swData; handlers read it through either name and see the same
    /// record.
    /// </summary>
    ShopWindowData mData;

    public ShopWindowData swData
    {
        get
        {
            return mData;
        }

        set
        {
            // Playable film, teleplay and dynamic types get play and detail buttons. Live, show
            // and football get play only. Link and package-like types get only the enter button.
            // Any other type hides all three.
            mData = value;
            if (mData != null)
            {
                switch (mData.stype)
                {
                    case ShopWindowType.Film://观影(点播)
                    case ShopWindowType.Teleplay:
                    case ShopWindowType.DynamicProgram://隐星剧场(动态)
                        playBtn.SetActive(true);
                        detailBtn.SetActive(true);
                        enterBtn.SetActive(false);
                        break;
                    case ShopWindowType.LiveRadio://直播影片
                        playBtn.SetActive(true);
                        detailBtn.SetActive(false);
                        enterBtn.SetActive(false);
                        break;
                    case ShopWindowType.ShowPlace:    //演艺
                    case ShopWindowType.FootBall://足球直播
                        playBtn.SetActive(true);
                        detailBtn.SetActive(false);
                        enterBtn.SetActive(false);
                        break;
                    case ShopWindowType.Arrange://链接
                    case ShopWindowType.Recommendpage:
                    case ShopWindowType.ShowList:
                    case ShopWindowType.ContentPackage:
                    case ShopWindowType.SingleBuyContentPackage:
                    case ShopWindowType.BrandZone://品牌专区
                        playBtn.SetActive(false);
                        detailBtn.SetActive(false);
                        enterBtn.SetActive(true);
                        break;
                    default:
                        playBtn.SetActive(false);
                        detailBtn.SetActive(false);
                        enterBtn.SetActive(false);
                        break;
                }
                // Whenever data is present, the download button is always hidden, whatever the
                // type.
                downloadBtn.SetActive(false);

            }
            else
            {
                // A null record hides play and detail only; the enter and download buttons keep
                // whatever state they had.
                playBtn.SetActive(false);
                detailBtn.SetActive(false);
            }
        }
    }

    public void OnPointerEnter()
    {
        // Hover shows the button row and enables the backing Image as a 30% black overlay.
        btnRoot.gameObject.SetActive(true);
        GetComponent<Image>().enabled =true;
		GetComponent<Image>().color = new Color(0, 0, 0, 0.3f);
    }

    public void OnPointerExit()
    {
        btnRoot.gameObject.SetActive(false);
        GetComponent<Image>().enabled = false;
		// On exit the Image is disabled and its alpha is left at 0.01.
		GetComponent<Image>().color = new Color(0, 0, 0, 0.01f);
    }
    public void OnClickPlayBtn()
    {
        NetTools.DoWithDetecteNetStatus(delegate
        {
            // The click is logged before the detail request, so it is recorded even when the fetch
            // later yields nothing playable.
            SendClickPlayAndDetailBI();

            switch (swData.stype)
            {
                case ShopWindowType.Film:
                    ShopWindowModel.Instance.GetFilmDetail(swData.linkArrangeValue, delegate (WData d)
                    {
                        var data = d as FilmDetailData;
                        VideoDetail vd = data.GetDetail();
                        // A film is played only when a detail with a URL comes back. Container
                        // fields are copied first so playback knows where it was launched from.
                        if (vd != null && vd.Url != null)
                        {
                            vd.ContainerCode = swData.ContainerCode;
                            vd.ContainerStype = swData.ContainerStype;
                            vd.linkValueInContainer = swData.linkArrangeValue;
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.Arrange:
                    break;
                case ShopWindowType.LiveRadio:
                    ShopWindowModel.Instance.GetLiveDetail(swData.linkArrangeValue, delegate (WData d)
                    {
                        var data = d as LivePlayData;
                        VideoDetail vd = data.GetDetail();
                        //加入直播播放限制
                        if (data.LiveStatus == 0)
                        {
                            // Live status 0 and 2 block playback and show a timed notice through
                            // PayMediaWarningManager. Every other status falls through and plays
                            // when the detail has a URL.
                            Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播未开始", 3);
                        }
                        else if (data.LiveStatus == 2)
                        {
                            Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播已结束", 3);
                        }
                        else if (vd != null && vd.Url != null)
                        {
                            vd.ContainerCode = swData.ContainerCode;
                            vd.ContainerStype = swData.ContainerStype;
                            vd.linkValueInContainer = swData.linkArrangeValue;
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.DynamicProgram:
                    ShopWindowModel.Instance.GetDynamicProgramDetail(swData.linkArrangeValue, delegate (WData d)
                    {
                        // Dynamic programs need only a non-null detail; the URL is not checked
                        // here.
                        VideoDetail vd = (d as CinemaInteractData).GetDetail();
                        if (vd != null)
                        {
                            vd.ContainerCode = swData.ContainerCode;
                            vd.ContainerStype = swData.ContainerStype;
                            vd.linkValueInContainer = swData.linkArrangeValue;
                            SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                        }
                    });
                    break;
                case ShopWindowType.Teleplay:
                    break;
                case (ShopWindowType.ShowPlace):
                    break;
                case ShopWindowType.FootBall:
                    // The bundle must be added before Show so the splash scene receives its
                    // initData. The array holds three fixed strings followed by the match as JSON.
                    ContextDefine.scene_soccerVR_Splash.AddBundle("initData", 
                        new string[] { 
                        "StartScene",
                        "startSoccerVR",
                        "MatchInfo",
                        swData.FootBall.ToFootballNeedJson(),
                        });
                    Singleton<ContextManager>.Instance.Show(ContextDefine.scene_soccerVR_Splash);
                    break;
            }
        });

    }

    /// <summary>
    /// Only film, teleplay and dynamic types open the detail page. They log first, then pass the
    /// whole record under the Data key.
    /// </summary>
    public void OnClickDetailBtn()
    {
        NetTools.DoWithDetecteNetStatus(delegate
        {
            switch (swData.stype)
            {
                case ShopWindowType.Film:
                case ShopWindowType.Teleplay:
                case ShopWindowType.DynamicProgram:
                    SendClickPlayAndDetailBI();
                    ContextDefine.page_FilmDetail.AddBundle("Data", swData);
                    Singleton<ContextManager>.Instance.Show(ContextDefine.page_FilmDetail);
                    break;
                case ShopWindowType.Arrange:
                    break;
                case ShopWindowType.LiveRadio:
                    break;
            }
        });
    }

    /// <summary>
    /// Builds one PagePerStruct for play and detail clicks. The current page and topic come from
    /// the enclosing CompilationPanel's data type, or from the record's container when no such
    /// panel exists.
    /// </summary>
    private void SendClickPlayAndDetailBI()
    {
        PagePerStruct psp = new PagePerStruct();
        CompilationPanel parentBody = GetComponentInParent<CompilationPanel>();
        if (parentBody != null)
        {
            // A ContentPage whose stype is ContentPackage is logged as programSet; any other
            // ContentPage is logged as programPackage. Both use PackCode as the topic id.
            if (parentBody.Data is ContentPage)
            {
                if ((parentBody.Data as ContentPage).stype == ShopWindowType.ContentPackage)
                {
                    psp.currentPageId = "programSet";
                }
                else
                {
                    psp.currentPageId = "programPackage";
                }
                psp.topicPageId = (parentBody.Data as ContentPage).PackCode;
            }
            else if (parentBody.Data is BrandZoneData)
            {
                psp.currentPageId = "topic";
                psp.topicPageId = (parentBody.Data as BrandZoneData).ParentCode;
            }
            // The topic name is filled only for brand-zone parents, so ContentPage clicks log no
            // topic name.
            if (parentBody.Data is BrandZoneData)
            {
                psp.topicName = (parentBody.Data as BrandZoneData).DisplayName;
            }
        }
        else
        {
            // Without a CompilationPanel ancestor the tile is treated as a home-page tile, and its
            // own container code and name are used.
            psp.currentPageId = "homePage";
            psp.topicPageId = mData.ContainerCode;
            psp.topicName = mData.ContainerName;
        }
        // The next page is set only for film, live and dynamic types; teleplay and others leave it
        // unset.
        switch (swData.stype)
        {
            case ShopWindowType.Film:
                psp.nextPageId = "videoDetails";
                break;
            case ShopWindowType.LiveRadio:
                psp.nextPageId = "liveDetails";
                break;
            case ShopWindowType.DynamicProgram:
                psp.nextPageId = "dramaDetails";
                break;
            default:
                break;
        }
        psp.vedioSid = mData.linkArrangeValue;
        psp.vedioName = mData.shop_window_name;
        SynSingleton<ActivityLogMgr>.Instance.PackageClickLog(psp);
    }

    public void OnClickDownloadBtn()
    {
        // No network check is made here. The film detail is requested whatever the stype.
        ShopWindowModel.Instance.GetFilmDetail(swData.linkArrangeValue, delegate (WData d)
        {
            FilmDetailData detail = d as FilmDetailData;
            // The download starts only when the detail has DLDots. Its URL, name and picture come
            // from the record, while the type, render type and code come from DLDots.
            if (detail.DLDots != null)
                DownLoadManager.Instance.DownLoad(mData.downLoadUrl, mData.shop_window_name, mData.pic_url, detail.DLDots.VideoType, detail.DLDots.RenderType, detail.DLDots.Code);
        });
    }

    /// <summary>
    /// Only link and package-like types act here: they log a click, then ask the MainView
    /// ancestor's panel manager to open a level-2 panel for the record. The other listed types do
    /// nothing.
    /// </summary>
    public void OnClickEnterBtn()
    {
        NetTools.DoWithDetecteNetStatus(delegate
        {
            switch (mData.stype)
            {
                case ShopWindowType.Film:
                case ShopWindowType.LiveRadio:
                case ShopWindowType.Teleplay:
                    break;
                case ShopWindowType.Arrange:
                case ShopWindowType.Recommendpage:
                case ShopWindowType.ShowList:
                case ShopWindowType.ContentPackage:
                case ShopWindowType.SingleBuyContentPackage:
                case ShopWindowType.BrandZone://品牌专区
                    // Package types are logged with the package next-page id; link and brand-zone
                    // types are logged as topic. Recommendpage and ShowList open the panel without
                    // logging.
                    if (mData.stype == ShopWindowType.ContentPackage || mData.stype == ShopWindowType.SingleBuyContentPackage)
                    {
                        PagePerStruct psp = new PagePerStruct();
                        psp.currentPageId = "homePage";
                        psp.nextPageId = "content_packge";
                        psp.topicPageId = mData.ContainerCode;
                        psp.topicName = mData.ContainerName;
                        psp.vedioSid = mData.linkArrangeValue;
                        psp.vedioName = mData.shop_window_name;
                        SynSingleton<ActivityLogMgr>.Instance.PackageClickLog(psp);
                    }
                    else if (mData.stype == ShopWindowType.Arrange || mData.stype == ShopWindowType.BrandZone)
                    {
                        PagePerStruct psp = new PagePerStruct();
                        psp.currentPageId = "homePage";
                        psp.nextPageId = "topic";
                        psp.topicPageId = mData.ContainerCode;
                        psp.topicName = mData.ContainerName;
                        psp.vedioSid = mData.linkArrangeValue;
                        psp.vedioName = mData.shop_window_name;
                        SynSingleton<ActivityLogMgr>.Instance.PackageClickLog(psp);
                    }

                    gameObject.GetComponentInParent<MainView>().panelsManager.OpenLevel2Panel(mData, 1, false);
                    break;
                case ShopWindowType.FootBall:
                    break;
            }
        });

    }
}
