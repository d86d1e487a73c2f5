/*
 * Shows one film or VR video's details in a UI panel and drives its play, subscribe and
 * offline-cache actions. A caller passes the item to InitData, which picks the film or video
 * layout from VideoType, then calls Open, which clears the old fields, detaches the previous
 * download's callback and fills text, images and counts from the bound FilmDetailData. In the
 * video layout, Open also looks up an existing download by display name, while download starts a
 * new one after login; both hook DownloadUIresponse as the record's status callback. That callback
 * stores Currentstatu and, while loading, runs a coroutine that polls progress every half second,
 * and OnClickPlayBtn reads Currentstatu to choose local or online playback.
 */
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;
using System.Collections;
using DG.Tweening;
using RallaLia.Data;

public class FilmDetailPanel : BasePanel
{
    public WebImage filmImage;                      //video 的image
    public Text filmTitle;                          //标题
    public Text filmBrief;                          //简介
    public Text filmScore;                          //分数
    public PlayCountNum playCount;                  //影片播放次数
    public Text district;                           //地区
    public Text years;                              //年份
    public Text directorname;                       //导演
    public Text actors;                             //演员
    public GameObject subscribeButton;              //订阅按钮
    public GameObject upMoveBriefBtn;               //向上移动简介按钮
    public GameObject downMoveBriefBtn;             //向下移动简介按钮
    public VRScrollRect briefScrollRect;            //简介 滑动器
    public GameObject playBtn;                      //播放按钮 

    public downloadState downloadUI;                //下载状态管理器
    public timeDuration duration;                   //video 时间长度
    public Text publisherName;
    public PlayCountNum fansNum;                    //video 播放次数
    public RawImage publisherLogo;
    [HideInInspector]
    public DetailType paneltype;                    //当前 面板 type
    public GameObject filmDateSpecial;
    public GameObject videoDateSpecial;
    //绑定的片子数据
    private FilmDetailData fdData;

    //订阅状态  0 表示未订阅   1 表示订阅
    private int hasFollowed = 0;

    /// <summary>
    /// Must be set before Open. Together with IsPaid it decides whether caching is offered in
    /// SetStartdownlaodState, and download passes it to AnalysisUrl.
    /// </summary>
    [HideInInspector]
    public bool chargeable;

    /// <summary>
    /// When chargeable is true and this is false, the item is shown as not cacheable, and on play
    /// it goes straight to MovieMgr.PlayVideo without the interactive-show lookup.
    /// </summary>
    [HideInInspector]
    public bool IsPaid;
    /// <summary>
    /// Download record bound to the shown item; null when no record was found or started for it.
    /// Open clears it, and SetStartdownlaodState or download fills it.
    /// </summary>
    private DownloadData downdate;
    /// <summary>
    /// Last status reported by the bound download. Only DownloadUIresponse changes it and Open does
    /// not reset it, so OnClickPlayBtn also requires downdate to be non-null before treating
    /// Complete as meaning the current item.
    /// </summary>
    public DownloadStatu Currentstatu;
    string Third_tips = "需要登录才能缓存视频到本地，确定登录吗？";

