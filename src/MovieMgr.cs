/*
 * Coordinates movie playback as a singleton reached through SynSingleton<MovieMgr>.Instance. It
 * turns a play request into a filled PlaySetting (ps_) and then hands control to the movie context
 * or the CinemaPlayer. Entry points such as PlayVideoFromCallback, PlayVideo, PlayLiveVideo and
 * the next/previous episode calls set the source, format and space modes and the per-quality URL
 * and mesh tables. Sources that need address translation give the address to the plugin;
 * translated lists come back as a PLAYER_LOAD_MOVIE notification to OnTranslateURLCallabck. Fields
 * such as bPLayNextEposide, IsAdAfter, isReplay, _Func and CallPreNextReFlase carry state between
 * the request and the later URL step, which decides whether to show the context, reload, switch
 * episode or load the theater scene. CurrentUserData.CurrentVideoDetail must be set before that
 * step runs.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using RallaLia.UI;
using RallaLia.Data;
using Mivetix;
using UnityEngine.SceneManagement;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;

/// <summary>
/// Several methods reach their own fields through SynSingleton&lt;MovieMgr&gt;.Instance rather than
/// this, so they act on whichever object the singleton currently holds.
/// </summary>
public class MovieMgr : SynSingleton<MovieMgr>
// 1、ShopWindow==>globalmovieController==>Playxx==>CinemaPlayer==>TranslateURL ==>MovieMgr   --》 LoadmovieOnUGUI handle numerous workthen  call =》CinemaController
{
    /// <summary>
    /// Callback type for PlayNextVideo and PlayPrevVideo; the stored callback runs once the new
    /// episode's detail has been fetched.
    /// </summary>
    public delegate void ReFlashPreNextCall();

    /// <summary>
    /// Optional action run after the URL list is filled in OnTranslateURLCallabck and
    /// FillCinemaURLS, only when it is non-null.
    /// </summary>
    private UnityAction _Func = null;

    // Whether is Replay video;

    private bool isReplay = false;
    /// <summary>
    /// When true, each source path calls CinemaPlayer.PlayNextEpsoide after filling URLs.
    /// PlayNextVideo, PlayPrevVideo and PlayInteRactMovie set it; both PlayVideo overloads and
    /// PlayAfterAD clear it.
    /// </summary>
    public bool bPLayNextEposide = false;

    /// <summary>
    /// Refresh callback stored by PlayNextVideo or PlayPrevVideo; PlayEposide invokes it once and
    /// then sets it back to null.
    /// </summary>
    private ReFlashPreNextCall CallPreNextReFlase = null;

    /// <summary>
    /// The setting every method here writes into: modes, quality, context, playlist and the
    /// per-quality URL and mesh tables. OnDestroy sets it to null, so it must not be used after
    /// that.
    /// </summary>
    private PlaySetting ps_;

    /// <summary>
    /// Trial-viewing flag, set true in PlayVideoFromCallback when a pay model arrives and read
    /// through GetIsTrySee.
    /// </summary>
    private bool mIsTrySee = false;

    public long mActiveTime = 500;

    private float mTrySeeTime = 0;

    private long mSeeTime = 0; // 在线和点播的进度

    public int currentPos = 0;          // 当前播放时间value

    public int DelayBITime = 0;

    public double LiveBufferTime = 0;
    public bool HttpDebug = false;

    public double StartPos = 0;

    /// <summary>
    /// Set by PlayAfterAD. The next URL step that shows the context also loads the new_theater
    /// scene asynchronously and clears the flag. PlayExWithVD clears it so that an episode switch
    /// does not load the scene.
    /// </summary>
    private bool IsAdAfter = false;

    public bool ReturnAppType = true;

    public bool IsSelectInteract = false; //是否带选择的互动  互动控制按钮给开的，SDK不打（直到点选任意选项后才打true）
    public bool IsInSameInteract = false; // 当前互动是否是事项位置信息    互动控制按钮是获取，SDK不打
    public bool IsTickOut = false;        // 是否强制提出    互动控制按钮没有
    /// <summary>
    /// LiveMovieData reports the device id taken from ApplicationSetting through a local variable
    /// of the same name, not through this field.
    /// </summary>
    public string deviceId = "";
    public long userid = 0;//用户id
    public int mLivePlayTime = 0; //直播播放时长
    public DateTime startTime_; // 起始时间
    public DateTime PanoStartTime;// 全景起始时间
    public DateTime bufferTime;  // 记录buffer 时间
    public string videoFormat;
    public string contentType;

    /// <summary>
    /// Id of the video started from the app callback. SendMovieProgress reports only while it is
    /// non-empty and matches the current video's Id.
    /// </summary>
    private string mAndroidVCode = "";

    // Interactive
    public DateTime Interact_StartTime;  // VtimeBeginTime //记录互动起始时间
    public DateTime Interact_StartBufferTime;  // vtimeBufferBeginTime // 记录互动buffer起始时间
    public DateTime Interact_StartBufferTimePause; // pauseVtimeBufferBeginTime  暂停记录互动buffer起始时间
    public DateTime Interact_StartBufferTimeSwitch; // switchVtimeBufferBeginTime  切换记录互动buffer起始时间
    public double Interact_AddUpTime = 0;   // totalVTimeBufferTime  互动总计记录buffer时间
    /// <summary>
    ///  //数据出口使用，构建媒体大类需要的参数
    /// </summary>
    public UsageData CurrentUserData = null;

    /// <summary>
    /// Detail played by PlayAfterAD; that method plays it only when it is not null.
    /// </summary>
    private VideoDetail mAdDetailVideo;

    /// <summary>
    /// Creates a fresh setting and usage data, then subscribes to the URL-translation and
    /// load-progress notifications. Both handlers expect a string array payload. IsWritePauseLog
    /// starts true.
    /// </summary>
    public MovieMgr()
    {
        ps_ = new PlaySetting();
        CurrentUserData = new UsageData();

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLAYER_LOAD_MOVIE, OnTranslateURLCallabck);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLAYER_LOADPROGRESS, LoadProgressBuffer);

        IsWritePauseLog = true;
    }


    /// <summary>
    /// Element 1 of the payload is a buffered percentage, turned into a position in movie-length
    /// units before it is sent to the app. The cast to long comes before the multiply, so the
    /// product is not computed in int. Example: length 7200 and progress 25 give 7200*25/100 =
    /// 1800. A non-numeric element makes int.Parse throw.
    /// </summary>
    public void LoadProgressBuffer(object msg)
    {
        string[] info = (string[])msg;
        int progress = int.Parse(info[1]);
        APPMessageOperate.getInstace().SendBufferProgressEvent((long)Singleton_Des<CinemaPlayer>.Instance.MovieLength * progress / 100);
        Debug.Log("progress == " + progress + " CinemaPlayer.Instance.MovieLength=" + Singleton_Des<CinemaPlayer>.Instance.MovieLength);
    }

    /// <summary>
    /// Assigning this property replaces the object that every method here fills.
    /// </summary>
    public PlaySetting CurrentPlaySetting

    {

        get
        {
            return ps_;
        }
        set
        {
            ps_ = value;
        }

    }


    /// <summary>
    /// Only the format and the ST slot, with a sphere mesh, are written. Other quality slots and
    /// the space and source modes keep their previous values.
    /// </summary>
    public void SetPlaySetting(ModelMode cbm, FormatMode fm, string videoUrl)
    {
        // Setting PlaySetting
        ps_.CurrentFormatMode = fm;

        ps_.URLList["ST"] = videoUrl;
        ps_.VideoMeshMode["ST"] = ModelMode.CM_SPHERE;
    }
    public void OnDestroy()
    {
        // The observers added in the constructor are removed, so this manager's handlers no longer
        // run once it is gone. The singleton reference is cleared here.
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLAYER_LOAD_MOVIE, OnTranslateURLCallabck);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLAYER_LOADPROGRESS, LoadProgressBuffer);
        SynSingleton<MovieMgr>.mSingleton = null;
        ps_ = null;
    }

    /// <summary>
    /// Builds a full play request from app-supplied MediaInfo. It maps the mode, format and source
    /// strings to enums, parses the optional drama and pay JSON, fills one URL slot per path entry,
    /// and then shows the movie context. Unknown strings fall back to IMAX, 2D and offline.
    /// </summary>
    public void PlayVideoFromCallback(MediaInfo mediaInfo)
    {
        Debug.Log("jinru play");
        // Keeping the sid here is what later lets SendMovieProgress report progress for this
        // video.
        AndroidVCode = mediaInfo.sid;
        // 修改CurrentpalySetting的信息
        string modeStr;
        // modeStr gets a prefix here and a suffix below. For example, SPHERE plus 3DLR gives
        // 360_3D_LF, and NORMAL plus 3DLR gives PLANE_3D_LR. This follows the naming of the format
        // strings tested in OnTranslateURLCallabck.
        switch (mediaInfo.movieMode)
        {
            case "NORMAL":
                ps_.CurrentSpaceMode = SpaceMode.SM_IMAX;
                modeStr = "PLANE_";
                break;
            case "SEMIPHERE":
                ps_.CurrentSpaceMode = SpaceMode.SM_SEMISPHERE;//180度天空演播厅
                modeStr = "180_";
                break;
            case "SPHERE":
                ps_.CurrentSpaceMode = SpaceMode.SM_Pano;//全景演播厅
                modeStr = "360_";
                break;
            default:
                ps_.CurrentSpaceMode = SpaceMode.SM_IMAX;
                modeStr = "PLANE_";
                break;
        }
        switch (mediaInfo.movieFormat)
        {
            case "2D":
                ps_.CurrentFormatMode = FormatMode.FM_2D;
                modeStr += "2D";
                break;
            case "3DUD":
                ps_.CurrentFormatMode = FormatMode.FM_3DUD;
                modeStr += "3D_UD";
                break;
            case "3DLR":
                ps_.CurrentFormatMode = FormatMode.FM_3DLR;
                // Only the plane prefix gets the LR suffix; the 180 and 360 prefixes get LF.
                modeStr += modeStr == "PLANE_" ? "3D_LR" : "3D_LF";
                break;
            default:
                ps_.CurrentFormatMode = FormatMode.FM_2D;
                modeStr += "2D";
                break;
        }
        // A new detail replaces the old one before the source switch, because the DRAMA case
        // writes IsInteractShow into it.
        this.CurrentUserData.CurrentVideoDetail = new VideoDetail();
        Debug.Log("zhong play");
        switch (mediaInfo.movieSource)
        {
            case "OFFLINE":
                ps_.CurrentSourceMode = SourceMode.SM_OFFLINE;
                break;
            case "ONLINE":
                ps_.CurrentSourceMode = SourceMode.SM_ONLINE;
                break;
            case "LIVE":
                ps_.CurrentSourceMode = SourceMode.SM_LIVE;
                break;
            // Interactive films play as online sources. The interactive flag decides below whether
            // dramaInfo is parsed and whether the offline slot rules apply.
            case "DRAMA":
                ps_.CurrentSourceMode = SourceMode.SM_ONLINE;
                this.CurrentUserData.CurrentVideoDetail.IsInteractShow = true;
                break;
            default:
                ps_.CurrentSourceMode = SourceMode.SM_OFFLINE;
                break;// 影片状态可能是点播影片，离线影片、直播、互动电影……，这里只是使用在线影片判断
        }

        // The title is queued in the shared object cache without clearing it first, while
        // PlayMediaVideo and PlayLiveVideo clear the cache before they enqueue.
        ObjectCache<object[]>.getSingleton().Enqueue(new object[] { mediaInfo.title });
        ps_.Context = ContextDefine.scene_movie;
        ps_.CurrentProgress = mediaInfo.progress;
        // Old URLs are cleared and the drama and pay models are reset, so values from a previous
        // video cannot carry over.
        ps_.ClearURLS();
        ps_.mDramInfo = null;
        if (CurrentUserData.CurrentVideoDetail.IsInteractShow)
        {
            ps_.mDramInfo = JsonMapper.ToObject<DramaInfo>(mediaInfo.dramaInfo);
        }
        ps_.mPaymodel = null;
        // A pay model turns on trial viewing. The trial length is freeTime, or for live the
        // remainder freeTime minus playTime; for example, 300 and 120 give 180.
        if (!string.IsNullOrEmpty(mediaInfo.payModel))
        {
            
            ps_.mPaymodel = JsonMapper.ToObject<PayModel>(mediaInfo.payModel);
            SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VedioTryTime = ps_.mPaymodel.freeTime;
            if (ps_.CurrentSourceMode == SourceMode.SM_LIVE)
            {
                SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VedioTryTime = ps_.mPaymodel.freeTime - ps_.mPaymodel.playTime;
            }
            SynSingleton<MovieMgr>.Instance.SetIsTrySee(true);
            float price = 0;
            // The price comes from the coupon when it has a price, otherwise from the first
            // content package, so such a pay model needs at least one package. float.Parse throws
            // on a non-numeric price.
            if (ps_.mPaymodel.couponDto != null && !string.IsNullOrEmpty(ps_.mPaymodel.couponDto.price))
            {
                price = float.Parse(ps_.mPaymodel.couponDto.price);
            }
            else
            {
                price = float.Parse(ps_.mPaymodel.contentPackageQueryDtos[0].price);
            }
            SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VedioPrice = price;
        }

        // Any non-zero isChargeable counts as chargeable.
        SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Chargeable = mediaInfo.isChargeable == 0 ? false : true;
        SynSingleton<MovieMgr>.Instance.videoFormat = mediaInfo.videoFormat; //videoFormat
        SynSingleton<MovieMgr>.Instance.contentType = mediaInfo.contentType;// contentType


        Debug.Log("zhong11 play");

        // A new render-type table is built on each call. Each path entry also becomes a Media on
        // the detail, carrying the same URL that is written to its slot.
        ps_.renderTypeList = new Dictionary<string, string>();
        foreach (var model in mediaInfo.PathUrls)
        {
            VideoDetail.Media m = new VideoDetail.Media();
            m.Format = model.renderType;//渲染格式

            if (ps_.CurrentSourceMode == SourceMode.SM_OFFLINE && !this.CurrentUserData.CurrentVideoDetail.IsInteractShow)
            {
                //调双目算法加载视频
                if (model.renderType.Contains("OCT"))
                {
                    ps_.URLList["SDA"] = "file://" + model.Url;
                    ps_.renderTypeList["SDA"] = model.renderType;
                    m.Url = ps_.URLList["SDA"];
                    MovieHelper.FillOtcFlag("SDA", SelectSPhereAndOct("SDA"));
                    ps_.CurrentQuality = "SDA";
                }
                else
                {
                    ps_.URLList["ST"] = "file://" + model.Url;
                    ps_.renderTypeList["ST"] = model.renderType;
                    m.Url = ps_.URLList["ST"];
                    MovieHelper.FillOtcFlag("ST", SelectSPhereAndOct("ST"));
                    ps_.CurrentQuality = "ST";
                }
            }
            else
            {
                // Online, live and interactive entries are keyed by their own quality name. The
                // starting quality comes from mediaInfo.movieQuality, not from the last entry.
                ps_.URLList[model.Quality] = model.Url;
                ps_.renderTypeList[model.Quality] = model.renderType;
                m.Url = ps_.URLList[model.Quality];
                // SelectSPhereAndOct maps ST and HD to _sphere and every other key to oct, and
                // that flag is stored for this quality.
                MovieHelper.FillOtcFlag(model.Quality, SelectSPhereAndOct(model.Quality));
                ps_.CurrentQuality = mediaInfo.movieQuality;
            }
            CurrentUserData.CurrentVideoDetail.Medias.Add(m);
        }
        Debug.Log("zhong22 play");

        ps_.AppFlag = true;
        ps_.FromApp = true;
        //播放参数
        CurrentUserData.CurrentVideoDetail.Id = mediaInfo.sid; //视频Id
        CurrentUserData.CurrentVideoDetail.Title = mediaInfo.title;
        CurrentUserData.CurrentVideoDetail.VideoFrom = VideoFrom.App;
        CurrentUserData.CurrentVideoDetail.Tag = mediaInfo.videoTag;
        CurrentUserData.CurrentVideoType = mediaInfo.videoType;
        Debug.Log("zhong33 play");

        // && binds tighter than ||, so the fallback runs in two cases: HD is chosen on a device
        // without 4K support, or the chosen slot holds no URL. GetUsableQuality then picks the
        // quality.
        if (!PluginInterface.Is4kSupported() && ps_.CurrentQuality == "HD"
            || string.IsNullOrEmpty(ps_.URLList[ps_.CurrentQuality]))
        {
            Debug.Log("zhong44 play");

            ps_.CurrentQuality = MovieHelper.GetUsableQuality();
        }
        Debug.Log("zhong55 play");
        // Showing the context starts playback with the setting as filled here.
        ContextManager.Instance.Show(ps_.Context);
        Debug.Log("end play");
    }



    /// <summary>
    /// Plays a caller-built detail with the given modes. Each URL in the array is written to the ST
    /// slot in turn, so only the last one survives; three URLs leave url[2] in ST. A null context
    /// makes the current CinemaPlayer reload in place instead of showing a screen.
    /// </summary>
    public void PlayMediaVideo(string[] url, VideoDetail item, SourceMode srcMode, BaseContext context, FormatMode fm, SpaceMode spaceMode, params object[] x)
    {
        ObjectCache<object[]>.getSingleton().Clear();
        ObjectCache<object[]>.getSingleton().Enqueue(new object[] { item });
        ps_.CurrentSourceMode = srcMode;
        CurrentUserData.CurrentVideoDetail = item;
        ps_.CurrentFormatMode = fm;
        ps_.Context = context;
        ps_.CurrentSpaceMode = spaceMode;
        ps_.ClearURLS();
        for (int i = 0; i < url.Length; i++)
        {
            ps_.URLList["ST"] = url[i];
            ps_.CurrentQuality = "ST";   // hard code change

            ps_.VideoMeshMode["ST"] = ModelMode.CM_SPHERE;
        }
        if (context != null)
        {
            ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
        }
        else
        {
            Singleton_Des<CinemaPlayer>.Instance.ReloadMovie();
        }
    }
    /// <summary>
    /// Plays a local file. The renderType string is both the URL key and the starting quality. A
    /// key containing SD gets the octahedron mesh and any other key the sphere. The detail is
    /// marked as a download.
    /// </summary>
    public void PlayDownLoadVideo(BaseContext context, VideoDetail item, string renderType, string url, FormatMode fm, SpaceMode spaceMode)
    {
        ps_.ClearURLS();
        CurrentUserData.CurrentVideoDetail = item;
        ps_.CurrentFormatMode = fm;
        ps_.CurrentSpaceMode = spaceMode;
        CurrentUserData.CurrentVideoDetail.VideoFrom = VideoFrom.DownLoad;
        ps_.URLList[renderType] = url;
        if (renderType.Contains("SD"))
        {
            ps_.VideoMeshMode[renderType] = ModelMode.CM_OCTAHEDRON;
        }
        else
        {
            ps_.VideoMeshMode[renderType] = ModelMode.CM_SPHERE;
        }


        ps_.CurrentQuality = renderType;
        ps_.Context = context;
        if (ps_.Context != null)   // current change
        {
            ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
        }
        else
        {
            Singleton_Des<CinemaPlayer>.Instance.ReloadMovie();
        }
    }

    /// <summary>
    /// Starts a live stream in the panoramic space. Medias must hold at least one entry, since the
    /// first URL is read for logging. 2K media fill ST and 4K media fill HD; other bit rates are
    /// skipped. Chargeable URLs are first passed through ConvertChargableMovie with a 0^ prefix.
    /// </summary>
    public void PlayLiveVideo(VideoDetail item, FormatMode fm)
    {
        ObjectCache<object[]>.getSingleton().Clear();
        ObjectCache<object[]>.getSingleton().Enqueue(new object[] { item });
        ps_.CurrentSpaceMode = SpaceMode.SM_Pano;
        ps_.CurrentSourceMode = SourceMode.SM_LIVE;
        ps_.Context = ContextDefine.scene_movie;
        ps_.CurrentFormatMode = fm;
        CurrentUserData.CurrentVideoDetail = item;
        ps_.ClearURLS();
        string url1 = item.Medias[0].Url;
        Debug.Log("PlayLiveVideo url = " + url1);
        Debug.Log("PlayLiveVideo chargeable::" + item.Chargeable);
        if (item.Chargeable)
        {
            for (int i = 0; i < item.Medias.Count; i++)
            {
                Debug.Log("PlayLiveVideo URL[" + i + "]:before decrpty" + item.Medias[i].Url);
                // In the chargeable branch the bit rate is compared as written. The free branch
                // upper-cases it first, so a lower-case 2k matches only there.
                if (item.Medias[i].BitRate == "2K")
                {
                    ps_.URLList["ST"] = PluginInterface.ConvertChargableMovie(0 + "^" + item.Medias[i].Url);
                    Debug.Log("PlayLiveVideo URL[" + i + "]:after decrpty::" + ps_.URLList["ST"]);
                }
                else if (item.Medias[i].BitRate == "4K")
                {
                    ps_.URLList["HD"] = PluginInterface.ConvertChargableMovie(0 + "^" + item.Medias[i].Url);
                    Debug.Log("PlayLiveVideo URL[" + i + "]:after decrpty::" + ps_.URLList["HD"]);
                }

                Debug.Log("PlayLiveVideo bitRate[" + i + "]:" + item.Medias[i].BitRate);

            }
        }
        else
        {
            for (int i = 0; i < item.Medias.Count; i++)
            {
                Debug.Log("PlayLiveVideo URL[" + i + "]:before decrpty" + item.Medias[i].Url);
                if (item.Medias[i].BitRate.ToUpper() == "2K")
                {
                    ps_.URLList["ST"] = item.Medias[i].Url;
                    Debug.Log("PlayLiveVideo URL[" + i + "]:after decrpty::" + item.Medias[i].Url);
                }
                else if (item.Medias[i].BitRate.ToUpper() == "4K")
                {
                    ps_.URLList["HD"] = item.Medias[i].Url;
                    Debug.Log("PlayLiveVideo URL[" + i + "]:after decrpty::" + item.Medias[i].Url);
                }

                Debug.Log("PlayLiveVideo bitRate[" + i + "]:" + item.Medias[i].BitRate);

            }
        }



        // A quality is picked only when there is exactly one media: HD if filled, else ST. With
        // two or more media, CurrentQuality keeps its earlier value.
        int count1 = item.Medias.Count;
        if (count1 == 1)
        {
            if (!string.IsNullOrEmpty(ps_.URLList["HD"]))
            {
                ps_.CurrentQuality = "HD";
            }
            else if (!string.IsNullOrEmpty(ps_.URLList["ST"]))
            {
                ps_.CurrentQuality = "ST";
            }
        }

        ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
    }

    /// <summary>
    /// Receives the translated address list as a string array. Element 1 is the entry count, and
    /// entry i takes three elements starting at 2: URL at 3i+2, render format at 3i+3, quality at
    /// 3i+4. For example, count 2 uses elements 2 to 7. A negative count, or no current detail, is
    /// reported as URL error 10000.
    /// </summary>
    public void OnTranslateURLCallabck(object x)
    {
        string[] m = (string[])x;

        int length = int.Parse(m[1]);
        Debug.LogError("OnTranslateURLCallabck movie url index:" + length);

        if (CurrentUserData == null || CurrentUserData.CurrentVideoDetail == null)
        {
            SynSingleton<MovieMgr>.Instance.CurrentUserData.errorInfo = ErrorInfo.EI_URLERROR;
            SynSingleton<MovieMgr>.Instance.CurrentUserData.ErrorCode = 10000;
            SynSingleton<MovieException>.Instance.SetURLError();
        }

        else if (length < 0)
        {
            SynSingleton<MovieMgr>.Instance.CurrentUserData.errorInfo = ErrorInfo.EI_URLERROR;
            SynSingleton<MovieMgr>.Instance.CurrentUserData.ErrorCode = 10000;
            SynSingleton<MovieException>.Instance.SetURLError();
        }
        else if (length >= 0)
        {
            ps_.ClearURLS();
            string quality = null;
            string renderformat = null;
            string url = null;
            ps_.URLList.Clear();
            // For these sources entries are grouped by quality, and only one group is loaded:
            // TDA/TDB first, else SDA/SDB, else all the others. For example, entries SDA, TDB and
            // ST load only TDB.
            if (CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Lewo || CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Live || CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Mivetix)
            {
                //根据不同的格式加载不同的URL
                List<PlayDataStatus> mTempList = new List<PlayDataStatus>();
                List<PlayDataStatus> mTempList1 = new List<PlayDataStatus>();
                List<PlayDataStatus> mTempList2 = new List<PlayDataStatus>();
                for (int i = 0; i < length; i++)
                {
                    renderformat = m[3 * i + 3];
                    quality = m[3 * i + 4];
                    url = m[3 * i + 2];
                    Debug.Log("VideoFrom.Lewo url =" + url);
                    Debug.Log("bittype = " + quality);
                    Debug.Log("algorithm = " + renderformat);
                    Debug.Log("CurrentUserData.CurrentVideoDetail.Medias[0].Format = " + CurrentUserData.CurrentVideoDetail.Medias[0].Format);
                    // An oct entry is dropped when the first media's format is one of these 360
                    // stereo or 180 formats, so such videos get no octahedron slot from this list.
                    if (renderformat == "oct")
                    {
                        if (CurrentUserData.CurrentVideoDetail.Medias[0].Format == "360_3D_LF"
                        || CurrentUserData.CurrentVideoDetail.Medias[0].Format == "360_3D_UD"
                        || CurrentUserData.CurrentVideoDetail.Medias[0].Format == "180_PLANE"
                        || CurrentUserData.CurrentVideoDetail.Medias[0].Format == "180_3D_UD"
                        || CurrentUserData.CurrentVideoDetail.Medias[0].Format == "180_3D_LF"
                        )
                        {
                            Debug.Log("不能播放");
                            continue;
                        }
                    }
                    PlayDataStatus m1 = new PlayDataStatus();
                    m1.bittype = quality;
                    m1.algorithm = renderformat;
                    m1.url = url;
                    if (quality == "TDA" || quality == "TDB")
                    {
                        mTempList.Add(m1);
                    }
                    else if (quality == "SDA" || quality == "SDB")
                    {
                        mTempList1.Add(m1);
                    }
                    else
                    {
                        mTempList2.Add(m1);
                    }
                }

                if (mTempList.Count > 0)
                {
                    InitOctFlag(mTempList);
                }
                else if (mTempList1.Count > 0)
                {
                    InitOctFlag(mTempList1);
                }
                else
                {
                    InitOctFlag(mTempList2);
                }

            }

            else if (CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.Tv)
            {
                for (int i = 0; i < length; i++)
                {
                    renderformat = m[3 * i + 3];
                    quality = m[3 * i + 4];
                    Debug.LogError("VideoFrom.Tv url = " + m[3 * i + 2]);
                    if (quality == "SD")
                    {
                        ps_.URLList["SD"] = m[3 * i + 2];
                    }
                }
            }

            // The chosen quality is sent to the app before the device check below.
            ps_.CurrentQuality = MovieHelper.GetUsableQuality();
            APPMessageOperate.getInstace().SendChangeQuality(ps_.CurrentQuality);
            // On a device without 4K support, a TD quality ends the call with a tip. The context
            // is not shown, and the _Func, replay and next-episode steps are skipped.
            if (!PluginInterface.Is4kSupported() && ps_.CurrentQuality.Contains("TD"))
            {
                //显示提示信息
                Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Pay_CommondTip, "当前节目仅支持iPhone6s以上机型观看", 3);

            }
            else
            {
                Debug.Log("ps_.CurrentSpaceMode = " + ps_.CurrentSpaceMode);
                if (ps_.Context != null)
                {
                    ContextManager.Instance.Show(ps_.Context);
                    // IsAdAfter is checked only inside the context branch, so with a null context
                    // it stays set.
                    if (IsAdAfter)
                    {
                        IsAdAfter = false;
                        SceneManager.LoadSceneAsync("new_theater");
                    }
                }

                if (_Func != null)
                {
                    _Func();
                }

                // 来自replay 重新加载
                if (isReplay)
                {
                    Singleton_Des<CinemaPlayer>.Instance.ReloadMovie();
                    isReplay = false;
                }

                // 来自last&Next 切换节目
                if (bPLayNextEposide)
                {
                    // bPLayNextEposide is not cleared here; it stays true until PlayVideo or
                    // PlayAfterAD resets it.
                    Singleton_Des<CinemaPlayer>.Instance.PlayNextEpsoide();
                    isReplay = false;
                }
            }
        }
    }

    /// <summary>
    /// Adds each entry's URL under its quality key and records its render format as that quality's
    /// flag. Add is used rather than the indexer, and the caller clears the list just before this
    /// call.
    /// </summary>
    private void InitOctFlag(List<PlayDataStatus> pTmp)
    {
        for (int i = 0; i < pTmp.Count; i++)
        {
            ps_.URLList.Add(pTmp[i].bittype, pTmp[i].url);//翻译出来的地址
            MovieHelper.FillOtcFlag(pTmp[i].bittype, pTmp[i].algorithm); // 算法标记
        }
    }


    /// <summary>
    ///  播放下一个视频
    /// 1. 如果存在下一个视频，开始加载此视频
    /// 2. 更新所有节目
    /// </summary>
    /// 

    public void PlayNextVideo(ReFlashPreNextCall pFun = null)
    {
        // If the current movie has not ended, an endplay log is written before switching. A live
        // stream also reports type 0 through LiveMovieData.
        if (!this.CurrentUserData.MovieEnd)
        {
            SynSingleton<ActivityLogMgr>.Instance.BuidMovieLog("endplay");
            if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
            {
                SynSingleton<MovieMgr>.Instance.LiveMovieData(0);
            }
        }
        // The callback is kept for PlayEposide. The context is set to null so the source path does
        // not reopen the movie screen and relies on PlayNextEpsoide inside the current player.
        CallPreNextReFlase = pFun;
        Debug.Log("PlayNextVideo");
        ps_.Context = null; // for test
        bPLayNextEposide = true;
        // CheckNextMovie returns -1 when nothing playable follows. PlayEposide then does nothing,
        // though the flag and the null context set above remain.
        ps_.CurrentEpisode = CheckNextMovie();
        PlayEposide();
    }

    /// <summary>
    /// Follows the same steps as PlayNextVideo, but the target index comes from CheckPreMovie
    /// scanning backward.
    /// </summary>
    public void PlayPrevVideo(ReFlashPreNextCall pFun = null)
    {

        if (!this.CurrentUserData.MovieEnd)
        {
            SynSingleton<ActivityLogMgr>.Instance.BuidMovieLog("endplay");
            if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
            {
                SynSingleton<MovieMgr>.Instance.LiveMovieData(0);
            }
        }
        CallPreNextReFlase = pFun;
        Debug.Log("PlayPrevVideo");
        ps_.Context = null; // for test
        bPLayNextEposide = true;
        ps_.CurrentEpisode = CheckPreMovie();
        PlayEposide();
    }

    /// <summary>
    /// 判断是否可以播放下一个节目
    /// 1:缓存节目
    /// 2:本地节目
    /// 三种类型节目需要播放
    /// 其它节目进入详情页
    /// </summary>
    /// <returns></returns>
    public int CheckNextMovie()
    {
        int ret = -1;
        ShopWindowData data = null;
        // Scans forward from the entry after the current one. It returns the first index whose
        // item is a ShopWindowData of type CacheMedia, LocalMedia, Media or LiveRadio and skips
        // any other item. Example: at current 2, with index 3 of another type and index 4 a Media,
        // it returns 4. It returns -1 when nothing matches.
        for (int i = CurrentPlaySetting.CurrentEpisode + 1; i < CurrentPlaySetting.VideoPlayList.Count; i++)
        {
            data = CurrentPlaySetting.VideoPlayList[i] as ShopWindowData;
            if (data != null)
            {
                if (data.stype == ShopWindowType.CacheMedia ||
                    data.stype == ShopWindowType.LocalMedia ||
                    data.stype == ShopWindowType.Media ||
                    data.stype == ShopWindowType.LiveRadio)
                {
                    ret = i;
                    break;
                }
            }
        }
        return ret;

    }

    /// <summary>
    /// 判断是否可以播放前一个节目
    /// 1:缓存节目
    /// 2:本地节目
    /// 三种类型节目需要播放
    /// 其它节目进入详情页
    /// </summary>
    /// <returns></returns>
    public int CheckPreMovie()
    {
        int ret = -1;
        ShopWindowData data = null;
        // Mirrors CheckNextMovie, going backward from the entry before the current one down to 0.
        // At episode 0 the loop does not run and -1 is returned.
        for (int i = CurrentPlaySetting.CurrentEpisode - 1; i >= 0; i--)
        {
            data = CurrentPlaySetting.VideoPlayList[i] as ShopWindowData;
            if (data != null)
            {
                if (data.stype == ShopWindowType.CacheMedia ||
                    data.stype == ShopWindowType.LocalMedia ||
                    data.stype == ShopWindowType.Media ||
                    data.stype == ShopWindowType.LiveRadio)
                {
                    ret = i;
                    break;
                }
            }
        }
        return ret;

    }



    /// <summary>
    /// 播放当前的Epsoide
    /// 目前CurrentEposide已经复制完毕
    /// </summary>
    void PlayEposide()
    {
        // The error state is reset first so a failure from the previous episode does not carry
        // over. Episode indexes outside the playlist are ignored.
        SynSingleton<MovieException>.Instance.ResetErrorMode();
        if (ps_.CurrentEpisode >= 0 && ps_.CurrentEpisode < ps_.VideoPlayList.Count)
        {
            ps_.ResetEposideInfo();
            if (ps_.CurrentEpisode < ps_.VideoPlayList.Count)
            {

                // The detail arrives asynchronously. A live item that is pending or in review
                // shows a tip and stops, leaving the current detail and the stored callback
                // unchanged.
                MovieHelper.GetVideoDetail(ps_.VideoPlayList[ps_.CurrentEpisode], delegate (VideoDetail vd)
                {
                    if (vd.VideoFrom == VideoFrom.Live)
                    {
                        if (vd.LivingStatus == LiveStatus.Pending)
                        {
                            Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播未开始", 3);
                            return;
                        }
                        else if (vd.LivingStatus == LiveStatus.Review)
                        {
                            Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播已结束", 3);
                            return;
                        }
                    }

                    CurrentUserData.CurrentVideoDetail = vd;
                    if (CallPreNextReFlase != null)
                    {
                        CallPreNextReFlase();
                        CallPreNextReFlase = null;
                    }

                    Debug.LogError("PlayEposide" + CurrentUserData.CurrentVideoDetail.Id + ps_.CurrentEpisode);
                    // The end-of-movie notification is posted with IsWritePauseLog lowered, so
                    // handlers that check the flag during this post see false. The flag is raised
                    // again right after.
                    IsWritePauseLog = false;
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.CINEMACONTROL_MOVIE_END, null);
                    IsWritePauseLog = true;

                    CurrentUserData.CurrentVideoDetail = vd;
                    // CallPreNextReFlase was cleared above, so PlayExWithVD does not run it a
                    // second time on this path.
                    PlayExWithVD();
                });
            }
        }
    }


    /// <summary>
    /// 从主界面播放视频数组
    /// </summary>

    public void PlayVideo(List<WData> videoList)
    {
        // Sets the whole playlist and starts with the item at the current episode index, which
        // must already be valid for the new list. The detail is fetched asynchronously and passed
        // to PlayVideo(VideoDetail), while the list's details are filled at once without waiting
        // for it.
        ps_.Context = ContextDefine.scene_movie;
        ps_.VideoPlayList = videoList;
        bPLayNextEposide = false;

        // Check List[0] Type ----- to get VideoDetail: 
        // to easy to load ,load VD[0] First. full List&FillData
        if (videoList.Count > 0)
        {
            MovieHelper.GetVideoDetail(videoList[ps_.CurrentEpisode], new UnityAction<VideoDetail>(PlayVideo));
        }
        MovieHelper.FillVideoDetails();  // 点击按钮之前就全部获取列表信息，加载列表
    }

    /// <summary>
    /// 播放 单独的视频
    /// </summary>
    public void PlayVideo(VideoDetail videoDetails)
    {
        // Single-video play always targets the movie screen and turns off episode chaining before
        // the source path runs.
        ps_.Context = ContextDefine.scene_movie;
        CurrentUserData.CurrentVideoDetail = videoDetails;
        bPLayNextEposide = false;
        PlayWithVD(videoDetails);
    }

    /// <summary>
    /// 播放 单独的视频
    /// </summary>
    public void PlayInteRactMovie(VideoDetail videoDetails)
    {
        // Unlike PlayVideo, this keeps the current context. Because the flag is set, the source
        // path calls PlayNextEpsoide on the player. The preparing message goes to the app after
        // the source path has started.
        bPLayNextEposide = true; // 开始自动加载下一个连续视频
        CurrentUserData.CurrentVideoDetail = videoDetails;
        PlayWithVD(videoDetails);
        APPMessageOperate.getInstace().SendOnPreparing();
    }

    public void PlayAfterAD()
    {
        // Plays the stored detail after an ad on the movie screen. IsAdAfter makes the path that
        // shows the context also load the new_theater scene. If the detail is null, nothing plays
        // and the flag stays set.
        bPLayNextEposide = false; // 广告下一个连续视频
        ps_.Context = ContextDefine.scene_movie;
        CurrentUserData.CurrentVideoDetail = mAdDetailVideo;
        IsAdAfter = true;
        if (mAdDetailVideo != null)
        {
            PlayWithVD(mAdDetailVideo);
        }
    }

    /// <summary>
    ///  Switch the last&Next media info
    ///     
    /// 
    /// </summary>
    void PlayExWithVD()
    {
        // Runs the refresh callback if it is still set. IsAdAfter is then cleared, and the current
        // detail goes through PlayWithVD again.
        if (CallPreNextReFlase != null)
            CallPreNextReFlase();
        Debug.LogError("PlayEposide" + CurrentUserData.CurrentVideoDetail.Id + ps_.CurrentEpisode);
        // 停止Switchmovie卡顿图片
        IsAdAfter = false;
        PlayWithVD(SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail);
    }

    public void PlayDownLoadVideo(BaseContext context, VideoDetail item, string videoType, string renderFormat, string url)
    {
        string renderType = "ST";
        FormatMode fm = FormatMode.FM_2D;
        SpaceMode sm = SpaceMode.SM_Pano;
        DeCodeVideoData(renderFormat, videoType, out renderType, out fm, out sm);
        PlayDownLoadVideo(context, item, renderType, "file://" + url, fm, sm);
    }

    public void DeCodeVideoData(string renderFormat, string videoType, out string renderType, out FormatMode fm, out SpaceMode sm)
    {
        Debug.LogError("renderFormat = " + renderFormat + " =videoType=" + videoType);
        // Defaults are ST, 2D and panoramic. Checks run in order, so later ones win: a type with
        // both 3DLR and 3DUD gives 3DUD, and a format with both 180 and 360 gives panoramic.
        // Example: a 180 format containing the octahedron marker gives SD, 2D and semisphere. A
        // null argument throws on Contains.
        renderType = "ST";
        if (renderFormat.Contains("八面体"))
        {
            renderType = "SD";
        }

        fm = FormatMode.FM_2D;

        if (videoType.Contains("3DLR"))
        {
            fm = FormatMode.FM_3DLR;
        }
        if (videoType.Contains("3DUD"))
        {
            fm = FormatMode.FM_3DUD;
        }
        sm = SpaceMode.SM_Pano;
        if (renderFormat.Contains("180"))
        {//180 左右平行
            sm = SpaceMode.SM_SEMISPHERE;
        }
        if (renderFormat.Contains("360"))
        {//360 左右平行
            sm = SpaceMode.SM_Pano;
        }

        Debug.LogError("fm =" + fm + "  sm=" + sm + "  renderType=" + renderType);

    }

    private void ProcessDownLoadMedia(VideoDetail videoDetail)
    {
        Debug.Log("ProcessDownLoadMedia");
        if (videoDetail.VideoFrom == VideoFrom.DownLoad)
        {
            ps_.ClearURLS();
            string renderType = "ST";
            FormatMode fm = FormatMode.FM_2D;
            SpaceMode sm = SpaceMode.SM_Pano;
            for (int i = 0; i < videoDetail.Medias.Count; i++)
            {
                DeCodeVideoData(videoDetail.Medias[videoDetail.playMediaIndex].Type, videoDetail.Medias[videoDetail.playMediaIndex].BitType, out renderType, out fm, out sm);
                ps_.CurrentFormatMode = fm;
                if (sm != ps_.CurrentSpaceMode)
                {
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.SPACE_CHANGE, sm);
                }
                ps_.CurrentSpaceMode = sm;
                if (renderType == "SD")
                {
                    ps_.VideoMeshMode["SD"] = ModelMode.CM_OCTAHEDRON;
                }
                else
                {
                    ps_.VideoMeshMode["ST"] = ModelMode.CM_SPHERE;
                }
                ps_.URLList[renderType] = "file://" + videoDetail.LocalPath;
                ps_.CurrentQuality = renderType;
            }
            if (ps_.Context != null)
            {
                ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
            }
            if (bPLayNextEposide)
            {
                Singleton_Des<CinemaPlayer>.Instance.PlayNextEpsoide();
                isReplay = false;
            }
        }
    }


    /// <summary>
    /// Each Process method returns at once unless the detail's VideoFrom is one it handles (online:
    /// Lewo, Wasu, Tv, Mivetix; Live; Local; DownLoad), so at most one acts per call. Online
    /// sources other than Wasu, and live items in review, only hand the address to the plugin here;
    /// no slot is filled for them on this call.
    /// </summary>
    void PlayWithVD(VideoDetail videoDetails)
    {
        ProcessOnlineVideo(videoDetails); // 法乐平台和点播平台使用，需要翻译地址
        ProcessLiveVideo(videoDetails);   // 直播平台使用，需翻译地址
        ProcessLocalMedia(videoDetails);  // app来源的影片需要得到地址之后再播放
        ProcessDownLoadMedia(videoDetails);
        MovieHelper.FillVideoDetails();  // 点击按钮之前就全部获取列表信息，加载列表
    }

    /// <summary>
    /// 处理本地影片视频（app使用）
    /// 要求必须要有播放context
    /// </summary>
    /// <param name="videoDetail"></param>
    private void ProcessLocalMedia(VideoDetail videoDetail)
    {
        Debug.Log("ProcessLocalMedia");
        if (videoDetail.VideoFrom == VideoFrom.Local)
        {
            Debug.LogError("播放地址：" + videoDetail.LocalPath);
            ps_.URLList.Clear();
            ps_.URLList["ST"] = "file://" + videoDetail.LocalPath;
            ps_.VideoMeshMode["ST"] = ModelMode.CM_SPHERE;
            ps_.CurrentQuality = "ST";
            Debug.Log("ProcessLocalMedia" + ps_.URLList["ST"]);
            if (ps_.Context != null)
            {
                ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
            }
            if (bPLayNextEposide)
            {
                Singleton_Des<CinemaPlayer>.Instance.PlayNextEpsoide();
                isReplay = false;
            }
        }
    }

    /// <summary>
    /// 处理直播视频
    /// 要求必须要有播放context
    /// </summary>
    /// <param name="videoDetail"></param>
    private void ProcessLiveVideo(VideoDetail videoDetail)
    {
        // Only live items are handled. A living stream is set up directly here, and a review is
        // replayed as an online video through the plugin. Any other status leaves the URL list
        // cleared and starts nothing.
        if (videoDetail.VideoFrom == VideoFrom.Live)
        {
            Debug.Log("ProcessLiveVideo enter");
            ps_.ClearURLS();
            if (videoDetail.LivingStatus == LiveStatus.Living)
            {
                FormatMode fm;
                SpaceMode sm;
                MovieHelper.GetFormatMode(videoDetail.Medias[videoDetail.playMediaIndex].Format, videoDetail.VideoFrom, out fm, out sm);
                ps_.CurrentFormatMode = fm;
                if (sm != ps_.CurrentSpaceMode)
                {
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.SPACE_CHANGE, sm);
                }
                ps_.CurrentSpaceMode = sm;
                ps_.CurrentSourceMode = SourceMode.SM_LIVE;
                // The bit-rate mapping differs by charge. Chargeable media map 2K to ST, 4K to SD
                // and 8P to HD; free media map 2K to ST, 4K to HD and 8P to SD. 8P slots get the
                // oct flag and the rest get _sphere.
                for (int i = 0; i < videoDetail.Medias.Count; i++)
                {

                    if (videoDetail.Chargeable)
                    {
                        if (videoDetail.Medias[i].BitRate.ToUpper() == "2K")
                        {
                            ps_.URLList["ST"] =PluginInterface.ConvertChargableMovie(0 + "^" + videoDetail.Medias[i].Url);
                            MovieHelper.FillOtcFlag("ST", "_sphere");
                        }
                        else if (videoDetail.Medias[i].BitRate.ToUpper() == "4K")
                        {
                            ps_.URLList["SD"] = PluginInterface.ConvertChargableMovie(0 + "^" + videoDetail.Medias[i].Url);
                            MovieHelper.FillOtcFlag("SD", "_sphere");
                        }
                        else if (videoDetail.Medias[i].BitRate.ToUpper() == "8P")
                        {
                            ps_.URLList["HD"] = PluginInterface.ConvertChargableMovie(0 + "^" + videoDetail.Medias[i].Url);
                            MovieHelper.FillOtcFlag("HD", "oct");
                        }
                    }
                    else
                    {
                        if (videoDetail.Medias[i].BitRate.ToUpper() == "2K")
                        {
                            ps_.URLList["ST"] = videoDetail.Medias[i].Url;
                            MovieHelper.FillOtcFlag("ST", "_sphere");
                        }
                        else if (videoDetail.Medias[i].BitRate.ToUpper() == "4K")
                        {
                            ps_.URLList["HD"] = videoDetail.Medias[i].Url;
                            MovieHelper.FillOtcFlag("HD", "_sphere");

                        }
                        else if (videoDetail.Medias[i].BitRate.ToUpper() == "8P")
                        {
                            ps_.URLList["SD"] = videoDetail.Medias[i].Url;
                            MovieHelper.FillOtcFlag("SD", "oct");
                        }
                    }
                }
                //查看是否支持4K否则使用高清
                ps_.CurrentQuality = MovieHelper.GetUsableQuality();
                if (ps_.Context != null)
                {
                    ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
                }
                if (IsAdAfter)
                {
                    IsAdAfter = false;
                    SceneManager.LoadSceneAsync("new_theater");
                }
                if (bPLayNextEposide)
                {
                    Singleton_Des<CinemaPlayer>.Instance.PlayNextEpsoide();
                    isReplay = false;
                }
            }
            else if (videoDetail.LivingStatus == LiveStatus.Review)
            {
                //调用法乐点播，宽频
                ps_.CurrentSourceMode = SourceMode.SM_ONLINE;
                // The URL is sent with a 0^ prefix, using the encrypted conversion for chargeable
                // items. No slot is filled here.
                string str = 0 + "^" + videoDetail.Url;
                if (videoDetail.Chargeable)
                {
                    PluginInterface.ConverMovieWithEncryptedURL(str);
                }
                else
                {
                    PluginInterface.ConvertMovie(str);
                }
            }
        }
    }

    /// <summary>
    /// Fills test slots with the editor movie: ST with a sphere mesh, then SD with an octahedron
    /// mesh and HD with a sphere mesh when the list already holds at least one and two entries. The
    /// context is shown if one is set.
    /// </summary>
    public void EditorVedioUrlHandle()
    {
        //测试全景视频
        ps_.URLList["ST"] = MovieResource.EditorMovieURL;
        ps_.VideoMeshMode["ST"] = ModelMode.CM_SPHERE;

        if (ps_.URLList.Count >= 1)
        {
            ps_.URLList["SD"] = MovieResource.EditorMovieURL;
            ps_.VideoMeshMode["SD"] = ModelMode.CM_OCTAHEDRON;
        }

        if (ps_.URLList.Count >= 2)
        {
            ps_.URLList["HD"] = MovieResource.EditorMovieURL;
            ps_.VideoMeshMode["HD"] = ModelMode.CM_SPHERE;
        }

        if (ps_.Context != null)
        {
            ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
        }
    }

    private void ProcessOnlineVideo(VideoDetail videoDetail)
    {
        VideoFrom vf = videoDetail.VideoFrom;
        Debug.Log("vf = " + vf);
        // Only Lewo, Wasu, Tv and Mivetix pass this check, so the App case in the switch below is
        // never reached. Mivetix and Tv fall to FillTVProgramURL.
        if (vf != VideoFrom.Lewo && vf != VideoFrom.Wasu && vf != VideoFrom.Tv && vf != VideoFrom.Mivetix)
        {
            return;
        }

        Debug.Log("ProcessOnlineVideo enter");
        ps_.CurrentSourceMode = SourceMode.SM_ONLINE;
        ps_.ClearURLS();
        FormatMode fm;
        SpaceMode sm;
        // With no media, only the online mode and the cleared URLs remain, and no conversion
        // starts.
        if (videoDetail.Medias.Count > 0)
        {
            Debug.Log("videoDetail.Medias[videoDetail.playMediaIndex].Format =" + videoDetail.Medias[videoDetail.playMediaIndex].Format);
            MovieHelper.GetFormatMode(videoDetail.Medias[videoDetail.playMediaIndex].Format, videoDetail.VideoFrom, out fm, out sm);
            ps_.CurrentFormatMode = fm;
            // When both the current and the new space mode are above SM_M, the current mode is
            // kept and no SPACE_CHANGE is posted.
            if (ps_.CurrentSpaceMode > SpaceMode.SM_M && sm > SpaceMode.SM_M)
            {

            }
            else
            {
                if (sm != ps_.CurrentSpaceMode)
                {
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.SPACE_CHANGE, sm);
                }
                ps_.CurrentSpaceMode = sm;
            }
            switch (vf)
            {
                case VideoFrom.App:
                    FillPanoURLS(videoDetail);
                    break;
                case VideoFrom.Wasu:
                    FillCinemaURLS(videoDetail);
                    break;
                case VideoFrom.Lewo:
                    FillPanoURLS(videoDetail);
                    break;
                default:
                    FillTVProgramURL(videoDetail);
                    break;

            }

        }
    }

    /// <summary>
    /// Wasu addresses are converted synchronously into the ST slot, so this path finishes the setup
    /// itself: quality, _Func, replay, next episode, context and theater scene. Here the
    /// next-episode call comes before the context is shown.
    /// </summary>
    private void FillCinemaURLS(VideoDetail videoDetail)
    {
        Debug.Log("FillCinemaURLS enter");
        ps_.URLList["ST"] = PluginInterface.HuaShuConvertor(videoDetail.Id, videoDetail.Title, videoDetail.Url);
        ps_.CurrentQuality = MovieHelper.GetUsableQuality();
        if (_Func != null)
        {
            _Func();
        }

        // Is a replay
        if (isReplay)
        {
            Singleton_Des<CinemaPlayer>.Instance.ReloadMovie();
            isReplay = false;
        }
        if (bPLayNextEposide)
        {
            Singleton_Des<CinemaPlayer>.Instance.PlayNextEpsoide();
            isReplay = false;
        }

        if (ps_.Context != null)
        {
            ContextManager.Instance.Show(ps_.Context); //if ( context!=null) -> control system automatically
        }
        if (IsAdAfter)
        {
            IsAdAfter = false;
            SceneManager.LoadSceneAsync("new_theater");
        }
    }


    private void FillPanoURLS(VideoDetail videoDetail)
    {
        Debug.Log("FillPanoURLS enter");
        // Addresses go to the plugin's pano conversion with a 0^ prefix; chargeable ones use the
        // encrypted variant.
        string str = 0 + "^" + videoDetail.Url;
        Debug.Log("FillPanoURLS url = " + str + "->   charageable::" + videoDetail.Chargeable);
        if (videoDetail.Chargeable)
        {
            PluginInterface.ConverMovieWithEncryptedURL_FillPano(str);
        }
        else
        {
            PluginInterface.ConvertMovie_FillPano(str);
        }
    }


    /// <summary>
    /// Setting SD first makes it the starting quality before all three slots get the editor movie.
    /// PlayNextEpsoide runs only when chaining is on.
    /// </summary>
    public void HandleFillPanoUrl()
    {
       
        //测试方便，使用固定的模型信息
        ps_.CurrentQuality = "SD";
        EditorVedioUrlHandle();
        if (bPLayNextEposide)
        {
            Singleton_Des<CinemaPlayer>.Instance.PlayNextEpsoide();
        }
    }


    private void FillTVProgramURL(VideoDetail videoDetail)
    {
        // TV programs are forced to 2D in the home space, overriding what ProcessOnlineVideo
        // derived from the media format. No SPACE_CHANGE is posted for this override.
        ps_.CurrentFormatMode = FormatMode.FM_2D;
        ps_.CurrentSpaceMode = SpaceMode.SM_HOME;
        Debug.Log("FillPanoURLS enter");
        string str = 0 + "^" + videoDetail.Url;
        Debug.Log("FillPanoURLS url = " + str + "->   charageable::" + videoDetail.Chargeable);
        if (videoDetail.Chargeable)
        {
            PluginInterface.ConverMovieWithEncryptedURL(str);
        }
        else
        {
            PluginInterface.ConvertMovie(str);
        }
    }

    public void SetIsTrySee(bool isTrySee)
    {
        mIsTrySee = isTrySee;
    }

    public bool GetIsTrySee()
    {
        return mIsTrySee;
    }

    public float GetTrySeeTime()
    {
        return mTrySeeTime;
    }

    public void SetTrySeeTime(float seeTime)
    {
        mTrySeeTime = seeTime;
    }

    public long SeeTime
    {

        get { return mSeeTime; }
        set { mSeeTime = value; }
    }

    public void LiveMovieData(int type)
    {
        // Reports the current video to the realtime-program endpoint. mediaType is live only for
        // Live sources and recorded for every other source. type is passed through; the next and
        // previous paths send 0. The reply is only logged.
        string mediaType = "live";
        switch (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom)
        {
            case VideoFrom.Live:
                mediaType = "live";
                break;
            case VideoFrom.Wasu:
            case VideoFrom.Lewo:
                mediaType = "recorded";
                break;
            default:
                mediaType = "recorded";
                break;
        }

        string mediaId = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Id;
        string deviceId = Singleton<ApplicationSetting>.Instance.ManagerDeviceId;

        Mivetix.Seldador.SmurfsHttpInterface.Instance.ReportRealtimeProgram(mediaType, mediaId, type, deviceId, delegate (JsonData dw)
        {
            Debug.LogError("dw = " + JsonMapper.ToJson(dw));
        }
        );
    }

    public string AndroidVCode
    {
        get
        {
            return mAndroidVCode;
        }
        set
        {
            mAndroidVCode = value;
        }
    }

    /// <summary>
    /// Lowers IsWritePauseLog and does not raise it again here. Progress goes to the SDK only for
    /// the video started from the app callback, that is, when AndroidVCode is non-empty and equals
    /// the current Id.
    /// </summary>
    public void SendMovieProgress()
    {
        IsWritePauseLog = false;
        if (AndroidVCode != "" && AndroidVCode == CurrentUserData.CurrentVideoDetail.Id)
        {
            string mMediaTitle = CurrentUserData.CurrentVideoDetail.Title;
            // movieLength is cast to int, which drops any fraction.
            int mMediaDuration = (int)CurrentPlaySetting.movieLength;

            string mVodType = CurrentPlaySetting.CurrentSourceMode + "";
            string cCode = "";
            // A non-empty interactive code is appended to parentCode before sending, and
            // parentCode is emptied afterwards, so each report carries the codes gathered since
            // the previous one.
            if (!string.IsNullOrEmpty(CinemaInteractManager.cCode))
            {
                cCode = CinemaInteractManager.cCode;
                CinemaInteractManager.parentCode.Add(cCode);
            }
            SDKUtil.Instance.SendVideoProcess(mMediaTitle, AndroidVCode, mMediaDuration, mVodType, CurrentPlaySetting.CurrentQuality, cCode, CinemaInteractManager.parentCode);
            CinemaInteractManager.parentCode.Clear();
        }
    }

    /// <summary>
    /// Starts true in the constructor. PlayEposide lowers it only during the end-of-movie post,
    /// while SendMovieProgress lowers it and leaves it false.
    /// </summary>
    public bool IsWritePauseLog { set; get; }



    /// <summary>
    /// For non-live sources, no network sets a network error and returns true; otherwise
    /// EndMovieCallBack runs and the call returns false. For live sources with a network, live
    /// details are fetched asynchronously: a status other than 2 posts NETWORK_NoREACHABLE, and
    /// status 2 runs the callback. A live source without a network sets the network error.
    /// </summary>
    public bool CheckNoNetWork(FunCanleAndConfirm EndMovieCallBack)
    {
        bool ret = false;
        Debug.LogError("m_iCurrentSeekPosition_CurrentSourceMode0 = " + SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode);
        if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_LIVE)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SynSingleton<MovieException>.Instance.SetError(ErrorInfo.EI_NETWORKERROR);
                ret = true;
            }
            else
            {
                EndMovieCallBack();
            }
        }
        else
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                ShopWindowModel.Instance.GetLiveDetail(SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Id
                    , delegate (WData data)
                    {
                        LivePlayData mlLivePlayData = (LivePlayData)data;
                        Debug.LogError("m_iCurrentSeekPosition_Current = " + mlLivePlayData.LiveStatus);
                        if (mlLivePlayData.LiveStatus != 2)
                        {
                            NotificationCenter.GetInstance().PostNotification(NotificationDefine.NETWORK_NoREACHABLE, true);
                            ret = true;
                        }
                        else
                        {
                            EndMovieCallBack();
                        }
                    });
            }
            else
            {
                SynSingleton<MovieException>.Instance.SetError(ErrorInfo.EI_NETWORKERROR);
            }
        }
        return ret;
    }

    /// <summary>
    /// ST and HD map to _sphere; every other key, such as SD, SDA or TDA, maps to oct.
    /// </summary>
    public string SelectSPhereAndOct(string QualityTmp)
    {
        string octFlag = "oct";
        if (QualityTmp == "ST" || QualityTmp == "HD")
        {
            octFlag = "_sphere";
        }
        return octFlag;
    }

    public string LastmovieId { get; set; }

}
