/*
 * Builds analytics payloads for video playback events and sets up the log entities that carry page
 * and event properties for topic, payment, live-scan, download, package, exchange,
 * interactive-selection and subscription logging. MovieEventProperty.Build reads and updates
 * timing state held on the MovieMgr singleton, so call order matters. "startplay" restarts
 * startTime_, "endplay" closes any open buffering intervals and subtracts them from the played
 * time, and "pause" stores a time that a later "continue" reads. Each LogEntity subclass pairs a
 * page property with an event property in its constructor. Most Build overrides then assign page
 * and event ids after base.Build returns.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 视频播放第二场景埋点
/// </summary>
public class MovieEventProperty : EventProperty
{
    public string actionType;
    public string startPlayDuration;
    public string position;
    public string openWay;
    public int duration;
    public string playMode;
    public string exitType;
    /// <summary>
    /// Static, so one pause time is shared by every instance; it stays at DateTime.MinValue until
    /// the first "pause" event.
    /// </summary>
    private static System.DateTime pauseTime_;

    public MovieEventProperty()
    {
    }

    //根据eventID状态更新properyStruct
    public override Dictionary<string, object> Build(string eventID)
    {
        UsageData usageData = SynSingleton<MovieMgr>.Instance.CurrentUserData;
        PlaySetting playSetting = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        Dictionary<string, object> json = new Dictionary<string, object>();

        json["actionType"] = eventID;
        if (eventID == "startplay")
        {
            // Milliseconds since MovieMgr.startTime_ with no decimals, e.g. a start time 2.5 s
            // earlier gives "2500"; startTime_ is then reset, so live "endplay" durations count
            // from this start.
            json["startPlayDuration"] = (DateTime.Now - SynSingleton<MovieMgr>.Instance.startTime_).TotalMilliseconds.ToString("0"); ;
            SynSingleton<MovieMgr>.Instance.startTime_ = DateTime.Now;
            if (playSetting.FromApp)
            {
                json["openWay"] = "fromapp";
            }
        }

        //播放进度
        if ((eventID == "startplay") || (eventID == "pause") || (eventID == "startbuffer") || (eventID == "lowbitrate"))
        {
            float rate = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentProgress;

            // Progress below 1 is treated as a fraction of MovieLength and stored as a
            // whole-number string, e.g. 0.25 × 120000 gives "30000"; at 1 or above the raw float
            // itself is stored.
            if (rate < 1f)
            {
                json["position"] = (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentProgress * Singleton_Des<CinemaPlayer>.Instance.MovieLength).ToString("0");
            }
            else
            {
                json["position"] = rate;
            }
        }
        else if (eventID == "endplay")
        {
            // Interactive videos: each of the three buffering start markers is either
            // DateTime.MinValue (no open interval) or a start time; open ones are added to
            // Interact_AddUpTime and cleared so the same interval is never counted twice.
            if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)
            {
                if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTime != System.DateTime.MinValue)
                {
                    SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTime).TotalMilliseconds;
                    UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime0 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                    SynSingleton<MovieMgr>.Instance.Interact_StartBufferTime = System.DateTime.MinValue;
                }
                if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause != System.DateTime.MinValue)
                {
                    SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause).TotalMilliseconds;
                    UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime1 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                    SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause = System.DateTime.MinValue;
                }
                if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch != System.DateTime.MinValue)
                {
                    SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch).TotalMilliseconds;
                    UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime111 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                    SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch = System.DateTime.MinValue;
                }
                // Played time is elapsed time since Interact_StartTime minus buffered time, e.g.
                // 60000 − 5000 gives "55000"; the buffer total is then zeroed and IsInSameInteract
                // cleared for the next interactive session.
                double dd = (DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartTime).TotalMilliseconds - SynSingleton<MovieMgr>.Instance.Interact_AddUpTime;
                UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_StartTime0 =" + SynSingleton<MovieMgr>.Instance.Interact_StartTime);
                UnityEngine.Debug.LogError("DateTime.Now - MovieMgr.Instance.startTime_" + (DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartTime).TotalMilliseconds);
                UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                UnityEngine.Debug.LogError("dd =" + dd);
                json["duration"] = dd.ToString("0");
                SynSingleton<MovieMgr>.Instance.Interact_AddUpTime = 0;
                SynSingleton<MovieMgr>.Instance.IsInSameInteract = false;
            }
            else
            {
                // Live streams close their single open buffer interval into LiveBufferTime and
                // measure from startTime_, which "startplay" reset; LiveBufferTime itself is not
                // reset here.
                if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
                {
                    if (SynSingleton<MovieMgr>.Instance.bufferTime != System.DateTime.MinValue)
                    {
                        SynSingleton<MovieMgr>.Instance.LiveBufferTime += (DateTime.Now - SynSingleton<MovieMgr>.Instance.bufferTime).TotalMilliseconds;
                        UnityEngine.Debug.LogError("LiveBufferTime0" + SynSingleton<MovieMgr>.Instance.LiveBufferTime);
                        SynSingleton<MovieMgr>.Instance.bufferTime = System.DateTime.MinValue;
                    }
                    double dd = (DateTime.Now - SynSingleton<MovieMgr>.Instance.startTime_).TotalMilliseconds - SynSingleton<MovieMgr>.Instance.LiveBufferTime;
                    UnityEngine.Debug.Log(" MovieMgr.Instance.startTime_1 =" + SynSingleton<MovieMgr>.Instance.startTime_);
                    UnityEngine.Debug.LogError("DateTime.Now - MovieMgr.Instance.startTime_" + (DateTime.Now - SynSingleton<MovieMgr>.Instance.startTime_).TotalMilliseconds);
                    UnityEngine.Debug.LogError("MovieMgr.Instance.LiveBufferTime" + SynSingleton<MovieMgr>.Instance.LiveBufferTime);
                    UnityEngine.Debug.LogError("dd" + dd); ;
                    json["duration"] = dd.ToString("0");
                }
                else
                {
                    // Same three-marker closing as the interactive branch, feeding
                    // Interact_AddUpTime before it is subtracted below.
                    if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTime != System.DateTime.MinValue)
                    {
                        SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTime).TotalMilliseconds;
                        UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime0 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                        SynSingleton<MovieMgr>.Instance.Interact_StartBufferTime = System.DateTime.MinValue;
                    }
                    if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause != System.DateTime.MinValue)
                    {
                        SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause).TotalMilliseconds;
                        UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime1 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                        SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause = System.DateTime.MinValue;
                    }
                    if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch != System.DateTime.MinValue)
                    {
                        SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch).TotalMilliseconds;
                        UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime111 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                        SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch = System.DateTime.MinValue;
                    }
                    // Non-live, non-interactive playback is measured from PanoStartTime. It is
                    // reset to now and the buffer total to zero afterwards, so the next "endplay"
                    // counts only time after this one.
                    double dd = (DateTime.Now - SynSingleton<MovieMgr>.Instance.PanoStartTime).TotalMilliseconds - SynSingleton<MovieMgr>.Instance.Interact_AddUpTime;
                    UnityEngine.Debug.LogError("MovieMgr.Instance.PanoStartTime =" + SynSingleton<MovieMgr>.Instance.PanoStartTime);
                    UnityEngine.Debug.LogError("DateTime.Now - MovieMgr.Instance.PanoStartTime" + (DateTime.Now - SynSingleton<MovieMgr>.Instance.PanoStartTime).TotalMilliseconds);
                    UnityEngine.Debug.LogError("MovieMgr.Instance.Interact_AddUpTime" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                    UnityEngine.Debug.LogError("dd =" + dd);
                    json["duration"] = dd.ToString("0");
                    SynSingleton<MovieMgr>.Instance.PanoStartTime = System.DateTime.Now;
                    SynSingleton<MovieMgr>.Instance.Interact_AddUpTime = 0;
                }
            }
            
            // An error exit is reported only when the EI_NOERROR mask is absent and
            // HasOtherMask(EI_DESTROY) is true; the value joins the text and usageData.ErrorCode
            // with two spaces.
            if(!SynSingleton<MovieException>.Instance.HasMask(ErrorInfo.EI_NOERROR) && SynSingleton<MovieException>.Instance.HasOtherMask(ErrorInfo.EI_DESTROY))
            {
                json["exitType"] = "startplayerror  " + usageData.ErrorCode;
            }
            else
            {
                json["exitType"] = "selfend";
            }
        }

        // Local videos take playMode from the chosen format and space modes. Evsaza videos take
        // it from the first media entry, which must exist.
        if (usageData.CurrentVideoDetail.VideoFrom == VideoFrom.Evsaza || (usageData.CurrentVideoDetail.VideoFrom == VideoFrom.Local))
        {
            if ((usageData.CurrentVideoDetail.VideoFrom == VideoFrom.Local))
            {
                json["playMode"] = MovieHelper.GetFormatDescription(playSetting.CurrentFormatMode, playSetting.CurrentSpaceMode);
            }
            else
            {
                json["playMode"] = usageData.CurrentVideoDetail.Medias[0].Format;
            }
            
        }
        // Unknown-source VR videos take the format of the last media entry, so Medias must not be
        // empty; at quality "SDA" or "SDB" the suffix "_OCTAHEDRAL" is added once, e.g. "X"
        // becomes "X_OCTAHEDRAL".
        if (usageData.CurrentVideoDetail.VideoFrom == VideoFrom.Unknown)
        {
            if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoType == "VR" && SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Unknown)
            {
                if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality.Equals("SDA") || SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality.Equals("SDB"))
                {
                    string curFormat = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Medias[SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Medias.Count-1].Format;

                    if (!curFormat.Contains("_OCTAHEDRAL"))
                    {
                        curFormat += "_OCTAHEDRAL";
                    }
                    json["playMode"] = curFormat;
                }
                else
                {
                    json["playMode"] = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Medias[SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Medias.Count - 1].Format;
                }
            }
        }
        
        

        if (usageData.CurrentVideoDetail.IsInteractShow)
        {
            // Length must parse as an int or int.Parse throws; the value is multiplied by 1000 and
            // stored as a string, e.g. "90" gives "90000".
            json["totalTime"] = (int.Parse( usageData.CurrentVideoDetail.Length) / 1 * 1000)+"";
        }
        //结束缓冲
        if (eventID == "endbuffer")
        {
            // Buffer events report NetTraffic divided by 1000 and usageData.bufferTime truncated
            // to an int.
            json["bufferData"] = SynSingleton<MovieMgr>.Instance.CurrentUserData.NetTraffic / 1000;
            json["duration"] = (int)usageData.bufferTime;
        }
        //暂停
        if (eventID == "pause")
        {
            pauseTime_ = System.DateTime.Now;
        }
        //继续
        if (eventID == "continue")
        {
            // Milliseconds since the last "pause", truncated to an int.
            json["duration"] = (int)(System.DateTime.Now - pauseTime_).TotalMilliseconds;
        }

        if (eventID == "lowbitrate")
        {
            // Reports decodeFrameRate truncated to an int under the key "bitrate".
            json["bitrate"] = (int)(usageData.decodeFrameRate);
        }
        return json;
    }
}
/// <summary>
/// 视频播放第二场景埋点
/// </summary>
public class MovieLogEntity : LogEntity
{
    /// <summary>
    /// Pairs MoviePageProperty with MovieEventProperty; Build only forwards to the base class.
    /// </summary>
    public MovieLogEntity()
    {
        pageProperty = new MoviePageProperty();
        eventProperty = new MovieEventProperty();
    }


    public override void Build(string eventID)
    {
        base.Build(eventID);
    }

}
/// <summary>
/// 视频播放第二场景埋点
/// </summary>
public class InteractLogEntity : LogEntity
{
    /// <summary>
    /// Assigns neither property, and its Build ignores both arguments without calling base.Build.
    /// </summary>
    public InteractLogEntity()
    {
       
    }
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        
    }
}
/// <summary>
/// 主题页面点击日志
/// </summary>
public class SubjectPlayClickLog : LogEntity
{

    public SubjectPlayClickLog()
    {
        pageProperty = new SubjectClickPageProperty();
        eventProperty = new SubjectClickEventProperty();
    }

    /// <summary>
    /// Ids are fixed whatever eventID is passed: a "topic_click" from the topic page to the play
    /// page.
    /// </summary>
    public override void Build(string eventID,PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = "topic";
        eventId = "topic_click";
        nextPageId = "play";
    }
}
/// <summary>
/// 进入主题日志
/// </summary>
public class SubjectEnterLog : LogEntity
{

    public SubjectEnterLog()
    {
        pageProperty = new SubjectEnterPageProperty();
        eventProperty = new SubjectEnterEvetnPropery();
    }

    /// <summary>
    /// Ids are fixed: a "topic_view" that stays on the topic page.
    /// </summary>
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = "topic";
        eventId = "topic_view";
        nextPageId = "topic";
    }
}
/// <summary>
/// pay的日志
/// </summary>
public class OpenPaymentLog : LogEntity
{

    public OpenPaymentLog()
    { 
        pageProperty = new LogEventPageOpenPayment();
        eventProperty = new LogEventEventOpenPayment();
    }
    /// <summary>
    /// Uses the VoucherStruct overload; the event id comes from the caller while both page ids are
    /// fixed to "payDetails".
    /// </summary>
    public override void Build(string eventID, VoucherStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = "payDetails";
        eventId = eventID;
        nextPageId = "payDetails";
    }
}
/// <summary>
/// 完成pay的日志
/// </summary>
public class PaymentSuccessLog : LogEntity
{

    public PaymentSuccessLog()
    {
        pageProperty = new LogEventPagePaymentSuccess();
        eventProperty = new LogEventEventPaymentSuccess();
    }
    /// <summary>
    /// Unlike OpenPaymentLog, the event id is fixed to "pay_success" and the caller's eventID is
    /// ignored here.
    /// </summary>
    public override void Build(string eventID, VoucherStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = "payDetails";
        eventId = "pay_success";
        nextPageId = "payDetails";
    }
}

/// <summary>
/// 直播扫描日志
/// </summary>
public class LiveScanAndPrevueLog : LogEntity
{

    public LiveScanAndPrevueLog()
    {
        pageProperty = new LogEventPageLiveScanAndPrevue();
        eventProperty = new LogEventEventLiveScanAndPrevue();
    }
    /// <summary>
    /// Both page ids come from pStruct and the event id from the caller; DownloadAndGetLog,
    /// PackageScanLog and ExchangeEventLog follow the same pattern.
    /// </summary>
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = pStruct.currentPageId;
        eventId = eventID;
        nextPageId = pStruct.nextPageId;
    }
}
/// <summary>
/// 详情页
/// </summary>
public class DownloadAndGetLog : LogEntity
{

    public DownloadAndGetLog()
    {
        pageProperty = new LogEventPageDownloadAndGet();
        eventProperty = new LogEventEventDownLoadAndGet();
    }
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = pStruct.currentPageId;
        eventId = eventID;
        nextPageId = pStruct.nextPageId;
    }
}

public class PackageClickLog : LogEntity
{

    public PackageClickLog()
    {
        pageProperty = new LogEventPagePackageClick();
        eventProperty = new LogEventEventPackageClick();
    }
    /// <summary>
    /// The event id is fixed to "onClick_view", and nextPageId repeats pStruct.currentPageId rather
    /// than pStruct.nextPageId.
    /// </summary>
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = pStruct.currentPageId;
        eventId = "onClick_view";
        nextPageId = pStruct.currentPageId;
    }
}
public class PackageScanLog : LogEntity
{

    public PackageScanLog()
    {
        pageProperty = new LogEventPagePackageScan();
        eventProperty = new LogEventEventPackageScan();
    }
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = pStruct.currentPageId;
        eventId = eventID;
        nextPageId = pStruct.nextPageId;
    }
}

public class ExchangeEventLog : LogEntity
{

    public ExchangeEventLog()
    {
        pageProperty = new EmptyPageProperty();
        eventProperty = new ExchangeCardEventProperty();
    }
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        currentPageId = pStruct.currentPageId;
        eventId = eventID;
        nextPageId = pStruct.nextPageId;
    }
}

public class InteractSelectEventLog : LogEntity
{

    public InteractSelectEventLog()
    {
        pageProperty = new InteractPlayProperty();
        eventProperty = new InteractPlayEventProperty();
    }
    /// <summary>
    /// Sets only eventId and currentPageId; nextPageId keeps whatever base.Build left.
    /// </summary>
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        eventId = eventID;
        currentPageId = pStruct.currentPageId;
    }
}
/// <summary>
/// 主题页面事件
/// </summary>
public class SingleClickEventLog : LogEntity
{

    public SingleClickEventLog()
    {
        pageProperty = new EmptyPageProperty();
        eventProperty = new SubjectEnterEvetnPropery();
    }


    /// <summary>
    /// Uses the single-argument overload and sets only eventId; page ids are left to base.Build.
    /// </summary>
    public override void Build(string eventID)
    {
        base.Build(eventID);
        eventId = eventID;
    }
}
/// <summary>
/// 主题订阅
/// </summary>
public class SubScribeClickEventLog : LogEntity
{

    public SubScribeClickEventLog()
    {
        pageProperty = new SubScribeClickPageProperty();
        eventProperty = new SubjectEnterEvetnPropery();
    }

    /// <summary>
    /// Sets only eventId after base.Build; page ids are left as the base set them.
    /// </summary>
    public override void Build(string eventID, PagePerStruct pStruct)
    {
        base.Build(eventID, pStruct);
        eventId = eventID;
    }
}