    void Awake()
    {
        // The play button stays hidden until Open has bound fdData, so OnClickPlayBtn is not
        // reachable before data exists.
        playBtn.SetActive(false);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="d"></param>
    /// <returns>返回自己</returns>
    public override BasePanel InitData(WData d)
    {
        // Open reads panelData rather than its argument, so InitData must run before every Open.
        panelData = d;

        // Precondition: d must be a FilmDetailData, because the cast result is used without a null
        // check.
        FilmDetailData data = d as FilmDetailData;
        Debug.Log("ProgramType" + data.VideoType);
        // Only the exact lowercase string "vr" selects the video layout; any other value,
        // including null, gives the film layout.
        if (data.VideoType == "vr")
        {
            paneltype = DetailType.VideoDetailPanel;
            filmDateSpecial.SetActive(false);
            videoDateSpecial.SetActive(true);
        }
        else
        {
            paneltype = DetailType.FilmDetailPanel;
            filmDateSpecial.SetActive(true);
            videoDateSpecial.SetActive(false);
        }
        // Returning the panel lets callers chain InitData(data).Open().
        return this;
    }

    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="pageNum">页面标号</param>
    /// <param name="justRefresh">是否仅仅刷新</param>
    public override void Open(int pageNum = 1, bool justRefresh = false)
    {
        // Reset clears the header fields and hides play, so the previous item's title, score and
        // image do not show while the new one fills in.
        Reset();
        // The previous item's download lets go of this panel's callback, unless another view has
        // taken its status slot since.
        if (downdate != null && downdate.DownLoadStaus == (System.Action<DownloadStatu>)DownloadUIresponse)
            downdate.DownLoadStaus = null;
        // The progress poller was started by name, so it has to be stopped by the same string;
        // this ends polling for the previous item's download.
        StopCoroutine("updateDownloadProcess");
        downdate = null;
        fdData = panelData as FilmDetailData;
        playBtn.SetActive(true);

        filmTitle.text = fdData.DisplayName;
        playCount.count = fdData.PlayCount;
        filmImage.ImageUrl = fdData.SmallPic;
        if (paneltype == DetailType.FilmDetailPanel)
        {
            filmBrief.text = fdData.Description;
            if (fdData.Area != null)
            {
                district.text = "地区：" + fdData.Area;
            }
            else
            {
                district.text = "地区：";
            }
            if (fdData.Age != null)
            {
                years.text = "年代：" + fdData.Age;
            }
            else
            {
                years.text = "年代：" + fdData.Age;
            }
            if (fdData.Director != null)
            {
                directorname.text = "导演：" + fdData.Director;
            }
            else
            {
                directorname.text = "导演：";
            }
            if (fdData.Actors != null)
            {
                actors.text = "主演：" + fdData.Actors;
            }
            else
            {
                actors.text = "主演：";
            }
            // Score is shown with one decimal place, e.g. 7 becomes "7.0分".
            filmScore.text = fdData.Score.ToString("f1") + "分";
            // The brief's height is set to the text's preferredHeight so the scroll content holds
            // the whole text; the arrow buttons later read this height as contentHeight.
            Vector2 size = filmBrief.rectTransform.sizeDelta;
            size.y = filmBrief.preferredHeight;
            filmBrief.rectTransform.sizeDelta = size;
            // Both arrow buttons are shown only when the scroll position is exactly 1.0; any other
            // position hides both.
            bool ishide = briefScrollRect.verticalNormalizedPosition.Equals(1.0f);
            upMoveBriefBtn.SetActive(ishide);
            downMoveBriefBtn.SetActive(ishide);
        }
        else
        {
            duration.count = fdData.Duration;
            publisherName.text = fdData.PublishName;
            fansNum.count = fdData.FansCount;
            // The publisher logo loads asynchronously through GetTexture while the rest of the
            // fields are filled at once.
            Task task = new Task(GetTexture(fdData.HeadPic), false, true);
            //下载状态初始化
            SetStartdownlaodState(fdData);
            // setSubscribeUI also sets hasFollowed, and the branch below sets it to the same value
            // from isFollow.
            setSubscribeUI(fdData.isFollow);
            if (fdData.isFollow)
            {
                hasFollowed = 1;
            }
            else
            {
                hasFollowed = 0;
            }
        }
    }

    /// <summary>
    /// 订阅按钮点击，不保证成功
    /// </summary>
    public void OnClickSubscribe()
    {
        //修改订阅状态
        if(!PluginDataManager.GetInstance().isLogin())
        {
            //打开登录面板
            ContextManager.Instance.Show(ContextDefine.panel_UserLogin);
        }
        else
        {
            // para is the requested new state: 1 asks to follow when currently not followed, and 0
            // asks to unfollow.
            int para;
            if (hasFollowed == 1)
                para = 0;
            else
                para = 1;
            // The button look and fan count change only after the server confirms, inside the
            // callback. For example, following with 10 fans shows 11 on success and stays at 10 on
            // failure.
            SubscribeHttpManager.Instance.IsSubscribe(fdData.publisherCode, para, (isattent) =>
            {
                if (isattent)
                {
                    if (para == 1)
                    {
                        setSubscribeUI(true);
                        fansNum.count += 1;
                    }
                    else
                    {
                        setSubscribeUI(false);
                        fansNum.count -= 1;
                    }
                    // A click log is sent for both follow and unfollow, but only when the request
                    // succeeded.
                    PagePerStruct logstruct = new PagePerStruct();
                    logstruct.topicPageId = fdData.publisherCode;
                    logstruct.topicName = fdData.PublishName;
                    SynSingleton<ActivityLogMgr>.Instance.SubScribeClickLog(logstruct);
                }
                else
                {
                    Debug.LogError("Fail in subscribe or unsubscribe!");
                }
            });
        }
    }

    /// <summary>
    /// Assigns the loaded texture only when the task reports isDone; otherwise the logo keeps
    /// whatever texture it had from a previous item.
    /// </summary>
    protected IEnumerator GetTexture(string url)
    {
        var task = TextureManager.LoadAsync(url, 32, 30);
        yield return task;
        if (task.isDone)
        {
            publisherLogo.texture = task.texture;
        }
    }

    #region 重置
    /// <summary>
    /// Clears only the shared header fields. District, years, director, actors and the video-layout
    /// fields keep their old values until Open overwrites them.
    /// </summary>
    protected override void Reset()
    {
        playBtn.SetActive(false);
        filmTitle.text = "";
        filmBrief.text = "";
        filmScore.text = "0分";
        filmImage.ImageUrl = null;
    }
    #endregion

    /// <summary>
    /// Followed state dims the button image and label to alpha 0.7 and shows "取消订阅"; unfollowed
    /// restores alpha 1 and shows "+订阅". RGB comes from the current colours, and hasFollowed is
    /// kept in step so the next OnClickSubscribe toggles from the shown state.
    /// </summary>
    private void setSubscribeUI(bool hadSubcribed)
    {
        Color c = subscribeButton.GetComponent<Image>().color;
        Color ct = subscribeButton.GetComponentInChildren<Text>().color;
        if (hadSubcribed)
        {
            hasFollowed = 1;
            subscribeButton.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 0.7f);
            subscribeButton.GetComponentInChildren<Text>().color = new Color(ct.r, ct.g, ct.b, 0.7f);
            subscribeButton.GetComponentInChildren<Text>().text = "取消订阅";
        }
        else
        {
            hasFollowed = 0;
            subscribeButton.GetComponent<Image>().color = new Color(c.r, c.g, c.b, 1f);
            subscribeButton.GetComponentInChildren<Text>().color = new Color(ct.r, ct.g, ct.b, 1f);
            subscribeButton.GetComponentInChildren<Text>().text = "+订阅";
        }
    }

