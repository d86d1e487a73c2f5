/*
 * Drives an AndroidMediaPlayer wrapper through a MEDIAPLAYER_STATE machine. Public calls such as
 * Load, Play, Pause, Stop and SeekTo send Call_* commands and set MediaState. Status strings from
 * the native player arrive through NotificationCenter. EnterStatus maps them with _RefularStatus
 * to state changes and to the callback delegates. Start must run before Load does anything,
 * because it registers the observers, links the wrapper back to this controller and sets m_bInit.
 * OnDestroy removes the observers and unloads and destroys the native player.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
using RallaLia.Media;

public class VrMediaPlayerCtrl : MonoBehaviour
{
	/// <summary>
	/// Created in Awake; every member dereferences it, so using the m_TargetMaterial property
	/// before Awake throws.
	/// </summary>
	private AndroidMediaPlayer mediaPlayer = null;
	public string m_strFileName;
	private MEDIAPLAYER_STATE m_CurrentState;
	/// <summary>
	/// Refreshed in Update only while PLAYING and reset to 0 by Stop.
	/// </summary>
	private int m_iCurrentSeekPosition;
	private int m_iWidth;
	private int m_iHeight;

	public delegate void VideoResize ();
	public VideoResize OnResize;

	public delegate void VideoReady ();
	public VideoReady OnReady;

	public delegate void VideoEnd ();
	public VideoEnd OnEnd;

	public delegate void VideoError (MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);
	public VideoError OnVideoError;

	public delegate void VideoFirstFrameReady ();
	public VideoFirstFrameReady OnVideoFirstFrameReady;

	public delegate void SeekComplete();
	public SeekComplete OnSeekComplte;

	public delegate void VideoPause();
	public VideoPause OnVideoPause;

	public delegate void VideoResume();
	public VideoResume OnVideoResume;

	public delegate void Buffering();
	public Buffering OnBuffering;

	public delegate void BufferingOff();
	public BufferingOff OnBufferingOff;

	private IntPtr   m_texPtr;

	private delegate void DebugCallback(string message);
	/// <summary>
	/// Forwards to the wrapper's field and keeps no storage of its own.
	/// </summary>
	public GameObject[] m_TargetMaterial
	{
		get
		{
			return mediaPlayer.m_TargetMaterial;
		}
		set
		{
			mediaPlayer.m_TargetMaterial = value;
		}
	}

	private Texture2D m_VideoTexture = null;
	private Texture2D m_VideoTextureDummy = null;	
	private float m_fSpeed = 1.0f;
	public MEDIA_SCALE m_ScaleValue;
	public bool m_bFullScreen = false;
	public bool m_bSupportRockchip = true;
	public GameObject[] m_objResize = null;
	public bool m_bLoop = false;
	public bool m_bAutoPlay = true;
	private bool m_bStop = false;
	public bool m_bInit = false;

	/// <summary>
	/// Latest status string received; PreStatus holds the one before it and is only written.
	/// </summary>
	private string CurStatus= "";
	private string PreStatus = "";

	/// <summary>
	/// Maps native status text to the integer cases in EnterStatus. Strings not listed here are
	/// ignored.
	/// </summary>
	private static Dictionary<string, int> _RefularStatus;
	/// <summary>
	/// Set by SeekTo and cleared by the next BufferingOff, which then raises OnSeekComplte. Case 3
	/// raises OnSeekComplte without clearing the flag, so one seek can produce two notifications.
	/// </summary>
	private bool isSeeking = false;
	static VrMediaPlayerCtrl()
	{
		_RefularStatus = new Dictionary<string, int>(7)
	{
		{ "Ready", 0}, //0为了switch
		{"Completion", 1},
		{"Error",2 },
		{"SeekComplete",3 },
		{"FirstFrameReady",4 },
		{"Buffering",5 },
		{"BufferingOff",6 }
	};
}
	/// <summary>
	/// 当前状态
	/// </summary>
	public MEDIAPLAYER_STATE MediaState
	{
		get
		{
			return m_CurrentState;
		}
		set
		{
			m_CurrentState = value;
		}
	}
	void Awake ()
	{
		mediaPlayer= new AndroidMediaPlayer();
		// Init runs here and runs again in Start.
		mediaPlayer.Init ();
	}
    /// <summary>
    /// 调用媒体播放Native的方法
    /// </summary>
    /// <param name="status"></param>
    void EnterStatus(string status)
	{
		Debug.Log("EnterStatus: status update"+status);
		if (status!=null)
		{
			int key;
			if (_RefularStatus.TryGetValue(status, out key))
			{
				switch (key)
				{
					// Ready: OnReady fires before autoplay, so its handlers still see READY. With
					// m_bAutoPlay set, playback starts at 0 and the state becomes PLAYING.
					// Notification 48 is posted in both cases.
					case 0:
						m_bStop = false;
						MediaState = MEDIAPLAYER_STATE.READY;
						if (OnReady != null)
							OnReady();
						Debug.Log("jinru m_bAutoPlay=" + m_bAutoPlay);
						if (m_bAutoPlay)
						{
							mediaPlayer.Call_Play(0);
							MediaState = MEDIAPLAYER_STATE.PLAYING;
						}
						NotificationCenter.GetInstance().PostNotification(48, false);
						break;
					case 1:
						// Completion: EndMovie is handed to MovieMgr's network check as a
						// callback, so the END state and looping happen only if that check invokes
						// it.
						SynSingleton<MovieMgr>.Instance.CheckNoNetWork(EndMovie);
						break;
					case 2:
						// Error: with no network the error goes to MovieException as a network
						// error and MediaState is left unchanged. Otherwise the state becomes
						// ERROR and the native codes are reported.
						if (Application.internetReachability == NetworkReachability.NotReachable)
						{
							SynSingleton<MovieException>.Instance.SetError(ErrorInfo.EI_NETWORKERROR);
						}
						else
						{
							MediaState = MEDIAPLAYER_STATE.ERROR;
							OnError((MEDIAPLAYER_ERROR)mediaPlayer.Call_GetError(), (MEDIAPLAYER_ERROR)mediaPlayer.Call_GetErrorExtra());
						}

						break;
					case 3:
						if (OnSeekComplte != null)
						{
							OnSeekComplte();
						}
						break;
					case 4:
						if (OnVideoFirstFrameReady != null)
						{
							OnVideoFirstFrameReady();
						}
						break;
					case 5:
						if (OnBuffering != null)
						{
							OnBuffering();
						}
						break;
					case 6:
						if (OnBufferingOff != null)
						{
							OnBufferingOff();
						}
						// A seek whose buffering ends is reported as complete here.
						if (isSeeking)
						{
							isSeeking = false;
							if (OnSeekComplte != null)
							{
								OnSeekComplte();
							}
						}
						break;
					default:
						break;
				}
			}

		}
	}

	private void OnRotationChange(object x) {
		// Expects a string[] with the angle text at index 1. Text that is not a number leaves the
		// angle at 0. The angle is posted negated, so "90" is posted as -90.
		string[] str = (string[])x;
		string str1 = str[1];

		int angle = 0;
		int.TryParse (str1, out angle);

		NotificationCenter.GetInstance().PostNotification(45, -angle);
	}

	/// <summary>
	/// 从原生播放器获取播放状态
	/// </summary>
	/// <param name="x"></param>
	private void OnPlayerStatus(object x)
	{
		// Same message layout as the rotation handler: index 1 holds the status name.
		string[] str = (string[])x;
		string pst = str[1];

		PreStatus = CurStatus;
		CurStatus = pst;
		EnterStatus (CurStatus);
	}

	private void EndMovie()
	{
		// OnEnd fires on every completion, including each pass of a loop.
		MediaState = MEDIAPLAYER_STATE.END;
		if (OnEnd != null)
			OnEnd();

		// Looping restarts from position 0 and sets the state back to PLAYING.
		if (m_bLoop)
		{
			mediaPlayer.Call_Play(0);
			MediaState = MEDIAPLAYER_STATE.PLAYING;
		}
	}

	void Start (){
		
		// Observers are keyed by the string hash; OnDestroy must remove them with the same keys.
		NotificationCenter.GetInstance().AddObsever("VRPlayerStatus".GetHashCode(), OnPlayerStatus);
		NotificationCenter.GetInstance().AddObsever("VIDEO_ROTATION".GetHashCode(), OnRotationChange);

		mediaPlayer.Init ();
		mediaPlayer.Call_SetUnityActivity ();
		// Links the wrapper back to this controller.
		mediaPlayer.playerCtrl = this;
        // Load does nothing until this is set.
        m_bInit = true; 
	}

	void Update(){
		// When paused or stopped, the texture and the cached position keep their last values.
		if (MediaState==MEDIAPLAYER_STATE.PLAYING) {
			mediaPlayer.Call_UpdateVideoTexture ();
			m_iCurrentSeekPosition = mediaPlayer.Call_GetSeekPosition ();
		}
	}

	void OnDestroy(){
		NotificationCenter.GetInstance().RemoveObsever ("VRPlayerStatus".GetHashCode(), OnPlayerStatus);
		NotificationCenter.GetInstance().RemoveObsever ("VIDEO_ROTATION".GetHashCode(), OnRotationChange);

		mediaPlayer.Call_UnLoad ();
		if (m_VideoTextureDummy != null)
		{
			Destroy(m_VideoTextureDummy);
			m_VideoTextureDummy = null;
		}
		if (m_VideoTexture != null)
			Destroy(m_VideoTexture);
		mediaPlayer.Call_Destroy ();
	}

	public MEDIAPLAYER_STATE GetCurrentState()
	{
		return MediaState;
	}

	public Texture2D GetVideoTexture()
	{
		return mediaPlayer.GetTexture ();
	}

	public void Play(){
		// After Stop, the position is first rewound with SeekTo(0), which also sets isSeeking.
		if (m_bStop)
		{
			SeekTo(0);
			mediaPlayer.Call_Play(0);
			m_bStop = false;
		}

		// From PAUSED, playback resumes with Call_RePlay and fires OnVideoResume. From READY,
		// STOPPED or END it starts with Call_Play(0). In any other state no native call is made,
		// yet the state still becomes PLAYING.
		if (MediaState == MEDIAPLAYER_STATE.PAUSED)
		{
			mediaPlayer.Call_RePlay();
			if (OnVideoResume != null)
				OnVideoResume();
		}
		else if (MediaState == MEDIAPLAYER_STATE.READY || MediaState == MEDIAPLAYER_STATE.STOPPED || MediaState == MEDIAPLAYER_STATE.END)
		{
			mediaPlayer.Call_Play(0);
		}

		MediaState = MEDIAPLAYER_STATE.PLAYING;
	}

	/// <summary>
	/// 停止播放
	/// </summary>
	public void Stop()
	{
		// No native stop exists here. Playback is only paused, and m_bStop makes the next Play
		// rewind to 0.
		if (MediaState == MEDIAPLAYER_STATE.PLAYING)
			mediaPlayer.Call_Pause();

		m_bStop = true;
		MediaState = MEDIAPLAYER_STATE.STOPPED;
		m_iCurrentSeekPosition = 0;
	}

	public void Pause()
	{
		Debug.Log ("Pause = > MediaState = " + MediaState);
		// OnVideoPause fires only when the player was actually playing, but the state becomes
		// PAUSED from any state.
		if (MediaState == MEDIAPLAYER_STATE.PLAYING)
		{
			mediaPlayer.Call_Pause();
			if (OnVideoPause != null)
				OnVideoPause();
		}

		MediaState = MEDIAPLAYER_STATE.PAUSED;
	}

	public void Load(string strFileName)
	{
		// Unloads any current media before the m_bInit check, so a call made before Start still
		// unloads.
		if (GetCurrentState () != MEDIAPLAYER_STATE.NOT_READY) {
			UnLoad ();
		}
		if (!m_bInit) {
			return;
		}
		
		m_strFileName = strFileName;
		string str = m_strFileName.Trim ();
		mediaPlayer.Call_Load (str, 0);
		mediaPlayer.Call_SetLooping (m_bLoop);

		// Stays NOT_READY until a "Ready" status arrives through OnPlayerStatus.
		MediaState = MEDIAPLAYER_STATE.NOT_READY;
	}

	public int GetSeekPosition()
	{
		// In READY or STOPPED this reports 0 even though the cached value may differ.
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END)
			return m_iCurrentSeekPosition;
		else
			return 0;
	}

	public void SeekTo(int iSeek)
	{
		Debug.Log("MediaState = " + MediaState);

		// Ignored in every other state, such as NOT_READY or ERROR.
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.READY || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END || MediaState == MEDIAPLAYER_STATE.STOPPED)
		{
            isSeeking = true;
			mediaPlayer.Call_SetSeekPosition (iSeek);
		}
	}

	public void SetSpeed(float fSpeed)
	{
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.READY || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END || MediaState == MEDIAPLAYER_STATE.STOPPED)
		{
			// The speed is remembered only when it is actually applied.
			m_fSpeed = fSpeed;
			mediaPlayer.Call_SetSpeed (fSpeed);
		}
	}

	public long GetDuration()
	{
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END || MediaState == MEDIAPLAYER_STATE.READY || MediaState == MEDIAPLAYER_STATE.STOPPED)
			return mediaPlayer.Call_GetDuration ();
		return 0;
	}

	public float GetSeekBarValue()
	{
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END || MediaState == MEDIAPLAYER_STATE.READY || MediaState == MEDIAPLAYER_STATE.STOPPED)
		{
			// Guards against dividing by zero. For example, a position of 30000 out of 120000
			// gives 0.25. GetSeekPosition returns 0 in READY and STOPPED, so the bar reads 0 in
			// those states.
			if (GetDuration() == 0)
			{
				return 0f;
			}
			return (float)GetSeekPosition() / (float)GetDuration();
		}

		return 0f;
	}

	public void SetSeekBarValue(float fValue)
	{
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END || MediaState == MEDIAPLAYER_STATE.READY || MediaState == MEDIAPLAYER_STATE.STOPPED)
		{
			if( GetDuration() == 0 ){
				return;
			}
			// The fraction is scaled by the duration and truncated to int. For example, 0.25 of
			// 120000 seeks to 30000.
			SeekTo((int)(GetDuration() * fValue));
		}
		else
		{

		}
	}

	public int GetCurrentSeekPercent()
	{
		// Unlike the other queries, STOPPED is excluded here and returns 0.
		if (MediaState == MEDIAPLAYER_STATE.PLAYING || MediaState == MEDIAPLAYER_STATE.PAUSED || MediaState == MEDIAPLAYER_STATE.END || MediaState == MEDIAPLAYER_STATE.READY)
			return mediaPlayer.Call_GetCurrentSeekPercent();
		return 0;
	}

	public int GetVideoWidth()
	{
		return mediaPlayer.Call_GetVideoWidth ();
	}

	public int GetVideoHeight()
	{
		return mediaPlayer.Call_GetVideoHeight ();
	}

	public void UnLoad(){
		// Unloads without checking the state.
		mediaPlayer.Call_UnLoad ();
		MediaState = MEDIAPLAYER_STATE.NOT_READY;
	}

	public float GetVideoOutputFramesPerSecond()
	{
		return mediaPlayer.GetVideoOutputFramesPerSecond ();
	}

    void OnError(MEDIAPLAYER_ERROR iCode, MEDIAPLAYER_ERROR iCodeExtra)
    {
        string strError = "";

        // Builds "<primary> <extra>" from the two error codes.
        switch (iCode)
		{
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK:
                strError = "MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_SERVER_DIED:
                strError = "MEDIA_ERROR_SERVER_DIED";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN:
                strError = "MEDIA_ERROR_UNKNOWN";
                break;
            default:
                strError = "Unknown error " + iCode;
                break;
        }

        strError += " ";

        switch (iCodeExtra)
		{
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_UNSUPPORTED:
                strError += "MEDIA_ERROR_UNSUPPORTED";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED:
                strError += "MEDIA_ERROR_MALFORMED";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_IO:
                strError += "MEDIA_ERROR_IO";
                break;
            case MEDIAPLAYER_ERROR.MEDIA_ERROR_TIMED_OUT:
                strError += "MEDIA_ERROR_TIMED_OUT";
                break;
            // When the extra code is not one of the four listed, the whole message is replaced by
            // "Unknown error " plus the primary code.
            default:
                strError = "Unknown error " + iCode;
                break;
        }

        Debug.LogError(strError);

        if (OnVideoError != null)
        {
            // Handlers receive the raw codes, not the logged text.
            OnVideoError(iCode, iCodeExtra);
        }
    }
}
