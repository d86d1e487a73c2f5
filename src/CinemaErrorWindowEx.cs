/*
 * Drives the player's overlay panels for errors, buffering, the end of a video, text tips and paid
 * trial viewing, mostly in response to events posted through NotificationCenter. Awake and Start
 * register the handlers and OnDestroy removes them. LateUpdate checks MovieException every sixth
 * frame to choose an error panel, and tells RecticleManager whether any blocking child panel is
 * visible. For chargeable videos, SetIsPaymentMovie asks the SDK whether the user has paid. It
 * then either runs a trial timer (LiveTrySee, adjusted by ListenPause and ListenPlay) or polls
 * device reporting and checking every ten seconds. While buffering, a waiting icon shows a speed
 * worked out from traffic, and the end window counts down five seconds before playing the next
 * video.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class CinemaErrorWindowEx : MonoBehaviour
{
    /// <summary>
    /// Its active state also controls the ReuqestSpeed loop, and decides whether UpdateNetSpeed
    /// forwards buffering events to the app.
    /// </summary>
    public GameObject waitingIcon; //加载中

    //复位窗口
    public GameObject reconnectedWindow;

    //错误视频
    public GameObject playerError;

    public GameObject videoIntro;

    public Text MovieTitle;

    public GameObject danmaku;

    public GameObject MovieEndWindow;

    /// <summary>
    /// Although public, Awake replaces this with the "ProcessBar" child of MovieEndWindow, so any
    /// value set in the inspector is overwritten.
    /// </summary>
    public Image progressBar;
    public GameObject LiveNetTipWindow;
    private Text MovieEndTip;
    private GameObject movieNextPlayTip;
    public Text needSpeed;

    /// <summary>
    /// Traffic counter baseline. UpdateNetSpeed subtracts it from the current reading and then
    /// resets it, so each sample is the bytes counted since the previous one.
    /// </summary>
    private float initTraffic;

    public GameObject resetBtnParent;
    public GameObject nextBtnParent;
    public GameObject MainWindow;

    /// <summary>
    /// Set while an error is being handled, so that LateUpdate hides all child panels exactly once
    /// after the error clears.
    /// </summary>
    bool errorMode = false;
    public GameObject ErrorBg1;
    public GameObject ErrorBg2;

    public GameObject lockBtnGame;

    public GameObject WarningCharge;

    //text 提示引导
    public GameObject ShowTipPanl;

    public Text ShowTipText;
    /// <summary>
    /// Trial start time in whole seconds from ConvertDateTimelong. It is not reset when the
    /// player's choosQuality flag is set, so changing quality keeps the trial clock running.
    /// </summary>
    private long StartDate;
    private GameObject reset_ButtonTextTip;
    private string tipError;
    private string movieTipText = "即将播放:";

    /// <summary>
    /// Only while this is true does LiveTrySee count elapsed trial time or post progress.
    /// </summary>
    private bool MovieIsPlay = true;   //视频是否在播放
    /// <summary>
    /// Holds the absolute pause timestamp while paused, and the pause length in seconds after
    /// ListenPlay.
    /// </summary>
    private long PauseTime = 0;    //视频暂停的时间
    /// <summary>
    /// Together with isTmpControl this picks the polling loop: true/false keeps InvokeReportDevice
    /// running, false/true keeps InVokeCheckDevice running, and false/false lets both exit.
    /// </summary>
    private bool IsCanSeek = false;
    private bool isTmpControl = false;
    /// <summary>
    /// Every registration here is removed in OnDestroy, along with the network listener registered
    /// in Awake.
    /// </summary>
    void Start()
    {
        NotificationCenter.GetInstance().AddObsever(UIEvent.SHOW_ERROR, Open);
        NotificationCenter.GetInstance().AddObsever(UIEvent.SHOW_MOVIEEND, OpenMovieEndWindow);

        NotificationCenter.GetInstance().AddObsever(UIEvent.SET_CHARGEABLE, SetIsPaymentMovie);

        NotificationCenter.GetInstance().AddObsever(UIEvent.SET_LIVEBUFFER, ShowLiveTipWindow);

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_TEXTTIP, ShowTextWindow);

        NotificationCenter.GetInstance().AddObsever(UIEvent.NOTICE_ReceivDATA_PAUSE, ListenPause);

        NotificationCenter.GetInstance().AddObsever(UIEvent.NOTICE_ReceivDATA_PLAY, ListenPlay);

        NotificationCenter.GetInstance().AddObsever(UIEvent.TRYSEE_REPLAYBTN, ShowRePlayBtn);
    }
    /// <summary>
    /// The payload must be a string, or the cast throws. The panel is moved 100 units below its
    /// current local position and then tweened by DOTween to local Y 60 over 0.3 seconds. Its
    /// active state is not changed here.
    /// </summary>
    public void ShowTextWindow(object strTex)
    {
        string str = (string)strTex;

        ShowTipText.text = str;

        ShowTipPanl.transform.localPosition = new Vector3(ShowTipPanl.transform.localPosition.x, ShowTipPanl.transform.localPosition.y - 100f, ShowTipPanl.transform.localPosition.z);

        ShowTipPanl.transform.DOLocalMoveY(60f, 0.3f);
    }
    /// <summary>
    /// When run as a coroutine, hides the tip panel five seconds after starting.
    /// </summary>
    IEnumerator HideTextWindow()
    {
        yield return new WaitForSeconds(5f);

        ShowTipPanl.SetActive(false);
    }
    /// <summary>
    /// 付费观看
    /// </summary>
    private void PayMentUser(string uid, string vid, string vtype)
    {
        Debug.LogError("vid == " + vid + " uid ==" + uid + " vtype ==" + vtype);

        SDKUtil.Instance.GoodIsPayment(uid, vid, vtype, (data) =>
        {
            IsPaymentData payData = (IsPaymentData)data;

            Debug.Log("表示没有支付");
            //没有支付
            if (!payData.IsPayment)
            {
                DirectTrySee();
            }
            else
            {
                Debug.LogError("调用了轮询接口");

                IsCanSeek = true;
                isTmpControl = false;

                StartCoroutine(InvokeReportDevice());
            }

        });
    }

    /// <summary>
    /// The trial only applies when the price is above zero; otherwise a pay tip and a "no price
    /// set" message are shown. Live videos also ask CouponModel whether a trial is allowed. Both
    /// answers reset PauseTime and restart LiveTrySee, but only the "not allowed" branch forces
    /// MovieIsPlay back to true. Non-live videos only post SET_IS_SEE and run no local timer.
    /// </summary>
    public void DirectTrySee()
    {
        if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VedioPrice > 0)
        {
            MovieMgr.Instance.SetIsTrySee(true);

            // Stored in hundredths because LiveTrySee compares elapsed seconds times 100 against
            // it. A try time of 60 gives 6000, so the trial ends after just over 60 unpaused
            // seconds.
            MovieMgr.Instance.SeeTime = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VedioTryTime * 100;

            if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
            {
                string MovieId = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;

                CouponModel.Instance.IsThisLiveCanTryAndSee(MovieId, (string msg,bool IsCan) => 
                {
                    Debug.LogError("IsCan == " + IsCan);

                    if (IsCan)
                    {
                        PauseTime = 0;

                        // When the player's choosQuality flag is set, the earlier StartDate is
                        // kept, so the trial resumes rather than restarts.
                        if (!Singleton_Des<CinemaPlayer>.Instance.choosQuality)
                        {
                            StartDate = ConvertDateTimelong(System.DateTime.Now);
                        }

                        StartCoroutine(LiveTrySee());
                    }
                    else
                    {
                        PauseTime = 0;

                        if (!Singleton_Des<CinemaPlayer>.Instance.choosQuality)
                        {
                            StartDate = ConvertDateTimelong(System.DateTime.Now);
                        }

                        MovieIsPlay = true;

                        StartCoroutine(LiveTrySee());
                    }

                    NotificationCenter.GetInstance().PostNotification(UIEvent.SET_IS_SEE, true);

                });
            }
            else
            {
                NotificationCenter.GetInstance().PostNotification(UIEvent.SET_IS_SEE, true);
            }
        }
        else
        {
            NotificationCenter.GetInstance().PostNotification(UIEvent.SHOW_PAYTIP, null);
            Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Pay_CommondTip, "该视频暂未设置价格", 3);
        }
    }
    /// <summary>
    /// Clearing both flags makes any running device-polling loop exit at its next check. The method
    /// then leaves trial mode and posts SET_REPLAY. For a chargeable video: a logged-in user with
    /// userInfo gets a payment query, a logged-in user without userInfo gets nothing further, and a
    /// user who is not logged in goes straight to the trial. Non-chargeable videos stop after the
    /// reset.
    /// </summary>
    public void SetIsPaymentMovie(object msg)
    {
        IsCanSeek = false;
        isTmpControl = false;

        MovieMgr.Instance.SetIsTrySee(false);

        StopCoroutine(LiveTrySee());

        NotificationCenter.GetInstance().PostNotification(UIEvent.SET_REPLAY, null);

        if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Chargeable)
        {
            //是否登录
            if (RallaLia.Data.PluginDataManager.GetInstance().isLogin())
            {
                if (RallaLia.Data.PluginDataManager.GetInstance().userInfo != null)
                {
                    string uid = RallaLia.Data.PluginDataManager.GetInstance().userInfo.mwid.ToString();

                    string vid = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;

                    string vtype = "content_packge";

                    // Example: an App video playing in live mode is reported as "live", otherwise
                    // as "recorded". Sources not listed keep "content_packge".
                    switch (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom)
                    {
                        case VideoFrom.Live:
                            vtype = "live";
                            break;

                        case VideoFrom.Wasu:
                        case VideoFrom.Lewo:
                            vtype = "recorded";
                            break;

                        case VideoFrom.App:
                            if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
                            {
                                vtype = "live";
                            }
                            else
                            {
                                vtype = "recorded";
                            }
                            break;

                        default:
                            vtype = "content_packge";
                            break;
                    }

                    PayMentUser(uid, vid, vtype);
                }
            }
            else
            {
                DirectTrySee();
            }
        }
    }

    /// <summary>
    /// Runs before Start, so these child lookups exist before any handler registered in Start can
    /// fire. If a named child is missing, FindChild returns null and the chained GetComponent call
    /// throws.
    /// </summary>
    void Awake()
    {
        MovieEndTip = MovieEndWindow.transform.FindChild("Text").GetComponent<Text>();

        movieNextPlayTip = MovieEndTip.transform.FindChild("TextTip").gameObject;

        progressBar = MovieEndWindow.transform.FindChild("ProcessBar").GetComponent<Image>();


        reset_ButtonTextTip = resetBtnParent.transform.FindChild("TextTip").gameObject;

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.INTERNET_STATUS_CHANGED, ListenNetWorkState);
    }

    /// <summary>
    /// The payload must be a string array, and index 1 holds the network state. On a mobile network
    /// a confirm dialog is shown, with ConfirmBtnContinue on confirm and no cancel action, and
    /// SHOW_PAYTIP is posted. On "wifi_router" with an SSID at index 2, a short message is shown
    /// unless the SSID contains "unknown". Arrays shorter than two entries are only logged.
    /// </summary>
    void ListenNetWorkState(object x)
    {
        Debug.Log("ListenNetWorkState = " + x.ToString());

        string[] param = (string[])x;

        for (int i = 0; i < param.Length; i++)
        {
            Debug.Log("param[" + i + "] = " + param[i]);
        }

        if (param.Length >= 2)
        {
            string state = param[1];

            if (state.Equals("mobile_network"))
            {
                string tipStr = "正在使用移动网络，继续使用会产生流量费用，是否继续？";

                Singleton<PayMediaWarningManager>.Instance.ConfirmAndCancleShow(showType.Nor_ConfirmAndCancleWindow, tipStr, ConfirmBtnContinue, null);

                NotificationCenter.GetInstance().PostNotification(UIEvent.SHOW_PAYTIP, null);
            }
            else if (state.Equals("wifi_router"))
            {
                if (param.Length >= 3)
                {
                    string ssid = param[2];

                    string ssidTip = "已连接到WLAN网络" + ssid;

                    if (ssid.Contains("unknown"))
                    {
                        return;
                    }

                    Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, ssidTip, 3);
                }
            }
        }
    }

    /// <summary>
    /// Confirm action of the mobile-network dialog; it asks the player to continue playback.
    /// </summary>
    public void ConfirmBtnContinue()
    {
        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_CONTINUE_PLAY, null);
    }

    /// <summary>
    /// Loops every 0.5 seconds while trial mode lasts. Elapsed time is now minus StartDate minus
    /// PauseTime, in whole seconds. Example: StartDate 1000, now 1090, PauseTime 20 gives 70. With
    /// SeeTime 6000, 7000 &gt; 6020, so the trial expires. Otherwise progress is posted as ticks ×
    /// 1000, so 30 seconds posts 30000. After expiry MovieIsPlay is false, so nothing more is
    /// posted, but the loop keeps waking until trial mode is cleared.
    /// </summary>
    IEnumerator LiveTrySee()
    {
        Debug.Log("MovieIsPlay = " + MovieIsPlay + " MovieMgr.Instance.GetIsTrySee()= " + MovieMgr.Instance.GetIsTrySee());

        while (MovieMgr.Instance.GetIsTrySee())
        {
            yield return new WaitForSeconds(0.5f);

            if (MovieIsPlay && MovieMgr.Instance.GetIsTrySee())
            {
                long ticks = ConvertDateTimelong(System.DateTime.Now) - StartDate - PauseTime;

                Debug.Log("DateTime =" + ticks);

                if (ticks * 100 > MovieMgr.Instance.SeeTime + PauseTime)
                {
                    Debug.Log("jinlai");
                    NotificationCenter.GetInstance().PostNotification(UIEvent.SHOW_PAYTIP, null);
                    MovieIsPlay = false;
                    NotificationCenter.GetInstance().PostNotification(UIEvent.TRYSEE_UTIL_PLAYER, 100000000);
                }
                else
                {
                    NotificationCenter.GetInstance().PostNotification(UIEvent.TRYSEE_UTIL_PLAYER, (int)ticks * 1000);
                }
            }
        }
    }
    /// <summary>
    /// While paused, LiveTrySee stops counting. PauseTime temporarily holds the moment of the pause
    /// as absolute seconds.
    /// </summary>
    private void ListenPause(object msg)
    {
        MovieIsPlay = false;
        PauseTime = ConvertDateTimelong(System.DateTime.Now);
    }
    /// <summary>
    /// Turns the stored pause timestamp into a pause length. Example: paused at 5000 and resumed at
    /// 5030 gives PauseTime 30, which LiveTrySee subtracts from elapsed time.
    /// </summary>
    private void ListenPlay(object msg)
    {
        MovieIsPlay = true;
        PauseTime = ConvertDateTimelong(System.DateTime.Now) - PauseTime;
    }
    /// <summary>
    /// Whole seconds between the given time and 1970-01-01 taken as local time; the cast truncates
    /// any fraction. Because both sides are local times, differences between two results are real
    /// elapsed seconds.
    /// </summary>
    private long ConvertDateTimelong(System.DateTime time)
    {
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (long)(time - startTime).TotalSeconds;
    }

    /// <summary>
    /// Activating this object triggers OnEnable, which refreshes the next button.
    /// </summary>
    private void Open(object msg)
    {
        gameObject.SetActive(true);
    }

    //充值时点击播放
    public void ClickChargePlayBtn()
    {
        WarningCharge.SetActive(false);
    }

    /// <summary>
    /// The next button is shown only for non-local videos that have a next video.
    /// </summary>
    public void OnEnable()
    {
        if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom != VideoFrom.Local)
        {
            if (!MovieHelper.HasNextVideo())
            {
                nextBtnParent.SetActive(false);
            }
            else
            {
                nextBtnParent.SetActive(true);
            }
        }
        else
        {
            nextBtnParent.SetActive(false);
        }

    }

    public void OnBack()
    {
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
    }

    /// <summary>
    /// Does nothing while the device has no network. Clearing the network error flag first stops
    /// LateUpdate from showing the reconnect panel again after the reload. Live videos also reset
    /// their activity state.
    /// </summary>
    public void OnReConnect()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            reconnectedWindow.SetActive(false);
            MovieException.Instance.ClearErrorFlag(ErrorInfo.EI_NETWORKERROR);
            Singleton_Des<CinemaPlayer>.Instance.ReloadMovie();
            if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
            {
                TreatureBoxManager.Getinstance().Access_ActivityReset(MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id);
            }
        }
    }

    /// <summary>
    /// The two backgrounds are always toggled opposite each other, so exactly one is visible after
    /// either call.
    /// </summary>
    public void ShowColor1Btn()
    {
        ErrorBg1.SetActive(false);
        ErrorBg2.SetActive(true);
    }

    public void ShowColor2Btn()
    {
        ErrorBg1.SetActive(true);
        ErrorBg2.SetActive(false);
    }

    /// <summary>
    /// Deactivating every direct child includes waitingIcon, which ends the ReuqestSpeed loop. The
    /// countdown is stopped by name, which works because DelayTimeTime is only started by name.
    /// </summary>
    public void HideWindow()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        StopCoroutine("DelayTimeTime");
    }

    /// <summary>
    /// In offline mode no waiting UI or speed polling is shown.
    /// </summary>
    public void ShowWaiting()
    {
        if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_OFFLINE)
        {
            HandleShowWait();
        }
    }
    /// <summary>
    /// Skipped while the live network tip is open. The traffic baseline is read here so that the
    /// first speed sample measures from this point.
    /// </summary>
    private void HandleShowWait()
    {
        if (LiveNetTipWindow.activeSelf)
            return;

        initTraffic = PluginInterface.getNetTraffic();
        StartCoroutine(ReuqestSpeed());

        HideWindow();
        waitingIcon.SetActive(true);
    }

    public void HideWaiting()
    {
        HandleHideWait();
    }

    /// <summary>
    /// Besides hiding the waiting and intro panels, this tells the app that buffering ended and
    /// detaches UpdateNetSpeed from TimeManager.
    /// </summary>
    private void HandleHideWait()
    {
        StopCoroutine(ReuqestSpeed());
        APPMessageOperate.getInstace().SendOnBufferOffEvent();
        TimeManager.Instance.DetachOneFun(UpdateNetSpeed);
        videoIntro.SetActive(false);
        waitingIcon.SetActive(false);
     }

    /// <summary>
    /// The payload must be a bool. True opens the tip and restarts the retry coroutine by name,
    /// unless the tip is already open. False closes the tip, stops the retries and, if the
    /// reconnect panel is up, clears the network error and hides that panel.
    /// </summary>
    public void ShowLiveTipWindow(object msg)
    {

        if ((bool)msg)
        {
            if (!LiveNetTipWindow.activeSelf)
            {
                LiveNetTipWindow.SetActive(true);
                StopCoroutine("HideLiveTipWindow");
                StartCoroutine("HideLiveTipWindow");
            }
        }
        else
        {
            LiveNetTipWindow.SetActive(false);
            StopCoroutine("HideLiveTipWindow");

            if (reconnectedWindow.activeSelf)
            {
                MovieException.Instance.ClearErrorFlag(ErrorInfo.EI_NETWORKERROR);
                reconnectedWindow.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Makes five attempts one second apart: reload if the network is reachable, otherwise flag a
    /// network error. Afterwards the network error is set anyway, so LateUpdate shows the reconnect
    /// panel unless ShowLiveTipWindow(false) stopped this coroutine first.
    /// </summary>
    IEnumerator HideLiveTipWindow()
    {
        for (int i = 0; i < 5; i++)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                Singleton_Des<CinemaPlayer>.Instance.ReloadMovie();
            }
            else
            {
                MovieException.Instance.SetError(ErrorInfo.EI_NETWORKERROR);
            }
            yield return new WaitForSeconds(1f);
        }

        LiveNetTipWindow.SetActive(false);
        MovieException.Instance.SetError(ErrorInfo.EI_NETWORKERROR);
        yield break;
    }

    /// <summary>
    /// While the waiting icon stays active, roughly once a second it resets the baseline, waits one
    /// second and updates the speed, so the shown value is the bytes counted in that one-second
    /// window. Between checks it waits 0.5 seconds.
    /// </summary>
    IEnumerator ReuqestSpeed()
    {
        float time = Time.time;

        while (waitingIcon.activeSelf)
        {
            if (Time.time - time > 1)
            {
                time = Time.time;
                initTraffic = PluginInterface.getNetTraffic();
                yield return new WaitForSeconds(1f);

                UpdateNetSpeed();

            }

            yield return new WaitForSeconds(0.5f);
        }

        yield return null;
    }
    /// <summary>
    /// Formats the byte difference. Below 1024 it is shown raw in B/S. From 1024 up to 1 MiB it is
    /// shown in KB/S, truncated to two decimals, so 1536 becomes 1.5KB/S. From 1 MiB up it is shown
    /// in MB/S the same way. The baseline is reset at the end so the next call measures from now.
    /// </summary>
    void UpdateNetSpeed()
    {
        float value = PluginInterface.getNetTraffic() - initTraffic;
        string unit = value + "B/S";
        if (value < 1024 * 1024 && value >= 1024)
        {
            value = value / 1024;
            int v = (int)(value * 100);
            value = v / 100f;
            unit = value + "KB/S";
        }
        else if (value >= 1024 * 1024)
        {
            value = value / (1024 * 1024);
            int v = (int)(value * 100);
            value = v / 100f;
            unit = value + "MB/S";
        }
        needSpeed.text = "加载中...  " + unit;

        if (waitingIcon.activeSelf)
        {
            APPMessageOperate.getInstace().SendOnBufferingEvent(unit);
        }

        initTraffic = PluginInterface.getNetTraffic();
    }

    /// <summary>
    /// The title is clipped to a width of 10 (see ClipTextLength) before the "即将播放:" prefix is
    /// added.
    /// </summary>
    public void ShowMovieIntro(string movieTitleStr)
    {
        HideWindow();
        videoIntro.SetActive(true);
        ClipTextLength(ref movieTitleStr, 10);
        MovieTitle.text = movieTipText + movieTitleStr;
    }

    /// <summary>
    /// The guard stops LateUpdate's repeated calls every sixth frame from re-hiding panels while
    /// the reconnect window is already showing.
    /// </summary>
    public void ShowReconnected()
    {
        if (!reconnectedWindow.activeSelf)
        {
            HideWindow();
            reconnectedWindow.SetActive(true);
        }
    }

    /// <summary>
    /// Writes the message into the "Desc" child; a missing child makes this throw.
    /// </summary>
    public void ShowPlayerError(string textInfo)
    {
        HideWindow();
        playerError.transform.FindChild("Desc").GetComponent<Text>().text = textInfo;
        playerError.SetActive(true);
    }

    /// <summary>
    /// Only the label text changes here. AutoClose deactivates the danmaku object three seconds
    /// later.
    /// </summary>
    public void ShowDanmaku(bool flag)
    {
        if (flag)
            danmaku.GetComponentInChildren<Text>().text = "弹幕开启";
        else
            danmaku.GetComponentInChildren<Text>().text = "弹幕关闭";
        StartCoroutine(AutoClose());
    }

    /// <summary>
    /// Runs every sixth frame. While an error is set, this shows the matching panel, re-sends the
    /// error text to the app, marks errorMode and reloads the treasure box on every pass. A
    /// chargeable error only hides MainWindow. Once the error clears, HideWindow runs once. The
    /// reticle is then requested if any active child's name contains neither "Intro" nor "Waiting",
    /// and released otherwise.
    /// </summary>
    void LateUpdate()
    {
        if (0 != Time.frameCount % 6)
            return;

        if (MovieException.Instance.GetLastError() != (int)ErrorInfo.EI_NONE)
        {
            switch (MovieException.Instance.GetErrorCode())
            {
                case ErrorInfo.EI_NETWORKERROR:
                    ShowReconnected();
                    tipError = "网络异常，请检查网络设置";
                    APPMessageOperate.getInstace().SendPlayError(tipError);
                    break;
                case ErrorInfo.EI_URLEMPTY:
                    tipError = "无法播放当前视频,\n要不换个视频试试！";
                    ShowPlayerError(tipError);
                    APPMessageOperate.getInstace().SendPlayError(tipError);
                    break;
                case ErrorInfo.EI_URLERROR:
                    if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Local)
                    {
                        tipError = "无法播放，文件损坏或者播放器无法支持当前格式，请使用3gp、flv、mov、mp4格式的视频";
                        ShowPlayerError(tipError);
                    }
                    else
                    {
                        tipError = "视频播放地址出错,\n请返回重试！";
                        ShowPlayerError(tipError);
                    }
                    APPMessageOperate.getInstace().SendPlayError(tipError);
                    break;
                case ErrorInfo.EI_CHARGABLEERROR:
                    MainWindow.SetActive(false);
                    break;
            }
            errorMode = true;

            TreatureBoxManager.Getinstance().Load_TreasureBox();
        }
        else
        {
            if (errorMode)
            {
                errorMode = false;
                HideWindow();
            }
        }

        for(int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf &&
                !transform.GetChild(i).name.Contains("Intro") && 
                !transform.GetChild(i).name.Contains("Waiting"))
            {
                RecticleManager.Instance.AddGameObject(gameObject);
                return;
            }
        }
        RecticleManager.Instance.DeleteGameObject(gameObject);
    }

    /// <summary>
    /// Runs every ten seconds. IsCanSeek is cleared before each report, so the loop exits unless
    /// the callback sets it true again before the wait ends. A positive result switches to the
    /// InVokeCheckDevice loop instead.
    /// </summary>
    IEnumerator InvokeReportDevice()
    {
        while (IsCanSeek && !isTmpControl)
        {
            IsCanSeek = false;

            //对用户进行鉴定
            SDKUtil.Instance.ReportDevice((isHaveCheck) =>
            {
                if (isHaveCheck)
                {
                    IsCanSeek = false;
                    isTmpControl = true;
                    Debug.LogError("isHaveCheck = " + isHaveCheck);
                    StartCoroutine(InVokeCheckDevice());
                }
                else
                {
                    Debug.LogError("isHaveCheck = " + isHaveCheck);
                    IsCanSeek = true;
                }
            });

            yield return new WaitForSeconds(10f);

        }

        yield break;
    }


    /// <summary>
    /// Checks the device every ten seconds while in the checking state. A false result clears both
    /// flags, which ends the loop. It also posts the pay tip, marks the user as kicked out and
    /// shows an "account logged in elsewhere" dialog whose confirm navigates back.
    /// </summary>
    IEnumerator InVokeCheckDevice()
    {
        while (!IsCanSeek && isTmpControl)
        {
            //对用户进行鉴定
            SDKUtil.Instance.CheckDevice(IsLogin =>
            {
                if (!IsLogin)
                {
                    IsCanSeek = false;
                    isTmpControl = false;

                    NotificationCenter.GetInstance().PostNotification(UIEvent.SHOW_PAYTIP, null);
                    MovieMgr.Instance.IsTickOut = true;
                    Singleton<PayMediaWarningManager>.Instance.ConfirmWindow(showType.Nor_ConfirmWindow, "账号在其他地方登录", delegate ()
                    {
                        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
                    });
                }
            });

            yield return new WaitForSeconds(10f);

        }

        yield break;
    }

    /// <summary>
    /// Pausing writes the "endplay" log, builds all logs and pauses the movie. Resuming resets the
    /// timing baselines: interactive shows restart their interaction timer, live videos reset
    /// buffer time and start time, and other videos reset their start time and add the current
    /// position to DelayBITime.
    /// </summary>
    void OnApplicationPause(bool bPause)
    {
        Debug.Log("ApplicationPause : " + bPause);

        if (bPause)
        {
            ActivityLogMgr.Instance.BuidMovieLog("endplay");
            ActivityLogMgr.Instance.BuildAll();
            Singleton_Des<CinemaPlayer>.Instance.PauseMovie();
        }
        else
        {
            if (!MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)
            {
                if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
                {
                    MovieMgr.Instance.LiveBufferTime = 0;
                    MovieMgr.Instance.startTime_ = System.DateTime.Now;
                    Debug.Log(" MovieMgr.Instance.startTime_ =" + MovieMgr.Instance.startTime_);
                }
                else
                {
                    MovieMgr.Instance.PanoStartTime = System.DateTime.Now;
                    MovieMgr.Instance.Interact_AddUpTime = 0;
                    Debug.LogError("MovieMgr.Instance.PanoStartTime=" + MovieMgr.Instance.PanoStartTime);
                    MovieMgr.Instance.DelayBITime += MovieMgr.Instance.currentPos;
                }
            }
            else
            {
                MovieMgr.Instance.Interact_StartTime = System.DateTime.Now;
                Debug.Log("MovieMgr.Instance.Interact_StartTime start=" + MovieMgr.Instance.Interact_StartTime);
                MovieMgr.Instance.Interact_AddUpTime = 0;
                MovieMgr.Instance.IsInSameInteract = true;
            }
        }
    }

    /// <summary>
    /// Started by ShowDanmaku; hides the danmaku notice after three seconds.
    /// </summary>
    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(3f);
        danmaku.SetActive(false);
    }

    //打开结束窗口
    public void OpenMovieEndWindow(object msg)
    {
        if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)
        {
            NotificationCenter.GetInstance().PostNotification(UIEvent.INTERACT_END_BACK, null);
        }
        else
        {
            ActivityLogMgr.Instance.BuidMovieLog("endplay");

            if (null != MovieEndTip && false == MovieEndWindow.activeSelf)
            {
                if (null != lockBtnGame && lockBtnGame.activeSelf)
                {
                    nextBtnParent.SetActive(false);

                    resetBtnParent.SetActive(false);

                    progressBar.gameObject.SetActive(false);
                }
                else
                {
                    nextBtnParent.SetActive(true);

                    resetBtnParent.SetActive(true);

                    progressBar.gameObject.SetActive(true);
                }

                reset_ButtonTextTip.SetActive(false);

                MovieMgr.Instance.CurrentUserData.recticle.OpenRecticle();

                MovieEndTip.text = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Title;

                MovieEndWindow.SetActive(true);

                if (!MovieHelper.HasNextVideo())
                {
                    nextBtnParent.SetActive(false);

                    progressBar.gameObject.SetActive(false);
                    movieNextPlayTip.SetActive(false);
                }
                else
                {
                    if (!lockBtnGame.activeSelf)
                    {
                        nextBtnParent.SetActive(true);
                        progressBar.gameObject.SetActive(true);
                    }
                    movieNextPlayTip.SetActive(true);
                    progressBar.fillAmount = 0;
                    if (MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail != null)
                        StartCoroutine("DelayTimeTime", MovieMgr.Instance.CurrentPlaySetting.AdajcentVideoDetails.nextVideodetail.Title);
                }
            }
        }

    }

    //付费体验结束重播按钮
    public void ShowRePlayBtn(object msg)
    {
        ActivityLogMgr.Instance.BuidMovieLog("endplay");

        MovieEndTip.gameObject.SetActive(false);

        nextBtnParent.SetActive(false);

        progressBar.gameObject.SetActive(false);

        resetBtnParent.SetActive(true);

        MovieEndWindow.SetActive(true);

        reset_ButtonTextTip.SetActive(true);
    }

    //显示下一部影片
    IEnumerator DelayTimeTime(string tip)
    {
        float time = Time.time;
        while (Time.time - time < 5.0f)
        {
            MovieEndTip.text = tip;
            progressBar.fillAmount = (Time.time - time) / 5;
            yield return new WaitForSeconds(0.2f);
        }

        MainWindow.SetActive(true);

        ClickNextBtn();

        MainWindow.SetActive(false);

    }

    /// <summary>
    /// Only strings longer than length characters are checked. Characters in the tested range count
    /// as 1.5 wide and others as 1, against a limit of length × 1.5. Example with length 10: ten
    /// such characters reach exactly 15 and pass, and an eleventh makes 16.5, so the string keeps
    /// 10 characters plus "...". Seventeen ASCII letters exceed 15 at index 15, so the first 15 are
    /// kept plus "...". A null tip throws.
    /// </summary>
    private void ClipTextLength(ref string tip, int length)
    {

        if (tip.Length > length)
        {
            float stringWith = 0f;
            for (int i = 0; i < tip.Length; i++)
            {

                if (isChinese(tip[i]))
                {
                    stringWith += 1.5f;
                }
                else
                {
                    stringWith += 1;
                }
                if (stringWith > length * 1.5)
                {
                    tip = tip.Substring(0, i) + "...";
                    break;
                }
            }
        }
    }

    /// <summary>
    /// True for code points 0x4E00 through 0x9FA5 inclusive; every other character is treated as
    /// narrow.
    /// </summary>
    private bool isChinese(char str)
    {


        if (str >= 0x4e00 && str <= 0x9fa5)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Interactive shows post INTERACT_REPLAY and restart through MovieMgr. Other videos replay in
    /// the player and stop the pending next-video countdown.
    /// </summary>
    public void ClickRetBtn()
    {

        CloseReticle();
        MovieEndWindow.SetActive(false);
        VideoDetail detail = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail;
        if (detail.IsInteractShow)
        {
            NotificationCenter.GetInstance().PostNotification(UIEvent.INTERACT_REPLAY, null);
            MovieMgr.Instance.PlayInteRactMovie(detail);
        }
        else
        {
            Singleton_Des<CinemaPlayer>.Instance.RePlay();
            StopCoroutine("DelayTimeTime");
        }




    }

    /// <summary>
    /// The countdown is stopped so it cannot trigger a second next-video call.
    /// </summary>
    public void ClickNextBtn()
    {
        CloseReticle();
        MovieEndWindow.SetActive(false);
        MovieMgr.Instance.PlayNextVideo();
        StopCoroutine("DelayTimeTime");
    }

    /// <summary>
    /// The reticle is closed only when MainWindow is inactive, which DelayTimeTime relies on.
    /// </summary>
    public void CloseReticle()
    {
        if (!MainWindow.activeSelf)
            MovieMgr.Instance.CurrentUserData.recticle.CloseRecticle();
    }

    /// <summary>
    /// Removes all nine registrations from Start and Awake, so no handler fires on a destroyed
    /// object.
    /// </summary>
    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.SHOW_ERROR, Open);
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.SHOW_MOVIEEND, OpenMovieEndWindow);
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.SET_CHARGEABLE, SetIsPaymentMovie);

        NotificationCenter.GetInstance().RemoveObsever(UIEvent.SET_LIVEBUFFER, ShowLiveTipWindow);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_TEXTTIP,ShowTextWindow);
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.NOTICE_ReceivDATA_PAUSE, ListenPause);
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.NOTICE_ReceivDATA_PLAY, ListenPlay);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INTERNET_STATUS_CHANGED, ListenNetWorkState);
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.TRYSEE_REPLAYBTN, ShowRePlayBtn);
    }
}