    /// <summary>
    /// 点击播放
    /// </summary>
    public void OnClickPlayBtn()
    {
        // Container code, type and arrange value from fdData are copied onto the VideoDetail
        // before any play path uses it.
        VideoDetail vd = fdData.GetDetail();
        vd.ContainerCode = fdData.ContainerCode;
        vd.ContainerStype = fdData.ContainerStype;
        vd.linkValueInContainer = fdData.linkValueInContainer;
        // Nothing plays when the detail has no Url, even if a completed download exists.
        if (vd.Url != null)
        {
            // A completed cache plays from the local file through downdate; the online path is
            // used if downdate was never bound.
            if (Currentstatu == DownloadStatu.Complete && downdate != null)
            {
                Debug.Log("已经缓存完成，直接播放本地视频");
                if (downdate != null)
                {
                    MovieMgr.Instance.PlayDownLoadVideo(ContextDefine.scene_movie, downdate.GetDetail(), downdate.VideoType, downdate.RenderType, downdate.PlayUrl);
                }
            }
            else
            {
                // An unpaid chargeable item still goes to PlayVideo with the plain detail,
                // skipping the interactive-show lookup below.
                if (chargeable && !IsPaid)
                {
                    Debug.Log("收费视频，并且未付费");
                    MovieMgr.Instance.PlayVideo(vd);
                }
                else
                {
                    // Interactive shows fetch the dynamic-program detail again from the page's
                    // "Data" bundle and play the new VideoDetail. If that bundle is missing or is
                    // not a DynamicProgram, nothing plays.
                    if(vd.IsInteractShow)
                    {
                        if (ContextDefine.page_FilmDetail.ExistBundle("Data") == true)
                        {
                            var sData = ContextDefine.page_FilmDetail.GetBundle("Data") as ShopWindowData;
                            if (sData.stype == ShopWindowType.DynamicProgram)
                            {
                                ShopWindowModel.Instance.GetDynamicProgramDetail(sData.GetLinkCode(), (d) =>
                                {
                                    // This local fdData shadows the field, so the panel's bound
                                    // data stays unchanged; only the played detail comes from the
                                    // new response.
                                    var fdData = d as FilmDetailData;
                                    vd = fdData.GetDetail();
                                    vd.ContainerCode = fdData.ContainerCode;
                                    vd.ContainerStype = fdData.ContainerStype;
                                    vd.linkValueInContainer = fdData.linkValueInContainer;
                                    MovieMgr.Instance.PlayVideo(vd);
                                });
                            }
                        }
                    }
                    else
                        MovieMgr.Instance.PlayVideo(vd);
                }
            }
        }
    }

