/*
 * Runs a scene standalone. On Start it creates the app singleton, and a coroutine then calls
 * Preload, Wait and Loaded in order before loading VideoUrl into the player. OnPreload builds the
 * player, makes its READY event start playback and wires the Play button to reload. Update logs
 * player state changes and, when Startup is set, shows the time from TimerExecutor.
 */
using DG.Tweening;
using SoccerVR.LitJson;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using VideoPlayer;
using SoccerVR;
using RallaLia;

public class TimeCodeSceneTest : BaseScene<TimeCodeSceneTest>
{
    public GameObject HudWindows;

    public GameObject collectionWindow;

    public VideoProgressWindow Progress;

    [SerializeField]
    private Text TimeText;


    [SerializeField]
    private InputField InputF;
    [SerializeField]
    private InputField InputG;

    [SerializeField]
    private Button SeekTo;
    [SerializeField]
    private Button OnPlay;
    [SerializeField]
    private Button Play;
    bool Startup = false;

    VideoInterface VideoComponent;
    /// <summary>
    /// Last player state that was logged; Update compares against it so each change is logged once.
    /// </summary>
    PlayState state;

    public string VideoUrl = "streamasset://footballwithTimeDecoder.flv";


    public override IEnumerator Wait()
    {

        yield return VRSingleton<VRData>.Instance.WaitForPullData(
                    "Data/GameInformation/RealTime/Pull_Push/TeamInformation",
                    "Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
                    "Data/GameInformation/RealTime/Pull/Statistic");
    }
	
	
    protected override void OnLoaded(){
    }
  

    /// <summary>
    /// Needs VideoComponent, which is only assigned in OnPreload; the READY listener registered
    /// there starts playback of the new URL.
    /// </summary>
    public void SwitchURL_F()
    {
        VideoUrl = InputF.text;
        var player = VideoComponent.VideopPlayer;
        player.Load(VideoUrl);
    }
    public void SwitchURL_G()
    {
        VideoUrl = InputG.text;
        var player = VideoComponent.VideopPlayer;
        player.Load(VideoUrl);
    }

    protected override void OnSceneReturn()
    {
    }

    protected override void OnPreload()
    {
        VideoComponent = Builder.BuildInstance(PlayerType.IjkPlayer, RendererType.Sphere180,ColorFetcherType.Liner);
        var player = VideoComponent.VideopPlayer;
        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            // x is the player raised with the event, so Loads from the Play button and the
            // SwitchURL methods start playing once ready.
            x.Play();
        });


        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.Log("VideoFailed");
        });
        // VideoUrl is read at click time, so a URL switched in from an input field is the one
        // reloaded.
        Play.onClick.AddListener(() => {
            player.Stop();
            player.Load(VideoUrl);

        });

        Progress.VideoInstance = VideoComponent;
        Progress.Show();
    }

    JsonData GetStreamData()
    {
        // Returns null when VRData has no result at the path; otherwise the value's string form is
        // parsed as JSON.
        JsonData streamData = null;
        object tempObject = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/Initial/VideoStream/0/TimeCode/Rect");

        if (tempObject != null)
        {
            streamData = JsonMapper.ToObject(tempObject.ToString());
        }
        return streamData;

    }


    protected override void OnUnload()
    {
    }


    void Start()
    {
        // Overrides the inspector default of VideoUrl with the first input field's text.
        VideoUrl = InputF.text;

        VRApplication.CreateSingleton();


        StartCoroutine(RunLocalTest());
    }



    IEnumerator RunLocalTest()
    {
        VRSingleton<VRData>.Instance.SetURLParameter("?MatchID=4");
        // Swaps the clock source to local Unix time, which the time display in Update reads
        // through ConvertIntDateTime.
        TimerExecutor.TimeProducer = TimerExecutor.GetNowLocalUnixTime;
        // Yielding a non-null value resumes the coroutine on the next frame.
        yield return 1;
        Preload();
        yield return Wait();
        Loaded();
        yield return 1;
        // VideoComponent is assigned in OnPreload, so this Load needs that to have run by now.
        VideoComponent.VideopPlayer.Load(VideoUrl);
        yield return 1;
        yield return 1;
        yield return 1;
        
    }

    void Update()
    {
        if (VideoComponent != null && VideoComponent.VideopPlayer.GetTexture() != null)
        {
            var player =  VideoComponent.VideopPlayer;
            if (state != player.CurState()) {
                Debug.LogFormat("Texture {0}, state {1}", player.GetTexture(), player.CurState());
                state = player.CurState();
            }
        }


        if (Startup)
        {
            var currentTime = ConvertIntDateTime(TimerExecutor.TimeProducer());
            TimeText.text = $"{currentTime.Year}年{currentTime.Month}月{currentTime.Day}日{currentTime.Hour}时{currentTime.Minute}分{currentTime.Second}秒{currentTime.Millisecond}毫秒";
        }
    }

    /// <summary>
    /// Treats d as milliseconds since 1970-01-01 00:00 with unspecified DateTime kind; for example,
    /// 86400000 gives 1970-01-02 00:00:00.000.
    /// </summary>
    public static DateTime ConvertIntDateTime(double d)
    {
        DateTime time = DateTime.MinValue;
        DateTime startTime = new DateTime(1970, 1, 1);
        time = startTime.AddMilliseconds(d);
        return time;
    }

}
