/*
 * Plays a movie inside a VR viewing space. On start it builds or reuses the 3D space for the
 * current space mode, adds the native player component when the platform is Android, and schedules
 * PlayVideo on a 0.5 s timer; PlayVideo lays out the screen and loads the URL for the current
 * quality. Player callbacks then take over: the ready callback reads the duration, restores a
 * saved or pending position and attaches UpdateMovie, which samples the position, detects stalls
 * and low frame rates, and posts progress every third frame. Quality changes, reloads and next
 * episodes all go through PlayCurrentQuality, with choosQuality and tempProgress carrying the
 * position across the reload. Shared playback state lives on the MovieMgr singleton, and most UI
 * traffic goes out as NotificationCenter posts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using RallaLia.Media;
using RallaLia.VR;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;

/// <summary>
/// InitAndroidMoviePlayer adds this object to MovieException's handler list, so MovieException can
/// call SetExceptionMode on it; OnDestroy removes it again.
/// </summary>
public class CinemaPlayer : Singleton_Des<CinemaPlayer>, IExceptionHandler
{
    private static readonly uint S_TimeSpan = 1u;
    private static readonly uint s_TimeRollSize = 50;
    /// <summary>
    /// Multiplier applied in DeltaTime; at 1.0 DeltaTime is the plain unscaled frame time.
    /// </summary>
    private static readonly float s_TimeScale = 1.0f;
    public GameObject UI;
    public GameObject SpaceUI;
    /// <summary>
    /// When true, SwitchPlayMode only resets the current space's screen and ignores the requested
    /// mode.
    /// </summary>
    public bool IsLockScreen = false;
    /// <summary>
    /// The space in use now, as last chosen by UpdateCurrentSpace; the same object is also stored
    /// in spaceDict under its mode.
    /// </summary>
    private BaseSpace currentSpase;
    public GameObject space;
    /// <summary>
    /// The mode that an SM_DEFAULT request maps to; InitScene sets it once from the starting mode.
    /// </summary>
    private SpaceMode defaultSpaceMode;
    /// <summary>
    /// Cache of instantiated spaces keyed by mode, so switching back to a mode reuses its object
    /// instead of instantiating another. End clears it.
    /// </summary>
    private Dictionary<SpaceMode, BaseSpace> spaceDict;
    private GameObject emojiObj;
    public static int S_WAITINGTIME = 100;

    public enum PLATFORM
    {
        WIN,
        ANDROID,
        IOS
    }

    public PLATFORM platformFlag = CinemaPlayer.PLATFORM.WIN;

    /// <summary>
    /// Stays null unless platformFlag is ANDROID and InitMediaPlayer got past its URL check.
    /// </summary>
    private VrMediaPlayerCtrl androidPlugin_;

    /// <summary>
    /// Refreshed from the plugin in the ready callback and on every PLAYING or PAUSED tick of
    /// UpdateMovie.
    /// </summary>
    private int currentSeekPercent_ = 0;

    private int LoadSeekPosition = 0;

    /// <summary>
    /// Set once by OnMovieEndCB and cleared when PlayCurrentQuality reloads. It stops repeated end
    /// handling and makes ContinuePlay reload rather than resume.
    /// </summary>
    private bool isMovieEnd = false;

    /// <summary>
    /// Time of the last one-second sample taken by CheckNetworkSpeed.
    /// </summary>
    private DateTime time_;

    /// <summary>
    /// Player position at the last one-second sample; the next sample compares against it to decide
    /// whether playback stalled.
    /// </summary>
    private float lastCachedProgress_ = 0f;

    /// <summary>
    /// True from a detected stall, or from ContinuePlay on a non-offline source, until a sample
    /// sees the position move again. PauseMovie also clears it.
    /// </summary>
    private bool isBuffering = false;

    /// <summary>
    /// Traffic counter read when a stall starts; the reading at the stall's end minus this value
    /// becomes CurrentUserData.NetTraffic.
    /// </summary>
    private long nettrafficStart = 0;

    private long nettrafficEnd = 0;

    private DateTime pauseTime_;

    /// <summary>
    /// Start of the current stall; the stall length in milliseconds goes to
    /// CurrentUserData.bufferTime when it ends.
    /// </summary>
    private DateTime startBufferingTime_;

    /// <summary>
    /// Last time a low frame rate was recorded, which limits CheckDecodeFrame to one record per
    /// five seconds.
    /// </summary>
    private DateTime lowBitRateTime;

    /// <summary>
    /// Absolute player position of the most recent seek, in the same units as MovieLength.
    /// </summary>
    private float seekPosition_ = 0f;

    private IExceptionHandler exceptionNode_;

    private bool exceptionMode_ = false;

    /// <summary>
    /// False from a load until the seek-complete callback fires or PlayMovie finishes.
    /// ChooseQuality captures tempProgress only while this is true, so a position saved for a
    /// pending seek is not replaced by progress read mid-load.
    /// </summary>
    private bool bSeekComplete = false;

    /// <summary>
    /// Fraction from 0 to 1 saved before a quality reload and restored by OnMovieReadyCB once the
    /// new stream is ready.
    /// </summary>
    private float tempProgress = 0f;

    /// <summary>
    /// Marks a reload caused by a quality change. The ready callback then skips the start-of-play
    /// logging and timers and seeks to tempProgress. It is cleared only in that non-live branch.
    /// </summary>
    public bool choosQuality = false;

    public float MovieLength
    {
        get
        {
            return length_;
        }
        set
        {
            length_ = value;
        }
    }

    public int CurrentSeekPercent
    {
        get
        {
            return currentSeekPercent_;
        }
        set
        {
            currentSeekPercent_ = value;
        }
    }

    protected float Progress
    {
        get
        {
            // Lengths of 100 or less count as unknown; length_ starts at 0, so this returns 0
            // until the ready callback sets MovieLength.
            if (MovieLength > 100f)
            {
                progress_ = (float)SynSingleton<MovieMgr>.Instance.currentPos / MovieLength;
                // Keeps only the fractional part, so a position at or past the end wraps around.
                // For example, currentPos 150000 over length 100000 gives 1.5, which becomes 0.5,
                // and a position equal to the length gives 0.
                progress_ -= Mathf.Floor(progress_);
                return progress_;
            }
            return 0f;
        }
    }

    protected int CurrentPos
    {
        get
        {
            return SynSingleton<MovieMgr>.Instance.currentPos;
        }
        set
        {

            SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.movieLength = value;
            SynSingleton<MovieMgr>.Instance.currentPos = value;
        }
    }

    private float DeltaTime
    {
        get
        {
            // Guards the division below while the game is paused at timeScale 0.
            if (Time.timeScale <= 0f)
            {
                return 0f;
            }
            // Time.deltaTime is already scaled, so dividing by timeScale recovers real frame time;
            // 0.02 at timeScale 0.5 gives 0.04.
            return Time.deltaTime / Time.timeScale * CinemaPlayer.s_TimeScale;
        }
    }

    public VrMediaPlayerCtrl AndroidPlugin
    {
        get
        {
            return androidPlugin_;
        }
    }

    /// <summary>
    /// Recomputed on every read. Each read that yields a non-empty URL also calls MovieSetToken and
    /// logs, and PlayCurrentQuality reads this twice per load.
    /// </summary>
    private string MediaURL
    {
        get
        {
            UpdateMediaSrc();
            return mediaUrl_;
        }
    }

    protected bool exception = false;

    /// <summary>
    /// Set by SetupSpace. While it is false, Update keeps pumping TimeManager even when there is no
    /// error.
    /// </summary>
    protected bool isSceneLoaded = false;

    private float length_ = 0f;

    private float progress_ = 0f;

    /// <summary>
    /// Stopped in OnDestroy if one was set.
    /// </summary>
    private Task _task = null;

    private string mediaUrl_ = "";

    bool IExceptionHandler.exceptionMode
    {
        get
        {
            return exceptionMode_;
        }
        set 
        { 
            exceptionMode_ = value;
        }
    }

    /// <summary>
    /// Maps quality keys to display labels. The order in which Keys enumerates them is the cycle
    /// order used by SetNextQuality.
    /// </summary>
    public Dictionary<string, string> qualityList = new Dictionary<string, string>();
    /// <summary>
    /// spaceDict must exist before Init, because InitScene calls UpdateCurrentSpace.
    /// InitAndroidMoviePlayer runs after Init so that the plugin created by InitMediaPlayer exists
    /// when its events are subscribed. Adding an existing key would throw, so qualityList is filled
    /// only here.
    /// </summary>
    void Start()
    {
        qualityList.Add("ST", "高 清");
        qualityList.Add("SD", "超 清");
        qualityList.Add("SDA", "高 清");
        qualityList.Add("SDB", "超 清");
        qualityList.Add("TDA", "高 清");
        qualityList.Add("TDB", "超 清");
        qualityList.Add("HD", "原 画");
        IsLockScreen = false;
        spaceDict = new Dictionary<SpaceMode, BaseSpace>();
        Init();
        // Gaze selection takes 1.5 s while the cinema is open; End sets it to 4 s.
        GazeInputModule.defaultGazeTime = 1.5f;
        exception = false;
        SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.OpenRecticle();
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.UNITY_BACKTO_MANAGER, EndCB);
        InitAndroidMoviePlayer();
    }

    protected void Init()
    {
        // InitScene must pick currentSpase before InitLogic schedules PlayVideo, because PlayVideo
        // works on that space.
        InitScene();
        InitLogic();
        InitMediaPlayer();
        InitOther();
    }

    private void InitLogic()
    {
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.SWITCH_PLAY_MODE, SwitchPlayMode);
        var startTime = new DateTime(1970, 1, 1);
        MovieScreenMgr.Start();
        // Runs PlayVideo after 0.5 s through TimeManager, which Update pumps every seventh frame.
        SynSingleton<TimeManager>.Instance.SetTime(0.5f, new FunCanleAndConfirm(PlayVideo));
        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
    }

    protected void InitOther()
    {
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ON_SYSTEM_STATUS, onSystemStatusCB);
    }

    private void InitMediaPlayer()
    {
        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        // When MovieException reports a URL problem, no plugin is created and AndroidPlugin stays
        // null. PlayMovie, UpdateMovie and InitAndroidMoviePlayer check for that null; most other
        // members do not.
        if (SynSingleton<MovieException>.Instance.AssetMovieURL())
        {
            return;
        }
        // WIN and any other value leave the plugin null, so PlayMovie and UpdateMovie do nothing
        // on those platforms.
        switch (platformFlag)
        {
            case CinemaPlayer.PLATFORM.WIN:
                break;
            case CinemaPlayer.PLATFORM.ANDROID:
                androidPlugin_ = gameObject.AddComponent<VrMediaPlayerCtrl>();
                // Playback errors are routed to MovieException as a URL error.
                androidPlugin_.OnVideoError += OnPluginError;
                break;
            default:
                break;
        }
    }

    protected void InitScene()
    {
        UpdateCurrentSpace(SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentSpaceMode);
        // A pano start sends later SM_DEFAULT requests to the SM_DEFAULT space. Any other starting
        // mode itself becomes the target of SM_DEFAULT requests.
        if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentSpaceMode == SpaceMode.SM_Pano)
        {
            defaultSpaceMode = SpaceMode.SM_DEFAULT;
        }
        else
        {
            defaultSpaceMode = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode;
        }
    }

    /// <summary>
    /// Stores the main code on CurrentUserData as an int before signalling MovieException; the
    /// extra code is only logged.
    /// </summary>
    private void OnPluginError(MEDIAPLAYER_ERROR code, MEDIAPLAYER_ERROR codeEx)
    {
        Debug.LogError("======= >>>>>>> errorCode = " + code + " errorCodeExtra = " + codeEx);
        SynSingleton<MovieMgr>.Instance.CurrentUserData.errorInfo = ErrorInfo.EI_URLERROR;
        SynSingleton<MovieMgr>.Instance.CurrentUserData.ErrorCode = (int)code;
        SynSingleton<MovieException>.Instance.SetURLError();
    }

    /// <summary>
    /// Returns true exactly once per PlayerPrefs store: the first call writes the key and every
    /// later call finds it. The stored value is never read; only the key's presence matters.
    /// </summary>
    public static bool IsVideoPlayerFirstOpen()
    {
        if (PlayerPrefs.HasKey("FirstOpenVideoPlayer"))
        {
            return false;
        }
        else
        {
            PlayerPrefs.SetString("FirstOpenVideoPlayer", "");
            return true;
        }
    }

    private void PlayVideo()
    {
        // The screen is set up before loading starts. PlayMovie returns at once when no plugin
        // exists.
        SetupSpace();
        PlayMovie();
    }

    private BaseSpace UpdateCurrentSpace(SpaceMode spaceMode)
    {
        BaseSpace value;
        // On a cache hit the existing space becomes current unchanged. It is not re-initialised or
        // re-downloaded, and its active state is left to the caller.
        if (spaceDict.TryGetValue(spaceMode, out value))
        {
            currentSpase = value;
        }
        else
        {
            // On a miss the space prefab for this mode is instantiated under the space root.
            var obj = GameObject.Instantiate(MovieResource.LoadSpace(spaceMode));
            obj.transform.parent = space.transform;
            currentSpase = obj.GetComponent<BaseSpace>();
            // Only these five modes get SetSpaceMode, which expects child objects named
            // 3DScreenLR, Sreen and 3DScreenUD.
            switch (spaceMode)
            {
                case SpaceMode.SM_CHURCH:
                case SpaceMode.SM_GALLEY:
                case SpaceMode.SM_SWIMMINGPOOL:
                case SpaceMode.SM_SUBWAY:
                case SpaceMode.SM_HOME:
                    SetSpaceMode(currentSpase.transform, spaceMode);
                    break;
            }
            currentSpase.spaceMode = spaceMode;
            currentSpase.gameObject.SetActive(true);
            // Runs only the first time a mode is used, because the cached object is returned on
            // later requests.
            currentSpase.DownLoadScene();

            spaceDict[spaceMode] = currentSpase;
        }
        return currentSpase;

    }

    public void SetSpaceMode(Transform parent, SpaceMode msp)
    {
        // FindChild returns null for a missing name, so a space without one of these three
        // children throws here.
        Cinema3DScreenLR c3dlScreen = parent.FindChild("3DScreenLR").GetComponent<Cinema3DScreenLR>();
        CinemaScreen cScreen = parent.FindChild("Sreen").GetComponent<CinemaScreen>();
        Cinema3DScreenUD c3dudScreen = parent.FindChild("3DScreenUD").GetComponent<Cinema3DScreenUD>();
        c3dlScreen.space = msp;
        cScreen.space = msp;
        c3dudScreen.space = msp;
        c3dlScreen.Init();
        cScreen.Init();
        c3dudScreen.Init();
    }

    /// <summary>
    /// msg is a boxed SpaceMode. It arrives from SWITCH_PLAY_MODE posts, including ChooseQuality's,
    /// and from PlayCurrentQuality's direct call. That direct call passes the current mode, so it
    /// only has an effect when the screen is locked.
    /// </summary>
    protected void SwitchPlayMode(object msg)
    {
        if (IsLockScreen == true)
        {
            currentSpase.RetSetScreen();
        }
        else
        {
            SpaceMode sm = (SpaceMode)msg;
            if (sm == SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode)
            {
                return;
            }
            // The old space is reset and hidden first. A mode missing from the switch below leaves
            // currentSpase unchanged, and the same space is shown again.
            currentSpase.ResetUI();
            currentSpase.gameObject.SetActive(false);
            switch (sm)
            {
                case SpaceMode.SM_DEFAULT:
                    {
                        UpdateCurrentSpace(defaultSpaceMode);
                    }
                    break;
                case SpaceMode.SM_Pano:
                    {
                        UpdateCurrentSpace(sm);
                        // Contains matches every key with "SD" in it (SD, SDA and SDB), and those
                        // switch the pano model to the octahedron.
                        if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentQuality.Contains("SD"))
                        {
                            NotificationCenter.GetInstance().PostNotification(NotificationDefine.CHANGE_MODEL_TYPE, ModelMode.CM_OCTAHEDRON);
                        }
                    }
                    break;
                case SpaceMode.SM_SEMISPHERE:
                case SpaceMode.SM_IMAX:
                case SpaceMode.SM_HOME:
                case SpaceMode.SM_OUTDOOR:
                case SpaceMode.SM_CHURCH:
                case SpaceMode.SM_SWIMMINGPOOL:
                case SpaceMode.SM_SUBWAY:
                case SpaceMode.SM_GALLEY:
                    {
                        UpdateCurrentSpace(sm);
                    }
                    break;
            }
            currentSpase.gameObject.SetActive(true);
            // Updating CurrentSpaceMode makes a later request for the same mode return early.
            // SetupSpace then moves the UI onto the new space.
            SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode = sm;
            SetupSpace();
        }

    }

    protected void SetupSpace()
    {
        // Once this is set and no error is flagged, Update stops pumping TimeManager.
        isSceneLoaded = true;
        currentSpase.SetUI(UI);
        currentSpase.SetupScreen();
    }

    private void onSystemStatusCB(object x)
    {
        // x is a string array with the status at index 1; values other than "Pause" and "Resume"
        // are ignored.
        string status = ((string[])x)[1];
        if (status == "Pause")
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.UNITY_PAUSE);
        }
        else if (status == "Resume")
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.UNITY_RESUME);
        }
    }

    private void InitAndroidMoviePlayer()
    {
        isMovieEnd = false;
        // All timestamps start at now, so the first CheckNetworkSpeed sample measures from
        // initialisation.
        time_ = DateTime.Now;
        SynSingleton<MovieMgr>.Instance.startTime_ = System.DateTime.Now;
        lastCachedProgress_ = 0f;
        isBuffering = false;
        pauseTime_ = DateTime.Now;

        startBufferingTime_ = DateTime.Now;
        lowBitRateTime = DateTime.Now;

        seekPosition_ = 0f;

        ((IExceptionHandler)this).Init();

        // No plugin exists when InitMediaPlayer returned early or the platform is not Android;
        // then there are no plugin events to subscribe to.
        if (AndroidPlugin != null)
        {
            AndroidPlugin.OnReady += OnMovieReadyCB;
            AndroidPlugin.OnEnd += OnMovieEndCB;
            AndroidPlugin.OnSeekComplte += OnSeekComplete;
        }

        // Starting false means ChooseQuality keeps tempProgress at 0 until the first seek
        // completes or PlayMovie runs.
        bSeekComplete = false;
        tempProgress = 0f;
        choosQuality = false;
    }

    /// <summary>
    /// Shared load path for first play, replay, reload, quality change and next episode. It returns
    /// without loading while MovieException reports a URL problem or the URL is empty. Otherwise it
    /// clears the end flag, loads the URL and posts the waiting state. It also detaches
    /// UpdateMovie, so position polling stops until OnMovieReadyCB attaches it again.
    /// </summary>
    private void PlayCurrentQuality()
    {
        if (SynSingleton<MovieException>.Instance.AssetMovieURL())
        {
            return;
        }
        if (string.IsNullOrEmpty(MediaURL))
        {
            return;
        }
        SwitchPlayMode(SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode);
        MovieScreenMgr.SetActiveScreen(SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentFormatMode);
        bSeekComplete = false;
        APPMessageOperate.getInstace().SendOnPreparing();
        if (isMovieEnd)
        {
            Debug.LogError("update is movie end!");
        }
        isMovieEnd = false;
        SynSingleton<MovieMgr>.Instance.CurrentUserData.MovieEnd = false;
        AndroidPlugin.Load(MediaURL);//加载链接
        StartWaiting();
        UpdateUIView(false);
        ParseMovieInfo();
        SynSingleton<TimeManager>.Instance.DetachUpdateFun(new FunCanleAndConfirm(UpdateMovie));
    }

    private void UpdateUIView(bool flag)
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.MOVIE_END, flag);
    }

    private void StartWaiting()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.WAITING_MEDIA, null);
    }

    public void UpdateMediaSrc()
    {
        var urls = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.URLList;
        if (urls.Count > 0)
        {
           // The indexer throws when CurrentQuality is not a key of URLList. When URLList is
           // empty, mediaUrl_ keeps its previous value.
           string tempMediaUrl = urls[SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality];

            // IndexOf must be greater than 0, so a URL that starts with "m3u8" takes the plain
            // branch.
            if (tempMediaUrl.IndexOf("m3u8") > 0)//是否是m3u8格式
            {
                int splitIndex = tempMediaUrl.IndexOf("&flag=.",StringComparison.Ordinal);//取链接里面是否存在此字符串

                // Everything from "&flag=." on is dropped; "a.m3u8?k=1&flag=.x" becomes
                // "a.m3u8?k=1". A marker that is absent, or at index 0, leaves the URL whole.
                mediaUrl_ = (splitIndex > 0) ? tempMediaUrl.Substring(0, splitIndex) : tempMediaUrl;//获取此字符串索引
            }
            else
            {
                mediaUrl_ = urls[SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality];
            }

            // set movie info
            if (!string.IsNullOrEmpty(mediaUrl_))
            {
                PluginInterface.MovieSetToken(mediaUrl_);
                Debug.Log("UpdateMediaSrc urls[" + SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality + "] = " + mediaUrl_);
            }
        }
    }

    /// <summary>
    /// Unlike ChooseQuality, this saves the current fraction without checking bSeekComplete.
    /// </summary>
    public void ReloadMovie()
    {
        choosQuality = true;
        tempProgress = Progress;
        PlayCurrentQuality();
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.SET_RESET_UI);
    }

    /// <summary>
    /// PLAYING rebinds the screen to the running stream, NOT_READY starts a load, and any other
    /// state only marks the seek as complete.
    /// </summary>
    public void PlayMovie()
    {
        if (AndroidPlugin == null)
        {
            return;
        }
        if (AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING)
        {
            RebindScreen();
        }
        if (AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.NOT_READY)
        {
            PlayCurrentQuality();
        }
        bSeekComplete = true;
    }

    public void RebindScreen()
    {
        // Rebinds the screens and mesh before reading the size, then posts it as "width&height";
        // for example, 3840 by 1920 is posted as "3840&1920".
        MovieScreenMgr.BindMovieScreen(this);
        SetMesh();
        int w = AndroidPlugin.GetVideoWidth();
        int h = AndroidPlugin.GetVideoHeight();
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.MOVIE_RESOLUTION_CHANGE, w + "&" + h);
        ParseMovieInfo();
    }

    public void ContinuePlay()
    {
       Debug.Log("android media player ContinuePlay");

        // After the end of the movie a resume means a full reload from the start; otherwise the
        // player simply resumes.
        if (isMovieEnd)
        {
            PlayCurrentQuality();
        }
        else
        {
            AndroidPlugin.Play();
            APPMessageOperate.getInstace().SendPlayEvent();
        }

        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        // Non-offline sources are treated as buffering at once. CheckNetworkSpeed clears this when
        // two samples a second apart differ by 500 or more.
        if (ps_.CurrentSourceMode != SourceMode.SM_OFFLINE)
        {
            isBuffering = true;
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLAY_BUFFERING); 
        }
    }

    private void OnSeekComplete()
    {
        Debug.LogError("OnSeekComplete");
        bSeekComplete = true;
    }

    public void StopMovie()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.STOP_UPDATE_ANDROID_FRAME);
    }

    /// <summary>
    /// Loads whatever URL CurrentPlaySetting holds for CurrentQuality, so the next episode's URLs
    /// must already be set before the call.
    /// </summary>
    public void PlayNextEpsoide()
    {
        SynSingleton<MovieMgr>.Instance.startTime_ = System.DateTime.Now;
        ProperPlayNextURL();
        bSeekComplete = true;
    }

    public void PauseMovie()
    {
        // The callback is assigned before Pause, so the pause event reaches PauseLog.
        AndroidPlugin.OnVideoPause = PauseLog;
        pauseTime_ = DateTime.Now;
        AndroidPlugin.Pause();

        //暂停相关逻辑
        isBuffering = false;
		NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLAY_BUTTON); 
    }

    public void PauseLog()
    {
        APPMessageOperate.getInstace().SendPauseEvent();
        Debug.LogError("pause0");
    }

    /// <summary>
    /// Finds the current quality's position in qualityList's key order, then walks the other keys
    /// cyclically and switches to the first one that URLList has. A current quality missing from
    /// the table leaves the start index at 0.
    /// </summary>
    public void SetNextQuality()
    {
        Dictionary<string, string> urls = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.URLList;
        string currentQuality = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality;
        int currentQualityIndex = 0;
        List<string> qualityIndexTable = new List<string>(qualityList.Keys);
        int i;
        for (i = 0; i < qualityIndexTable.Count; i++)
        {
            if (currentQuality.Equals(qualityIndexTable[i]))
            {
                currentQualityIndex = i;
                break;
            }
        }

        int index = 0;
        // With seven keys and the current one at index 3, j runs from 4 to 9, so the indexes
        // checked are 4, 5, 6, 0, 1 and 2. Every key except the current one is tried once.
        for (int j = currentQualityIndex + 1; j < currentQualityIndex + qualityIndexTable.Count; j++)
        {
           index = j % qualityIndexTable.Count;
            if (urls.ContainsKey(qualityIndexTable[index]) && qualityIndexTable[index] != currentQuality)
            {
                Singleton_Des<CinemaPlayer>.Instance.ChooseQuality(qualityIndexTable[index]);
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.SET_NEXT_QUALITY_SUCCESS, qualityList[qualityIndexTable[index]]);
                return;
            }
        }
        // Reached when URLList has no other quality from the table.
        APPMessageOperate.getInstace().SendOnToast("当前片源没有可切换的清晰度", "#ffffff", true);
    }

    /// <summary>
    /// Takes an absolute position. A request at or past the end is pulled back 3000 from the end:
    /// with length 100000, a request of 120000 seeks to 97000, and progress_ becomes 0.97.
    /// </summary>
    public void SetProgressTime(float progress)
    {
        if (progress >= MovieLength)
        {
            progress = MovieLength - 3000;
        }
        progress_ = progress / MovieLength;
        AndroidPlugin.SeekTo((int)progress);//设置进度
        seekPosition_ = progress;
    }

    /// <summary>
    /// Takes a fraction of MovieLength; 0.25 of 100000 seeks to 25000.
    /// </summary>
    public void SetProgress(float progress)
    {
        Debug.LogWarning("SetProgress=" + progress);
        progress_ = progress;
        AndroidPlugin.SeekTo((int)(progress * MovieLength));//设置进度
        seekPosition_ = progress * MovieLength;
    }

    private float appProgress_ = 0f;

    /// <summary>
    /// Each call schedules one seek 0.5 s later; calls within that window all seek to the latest
    /// fraction.
    /// </summary>
    public void SetAppProgress(float progress)
    {
        // Invoke passes no argument, so the fraction is kept for SetAppProgressLater.
        appProgress_ = progress;
        Invoke("SetAppProgressLater", 0.5f);
    }

    private void SetAppProgressLater()
    {
        SetProgress(appProgress_);
    }

    public float GetProgress()
    {
        return Progress;
    }

    public void RePlay()
    {
        AndroidPlugin.UnLoad();
        PlayCurrentQuality();
        UpdateReconnectUI();
    }

    public void UpdateReconnectUI()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.UPDATE_RECONNECT_UI);
    }

    /// <summary>
    /// Polls once per frame until the player is PLAYING, then passes current to SetProgress, which
    /// treats it as a fraction.
    /// </summary>
    IEnumerator RePlayTask(int current)
    {
        while (AndroidPlugin.GetCurrentState() != MEDIAPLAYER_STATE.PLAYING)
        {
            yield return null;
        }
        SetProgress(current);
        yield break;
    }

    /// <summary>
    /// Runs when a load finishes. It sets the length and reattaches UpdateMovie, counts a new video
    /// open, records start-of-play data unless this is a quality reload, and performs at most one
    /// kind of position restore for non-live sources. It finally reports the prepared state and
    /// writes a history entry with status 0.
    /// </summary>
    private void OnMovieReadyCB()
    {

        VrMediaPlayerCtrl ctrl = AndroidPlugin;
        MovieLength = ctrl.GetDuration();

        NotificationCenter.GetInstance().PostNotification(NotificationDefine.CHANGE_MOVIE_CONTROLLER_LENGTH);

        // The try-see limit is passed as a fraction of the length: SeeTime 6000 with length 600000
        // gives 0.1.
        SynSingleton<MovieMgr>.Instance.SetTrySeeTime(SynSingleton<MovieMgr>.Instance.SeeTime * 10 / MovieLength);

        if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail != null)
        {
            // MOVIE_OPEN_COUNT is posted only when the video Id differs from the last one seen, so
            // reloading the same video does not count twice.
            if (SynSingleton<MovieMgr>.Instance.LastmovieId != SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Id)
            {
                SynSingleton<MovieMgr>.Instance.LastmovieId = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Id;
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.MOVIE_OPEN_COUNT);
            }
        }
        else
        {
            SynSingleton<MovieMgr>.Instance.LastmovieId = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Id;
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.MOVIE_OPEN_COUNT);
        }
        SynSingleton<TimeManager>.Instance.UpdateSetTime(new FunCanleAndConfirm(UpdateMovie));
        CurrentSeekPercent = ctrl.GetCurrentSeekPercent();
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.WAITING_MEDIA_OVER); //switch over status
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INFO_BUFFERING_END);
        RebindScreen();
        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        ParseMovieInfo();

        if (!choosQuality)
        {
            // Interactive shows log "startplay" once per interactive session, guarded by
            // IsInSameInteract. On later readies the interval since Interact_StartBufferTimeSwitch
            // is added to Interact_AddUpTime, and MinValue marks that no interval is open.
            if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)
            {
                if (!SynSingleton<MovieMgr>.Instance.IsInSameInteract)
                {
                    SynSingleton<MovieMgr>.Instance.IsInSameInteract = true;
                    SynSingleton<ActivityLogMgr>.Instance.BuidMovieLog("startplay");
                    SynSingleton<MovieMgr>.Instance.Interact_StartTime = System.DateTime.Now;
                    SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch = System.DateTime.MinValue;
                    Debug.Log("MovieMgr.Instance.Interact_StartTime start=" +SynSingleton<MovieMgr>.Instance.Interact_StartTime);
                }
                else
                {
                    if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch != System.DateTime.MinValue)
                    {
                        SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch).TotalMilliseconds;
                        Debug.LogError("MovieMgr.Instance.Interact_StartBufferTimeSwitch1 =" + SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch);
                        Debug.LogError("Add =" + (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch).TotalMilliseconds);
                        Debug.LogError("Interact_AddUpTime =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
                        Debug.LogError("DateTime.Nowch1 =" + System.DateTime.Now);
                        SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch = System.DateTime.MinValue;
                    }
                }
            }
            else
            {
                SynSingleton<ActivityLogMgr>.Instance.BuidMovieLog("startplay");
            }
        }

		if(!choosQuality)
		{
			SynSingleton<MovieMgr>.Instance.PanoStartTime = System.DateTime.Now;
			SynSingleton<MovieMgr>.Instance.startTime_ = System.DateTime.Now;
		}

        Debug.LogError("MovieMgr.Instance.PanoStartTime=" + SynSingleton<MovieMgr>.Instance.PanoStartTime);
        // Live sources never seek, so history, app and quality positions are not restored for
        // them.
        if (ps_.CurrentSourceMode != SourceMode.SM_LIVE)
        {
            if (ps_.HistoryFlag)
            {
                if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)
                {
                    // For interactive shows CurrentProgress is used as an absolute position, moved
                    // 3000 ahead and clamped by SetProgressTime; other history entries treat it as
                    // a fraction.
                    SetProgressTime(ps_.CurrentProgress + 3000);
                }else
                {
                    SetProgress(ps_.CurrentProgress);
                }

                ps_.HistoryFlag = false;
            }

            // StartPos records the absolute start: a fraction of 0.5 with length 600000 gives
            // 300000.
            if (ps_.AppFlag)
            {
                SetProgress(ps_.CurrentProgress);
                ps_.AppFlag = false;
                SynSingleton<MovieMgr>.Instance.StartPos = ps_.CurrentProgress * MovieLength;
                Debug.Log(" MovieMgr.Instance.StartPos ="+SynSingleton<MovieMgr>.Instance.StartPos);
            }
            else
            {
                // Only reached when AppFlag is off, so for live sources or app starts choosQuality
                // stays set after the reload.
                if (choosQuality)
                {
                    Debug.LogError("OnMovieReadyCB" + choosQuality);
                    SetProgress(tempProgress);
                    choosQuality = false;
                }
            }
        }

        // Length and start position are sent as whole numbers, with the position taken from the
        // CurrentProgress fraction.
        APPMessageOperate.getInstace().SendOnPrepared((long)MovieLength, (long)(MovieLength * ps_.CurrentProgress));

        SetMesh();
        if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            SynSingleton<MovieMgr>.Instance.LiveMovieData(1);
        }
        SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentPlayStatus = PlayerStatus.PS_PLAYING;
        // Status 0 writes a history entry and then zeroes CurrentProgress, so later readies start
        // with a fraction of 0.
        WriteHistoryData(0);//写数据库
    }

    private void SetMesh()
    {
        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        Debug.Log("ps_.CurrentSpaceMode == " + ps_.CurrentSpaceMode);
        // Only pano and semisphere modes pick a projection mesh. ShouldUseOtc chooses between the
        // octahedron and the sphere from the quality key.
        if (ps_.CurrentSpaceMode == SpaceMode.SM_Pano
            || ps_.CurrentSpaceMode == SpaceMode.SM_SEMISPHERE)
        {
            Debug.Log("ps_.CurrentQuality = " + ps_.CurrentQuality);
            if( MovieHelper.ShouldUseOtc(ps_.CurrentQuality) )
            {
                Debug.Log("qiehuang = 八面体");
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.CHANGE_MODEL_TYPE, ModelMode.CM_OCTAHEDRON);
            }
            else
            {
                Debug.Log("qiehuang = 球体");
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.CHANGE_MODEL_TYPE, ModelMode.CM_SPHERE);
            }

        }
    }

    private void OnMovieEndCB()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.WAITING_MEDIA_OVER);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLAY_BUTTON); 
        // The two posts above run on every end callback; the rest runs once until a reload clears
        // isMovieEnd.
        if (!isMovieEnd)
        {
            StopMovie();
            UpdateUIView(true);
            isMovieEnd = true;
            APPMessageOperate.getInstace().SendOnCompleted();
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.SHOW_VR_HELP, true);
            // Position returns to 0, so progress reads as the start while the end UI shows.
            CurrentPos = 0;
            SynSingleton<MovieMgr>.Instance.CurrentUserData.MovieEnd = true;
            if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
            {
                /////////////////////直播日志///////////////Start
                SynSingleton<MovieMgr>.Instance.LiveMovieData(0);
                /////////////////////直播日志///////////////End
            }

        }
    }

    public void UpdateMovie()
    {
        VrMediaPlayerCtrl ctrl = AndroidPlugin;
        if (ctrl == null)
        {
            return;
        }
        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        // PLAYING samples the position and runs the stall, frame-rate and progress checks; PAUSED
        // refreshes only the seek percent; other states do nothing.
        switch (ctrl.GetCurrentState())
        {
            case MEDIAPLAYER_STATE.PLAYING:
                {
                    {
                        CurrentSeekPercent = ctrl.GetCurrentSeekPercent();
                        CurrentPos = ctrl.GetSeekPosition();
                    }

                    CheckNetworkSpeed();
                    CheckDecodeFrame();

                    UpdateBase();
                }
                break;
            case MEDIAPLAYER_STATE.PAUSED:
                {
                    CurrentSeekPercent = ctrl.GetCurrentSeekPercent();
                }
                break;
        }
    }

    private void UpdateBase()
    {

        // Runs on every third frame, about 20 times a second at 60 fps.
        if (Time.frameCount % 3 != 0)
        {
            return;
        }

        NotificationCenter.GetInstance().PostNotification(NotificationDefine.MOVIE_TIME_PROGRESS, CurrentPos + "&" + MovieLength);


        if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_LIVE)
        {
            APPMessageOperate.getInstace().SendOnProgress(CurrentPos);
            // 试看关闭影院
            if (SynSingleton<MovieMgr>.Instance.GetIsTrySee())
            {
                // When the try-see limit is reached, the position is clamped to the limit,
                // progress is posted again with the clamped value, playback pauses and the
                // purchase window opens.
                if (CurrentPos >= SynSingleton<MovieMgr>.Instance.SeeTime * 10)
                {
                    Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail =SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail;
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.TRYSEE_VEDIOPLAY);
                    CurrentPos = (int)SynSingleton<MovieMgr>.Instance.SeeTime * 10;
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.MOVIE_TIME_PROGRESS, CurrentPos + "&" + MovieLength);
                    PauseMovie();
                    Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_SeeOverBuyType);
                }
                // While try-see is active this posts the position on every pass, not only at the
                // limit.
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.SET_PROGRESS, CurrentPos);
            }

            

        }

        //互动专用
        if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)
        {
            // Shows the interactive window once the position reaches mActiveTime times 10, unless
            // a choice was already made. It is re-evaluated every third frame, so the window hides
            // again when either condition stops holding.
            if (!SynSingleton<MovieMgr>.Instance.IsSelectInteract && CurrentPos >= SynSingleton<MovieMgr>.Instance.mActiveTime * 10)
                {
                    Singleton<guiRootManager>.Instance.SetWindowVisiable("InteractWindow", true);
                }
                else
                {
                    Singleton<guiRootManager>.Instance.SetWindowVisiable("InteractWindow", false);
                }
        }
    }

    public void ChooseQuality(string quality)
    {
        PlaySetting ps_ = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting;
        Debug.Log("ChooseQuality = > current quality = " + SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentQuality + " quality = " + quality);
        // Choosing the current quality returns without reloading.
        if (ps_.CurrentQuality == quality) { return; }

        Debug.Log("ChooseQuality::" + quality);
        ps_.CurrentQuality = quality;
        APPMessageOperate.getInstace().SendChangeQuality(quality);

        // While a seek is still pending, the position saved for it is kept instead of the current
        // progress.
        if (bSeekComplete)
        {
            tempProgress = Progress;
        }
		Debug.Log("ChooseQuality=============================== > tempProgress = " + tempProgress);
        choosQuality = true;

        // An open pause interval is closed into Interact_AddUpTime before the reload starts.
        if (SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause != System.DateTime.MinValue)
        {
            SynSingleton<MovieMgr>.Instance.Interact_AddUpTime += (System.DateTime.Now - SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause).TotalMilliseconds;
            Debug.LogError("MovieMgr.Instance.Interact_AddUpTime11 =" + SynSingleton<MovieMgr>.Instance.Interact_AddUpTime);
            SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimePause = System.DateTime.MinValue;
        }

        if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom == VideoFrom.App)
        {
            Debug.Log("quality =" + quality);
            if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.renderTypeList.ContainsKey(quality))
            {
                FormatMode formatMode;
                SpaceMode spaceMode;
                string renderType = ps_.renderTypeList[quality];
                Debug.Log("rendertype =" + renderType);
                // Compares enum order: only modes declared before SM_GALLEY are re-derived from
                // the render type, and later modes keep the current space.
                if (ps_.CurrentSpaceMode < SpaceMode.SM_GALLEY)
                {
                    MovieHelper.GetFormatMode(renderType, VideoFrom.App, out formatMode, out spaceMode);
                    ps_.CurrentFormatMode = formatMode;
                    if (spaceMode != ps_.CurrentSpaceMode)
                    {
                        // The post comes before CurrentSpaceMode is assigned. SwitchPlayMode
                        // ignores a mode equal to CurrentSpaceMode, so assigning first would turn
                        // an immediately delivered switch into a no-op.
                        NotificationCenter.GetInstance().PostNotification(NotificationDefine.SWITCH_PLAY_MODE, spaceMode);
                    }
                    ps_.CurrentSpaceMode = spaceMode;
                }
            }
        }

        ProperPlayNextURL();
    }

    protected void ParseMovieInfo()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.SET_MOVIE_TITLE, SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.Title);
    }

    /// <summary>
    /// Stops the plugin first, so the old stream is not still running when PlayCurrentQuality loads
    /// the new URL.
    /// </summary>
    private void ProperPlayNextURL()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.STOP_PROPROGRESS);

        AndroidPlugin.Stop();//停止
        PlayCurrentQuality();//另外播放此集
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.SET_RESET_UI);

    }

    /// <summary>
    /// Called every PLAYING tick, but stall detection only runs once at least a second has passed
    /// since the last sample.
    /// </summary>
    private void CheckNetworkSpeed()
    {
        UsageData userData_ = SynSingleton<MovieMgr>.Instance.CurrentUserData;
        long currentCached = AndroidPlugin.GetSeekPosition();
        TimeSpan span = (DateTime.Now - time_);
        if (!isBuffering)
        {
            // span runs from the last one-second sample, not from the last frame, so each addition
            // grows within the second.
            userData_.totalStuckTime += span.TotalMilliseconds;
        }

        if (span.TotalSeconds >= 1)
        {
            // A move under 500 counts as a stall: samples at 12000 and 12300 start buffering, and
            // 12000 then 13200 would end it.
            if (Mathf.Abs(currentCached - lastCachedProgress_) < 500f)
            {
                if (!isBuffering)
                {
                    nettrafficStart = PluginInterface.getNetTraffic();
                    isBuffering = true;
                    startBufferingTime_ = DateTime.Now;
                    SynSingleton<MovieMgr>.Instance.bufferTime = DateTime.Now;
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLAY_BUFFERING);
                }
            }
            else
            {

                if (isBuffering)
                {
                    // buffering end
                    isBuffering = false;
                    nettrafficEnd = PluginInterface.getNetTraffic();
                    userData_.NetTraffic = nettrafficEnd - nettrafficStart;
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLAY_BUTTON);
                    userData_.bufferTime = (long)((DateTime.Now - startBufferingTime_).TotalMilliseconds);
                    // MinValue means no live buffer interval is open, so only a started interval
                    // adds to LiveBufferTime.
                    if (SynSingleton<MovieMgr>.Instance.bufferTime != DateTime.MinValue)
                    {
                        SynSingleton<MovieMgr>.Instance.LiveBufferTime += (DateTime.Now - SynSingleton<MovieMgr>.Instance.bufferTime).TotalMilliseconds;
                        SynSingleton<MovieMgr>.Instance.bufferTime = DateTime.MinValue;
                    }
                }
            }
            time_ = DateTime.Now;
            lastCachedProgress_ = currentCached;
        }
    }

    private void CheckDecodeFrame()
    {
        float frame = AndroidPlugin.GetVideoOutputFramesPerSecond();
        // 0 fps is ignored; only rates strictly between 0 and 15 are recorded.
        if (0f < frame && frame < 15f)
            if ((DateTime.Now - lowBitRateTime).TotalSeconds > 5.0)
            {
                lowBitRateTime = DateTime.Now;
                SynSingleton<MovieMgr>.Instance.CurrentUserData.decodeFrameRate = frame;
            }
    }

    /// <summary>
    /// Teardown run from OnDestroy. It logs the end only when a length is known or the source is
    /// live, pauses, replaces any play list with an empty one, writes history with the current play
    /// status, clears the space cache, sends the final progress and unsubscribes.
    /// </summary>
    private void End()
    {
        if (MovieLength != 0f || SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            SynSingleton<ActivityLogMgr>.Instance.BuidMovieLog("endplay");
            SynSingleton<ActivityLogMgr>.Instance.BuildAll();
        }
        PauseMovie();

        if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.VideoPlayList != null)
        {
            SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.VideoPlayList = new List<WData>();
        }
        // Restores the gaze time that Start lowered to 1.5 s.
        GazeInputModule.defaultGazeTime = 4f;
        UsageData userData_ = SynSingleton<MovieMgr>.Instance.CurrentUserData;
        WriteHistoryData((int)(userData_.CurrentPlayStatus));
        spaceDict.Clear();
        EndCB(null);
        if (emojiObj != null)
        {
            GameObject.Destroy(emojiObj);
            emojiObj = null;
        }
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INTERNET_STATUS_CHANGED, WifiStatusCB);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.UNITY_BACKTO_MANAGER, EndCB);
    }

    private void WriteHistoryData(int status)
    {
        UsageData userData_ = SynSingleton<MovieMgr>.Instance.CurrentUserData;
        string playType;
        // The play type comes from the source, but interactive shows always use "dynamic".
        if (userData_.CurrentVideoDetail.VideoFrom == VideoFrom.Tv)
        {
            playType = "moretv";
        }
        else
        {
            playType = "program";
        }
        if (userData_.CurrentVideoDetail.IsInteractShow)
        {
            playType = "dynamic";
        }

        if (status == 0)
        {
            // Status 0 stores the position from the progress fraction and the length in thousands:
            // 0.4 of length 125500 gives 50200 and 125.
            BrowsHistoryModel.Instance.Cache(userData_.CurrentVideoDetail.Id, status, playType, (int)(SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentProgress * MovieLength), (int)MovieLength / 1000);
            SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentProgress = 0f;
        }
        else
        {
            // Other statuses are skipped when the length is under 1000, because the length in
            // thousands would be 0.
            if ((int)MovieLength / 1000 != 0)
            {
                BrowsHistoryModel.Instance.Cache(userData_.CurrentVideoDetail.Id, status, playType, SynSingleton<MovieMgr>.Instance.currentPos / 1000, (int)MovieLength / 1000);
            }

        }
    }

    private void WifiStatusCB(object param)
    {
        string[] strs = (string[])param;
        // strs[1] holds the status; "0" raises the network error and any other value clears it.
        if (strs[1] == "0")
        {
            SynSingleton<MovieException>.Instance.SetError(ErrorInfo.EI_NETWORKERROR);
        }
        else
        {
            SynSingleton<MovieException>.Instance.ClearErrorFlag(ErrorInfo.EI_NETWORKERROR);
        }
    }
    public void Update()
    {

        // Every seventh frame TimeManager is pumped while an error is flagged or the scene is not
        // loaded yet.
        if (Time.frameCount % 7 == 0)
        {
            if (!SynSingleton<MovieException>.Instance.HasMask(ErrorInfo.EI_NOERROR) || !isSceneLoaded)
            {
                SynSingleton<TimeManager>.Instance.Update();
            }
        }
    }

    private void EndCB(object x)
    {
        SynSingleton<MovieMgr>.Instance.SendMovieProgress();
    }

    public void DestroyLockUI()
    {
        if (SpaceUI != null)
        {
            Destroy(SpaceUI);
            SpaceUI = null;
        }
    }

    public void OnDestroy()
    {
        // End runs first; it pauses and writes history while the current video detail still
        // exists, since it is cleared at the end of this method.
        End();

        // End already destroys emojiObj, so this check normally finds null.
        if (emojiObj != null)
        {
            GameObject.Destroy(emojiObj);
            emojiObj = null;
        }
        if (UI != null)
        {
            Destroy(UI);
            UI = null;
        }

        
        mediaUrl_ = "";
        // Detaching UpdateMovie stops the timer from calling into this object after destruction.
        SynSingleton<TimeManager>.Instance.DetachUpdateFun(new FunCanleAndConfirm(UpdateMovie));
        ((IExceptionHandler)this).End();
        if (_task != null)
        {
            _task.Stop();
        }
        SynSingleton<MovieException>.Instance.ResetErrorMode();
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.SWITCH_PLAY_MODE, SwitchPlayMode);
        MovieScreenMgr.Clear();
        // Resets the shared play settings only after the screens are cleared, so the next player
        // starts from defaults.
        SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.Resetting();
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ON_SYSTEM_STATUS, onSystemStatusCB);
        SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail = null;
        progress_ = 0f;
        MovieLength = 0f;
    }

    private void OnDisable()
    {
        // Live sources also record a live-end entry when the component is disabled, separately
        // from OnMovieEndCB.
        if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            /////////////////////直播日志///////////////Start
            SynSingleton<MovieMgr>.Instance.LiveMovieData(0);
            /////////////////////直播日志///////////////End
        }
    }

    void IExceptionHandler.End()
    {
        // Removes the node stored by Init and leaves exception mode.
        SynSingleton<MovieException>.Instance.exceptionHandlers.Remove(exceptionNode_);
        exceptionMode_ = false;
    }

    void IExceptionHandler.Init()
    {
        // Stores itself as its own node, so End removes the same object that Init added.
        exceptionNode_ = this;
        SynSingleton<MovieException>.Instance.exceptionHandlers.Add(exceptionNode_);
        exceptionMode_ = false;
    }
    void IExceptionHandler.SetExceptionMode(ErrorInfo error)
    {
        // The error argument is only logged; playback resumes only when MovieException reports the
        // no-error mask.
        if (SynSingleton<MovieException>.Instance.HasMask(ErrorInfo.EI_NOERROR))
        {
            Debug.LogError("error == " + error);
            ContinuePlay();
        }
    }
}