    /// <summary>
    /// 点击 向上移动影片简介（文本只有两行的时候会有影片简介滑动，需要点击下上箭头影片简介才会移动）
    /// </summary>
    public void OnClickMovieUpBriefBtn()
    {
        // The step is 40 content units at or above the top and 144 otherwise. Dividing by the
        // scrollable range turns it into a normalized offset; for example, content 400 with
        // viewport 256 at position 0.5 gives 0.5 + 144/144 = 1.5. The tween runs to that unclamped
        // target over 0.3 seconds.
        float step = briefScrollRect.verticalNormalizedPosition >= 1 ? 40 : 144;
        float viewportHeight = briefScrollRect.viewport.rect.height;
        float contentHeight = filmBrief.rectTransform.sizeDelta.y;
        float finalNormalize = (briefScrollRect.verticalNormalizedPosition + step / (contentHeight - viewportHeight));
        DG.Tweening.DOTween.To(() => { return briefScrollRect.verticalNormalizedPosition; }, x => { briefScrollRect.verticalNormalizedPosition = x; }, finalNormalize, 0.3f);
    }

    /// <summary>
    /// 点击 向下移动影片简介（文本只有两行的时候会有影片简介滑动，需要点击下下箭头影片简介才会移动）
    /// </summary>
    public void OnClickMovieDownBriefBtn()
    {
        // Mirror of the up button: 40 at or below 0, otherwise 144, subtracted. With content 400
        // and viewport 256, starting from 1.0 gives 1.0 - 144/144 = 0.0.
        float step = briefScrollRect.verticalNormalizedPosition <= 0 ? 40 : 144;
        float viewportHeight = briefScrollRect.viewport.rect.height;
        float contentHeight = filmBrief.rectTransform.sizeDelta.y;
        float finalNormalize = (briefScrollRect.verticalNormalizedPosition - step / (contentHeight - viewportHeight));
        DG.Tweening.DOTween.To(() => { return briefScrollRect.verticalNormalizedPosition; }, x => { briefScrollRect.verticalNormalizedPosition = x; }, finalNormalize, 0.3f);
    }



    /// <summary>
    /// 下载状态初始化
    /// </summary>
    void SetStartdownlaodState(FilmDetailData fdData)
    {
        // The item is marked not cacheable when it has no download URL, or when its video format
        // is set to anything other than "360_2D"; a null or empty format still passes.
        if (fdData == null || fdData.DLDots == null || fdData.DLDots.DownloadUrl == null || fdData.DLDots.DownloadUrl == string.Empty
         || (!string.IsNullOrEmpty(fdData.GetDetail().GetVideoFormat()) && fdData.GetDetail().GetVideoFormat() != "360_2D"))
        {
            downloadUI.SetUIUnableDownlaod("不可缓存");
            return;
        }
        //若是付费视频，付费检测是是异步请求的，所以不能使用此init....
        //检测该视频是否已下载
        if (chargeable)
        {
            if (!IsPaid)
            {
                downloadUI.SetUIUnableDownlaod("不可缓存");
                return;
            }
        }

        // An existing record is matched only by DisplayName, so items sharing a name resolve to
        // the same download.
        downdate = DownLoadManager.Instance.GetDownLoadDataByName(fdData.DisplayName);
        if (downdate != null)
        {
            // Pushes the current status once, then registers for later changes. The assignment
            // replaces any callback another view had on that record, which is why Open compares
            // before clearing it.
            DownloadUIresponse(downdate.DType);
            downdate.DownLoadStaus = DownloadUIresponse;
        }
    }

    /// <summary>
    /// Opens the login panel; OnCancleBtn below only logs.
    /// </summary>
    void OnSureBtn()
    {
        Debug.Log("确定去登录");
        ContextManager.Instance.Show(ContextDefine.panel_UserLogin);
    }

    void OnCancleBtn()
    {
        Debug.Log("取消去登录");
    }

    /// <summary>
    /// When the user is not logged in, this opens the login panel and starts nothing. Otherwise the
    /// URL is resolved first, and the download begins inside that callback.
    /// </summary>
    public void download()
    {
        //先判断是否登录
        if (!PluginDataManager.GetInstance().isLogin())
        {
            //打开登录面板
            ContextManager.Instance.Show(ContextDefine.panel_UserLogin);
        }
        else
        {
            Debug.Log("url before analysis:" + fdData.DLDots.DownloadUrl);
            SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail = null; //当前播放的视频信息先设为空，获取到以后再赋值，这是避免播放器使用旧的VideoDetail
            DownLoadManager.Instance.AnalysisUrl(chargeable, fdData.DLDots.DownloadUrl, (string analysisedurl) =>
            {
                Debug.Log("url after analysis :" + analysisedurl);
                string renderType;
                // The render type comes from the first media's Format when Medias has entries, and
                // falls back to DLDots.RenderType otherwise.
                if (fdData.GetDetail().Medias != null && fdData.GetDetail().Medias.Count>0)
                {
                    renderType = fdData.GetDetail().Medias[0].Format;
                    Debug.Log("the rendertype is:" + renderType);
                }
                else
                {
                    renderType = fdData.DLDots.RenderType;
                    Debug.LogError("can not get the renderType!!");
                }
                // The returned record becomes downdate. As in SetStartdownlaodState, its status is
                // pushed once and then DownloadUIresponse is attached for later changes.
                downdate = DownLoadManager.Instance.DownLoad(analysisedurl, fdData.DisplayName, fdData.SmallPic, fdData.DLDots.VideoType, renderType, fdData.DLDots.Code);
                DownloadUIresponse(downdate.DType);
                downdate.DownLoadStaus = DownloadUIresponse;

                PagePerStruct pagestruct = new PagePerStruct();
                pagestruct.vedioSid = fdData.GetDetail().Id.ToString();
                pagestruct.vedioName = fdData.GetDetail().Title.ToString();
                pagestruct.currentPageId = "videoDetails";
                pagestruct.nextPageId = "videoDetails";
                SynSingleton<ActivityLogMgr>.Instance.DownloadAndGetLog(pagestruct, "download_click");
            });
        }
    }

    /// <summary>
    /// Called directly and by the download record. It reads downdate.Process, so downdate must be
    /// set before any call. A Loading status starts the poller, which ends on its own.
    /// </summary>
    private void DownloadUIresponse(DownloadStatu statu)
    {
        Debug.Log("downdate.Process下载进度：" + downdate.Process.ToString("f3"));
        Currentstatu = statu;
        downloadUI.SetStatue(statu, downdate.Process);
        if (statu == DownloadStatu.Loading)
        {
            StartCoroutine("updateDownloadProcess");
        }
    }

    /// <summary>
    /// Logs the name of each status value; its signature matches the DownLoadStaus callback.
    /// </summary>
    public void test(DownloadStatu statu)
    {
        if (statu == DownloadStatu.Complete)
        {
            Debug.Log("complete");
        }
        else if (statu == DownloadStatu.Error)
        {
            Debug.Log("Error");
        }
        else if (statu == DownloadStatu.Loading)
        {
            Debug.Log("Loading");
        }
        else if (statu == DownloadStatu.Stop)
        {
            Debug.Log("Stop");
        }
        else if (statu == DownloadStatu.Wating)
        {
            Debug.Log("Wating");
        }
    }

    /// <summary>
    /// Refreshes the progress bar every 0.5 s. The loop ends when status leaves Loading, or when
    /// progress is within 0.0001 of 1; for example, Process 0.99995 stops it.
    /// </summary>
    private IEnumerator updateDownloadProcess()
    {
        while (1 - downdate.Process > 0.0001 && Currentstatu == DownloadStatu.Loading)
        {
            Debug.Log("Process" + downdate.Process);
            downloadUI.SetStatue(DownloadStatu.Loading, downdate.Process);

            yield return new WaitForSeconds(0.5f);
        }
    }
}
