/*
 * Wraps AndroidMediaPlayer behind IVideoPlayer and keeps its own PlayState in step with the
 * decoder. Each command (Play, Pause, Resume, Stop, SeekPos) first checks that state, then calls
 * the decoder and sets the state itself. The decoder's status notifications arrive through
 * NotificationCenter as string arrays and move the state to READY, END or ERROR. Loads made before
 * Start are held until the decoder has its Unity activity. Update pulls each new frame into the
 * texture and refreshes the cached position, but only while playing.
 */
using System;
using UnityEngine;
using SoccerVR;
using RallaLia.Media;

namespace VideoPlayer {

	/// <summary>
	/// Plays through the headset's decoder (AndroidMediaPlayer); the decoder's "VRPlayerStatus"
	/// messages become EVENT_* strings on Events.
	/// </summary>
	public class VideoPlayerLauncherPlayer : MonoBehaviour, IVideoPlayer
	{
		private const string StreamAssetScheme = "streamasset://";

		private readonly MsgDispather<IVideoPlayer> events = new MsgDispather<IVideoPlayer>("VideoPlayerLauncherPlayer");
		private AndroidMediaPlayer mediaPlayer;
		/// <summary>
		/// Play refuses to start until the decoder has reported Ready.
		/// </summary>
		private PlayState state = PlayState.NOT_READY;
		private string url;
		private string pendingUrl;
		private bool started;
		/// <summary>
		/// Cached position that CurPos returns: Update refreshes it while playing, Pause and
		/// Completion read it from the decoder, SeekPos sets it, and Load, Play and Stop reset it
		/// to 0.
		/// </summary>
		private long position;
		private float volume = 1f;
		private string error = "";

		public MsgDispather<IVideoPlayer> Events { get { return events; } }

		public bool Loop { get; set; }

		public bool AutoPlay { get; set; }

		public bool IsLocalUrl { get; private set; }

		public long TotalDuration
		{
			// Asks the decoder only once it has loaded without error; before that, or after an
			// error, the duration is 0.
			get { return mediaPlayer != null && state != PlayState.NOT_READY && state != PlayState.ERROR ? mediaPlayer.Call_GetDuration() : 0; }
		}

		public void Init(params string[] config)
		{
			// Start and every Load call Init, so this guard makes sure the decoder is created and
			// the observer is added only once.
			if (mediaPlayer != null)
				return;
			mediaPlayer = new AndroidMediaPlayer();
			mediaPlayer.Init();
			NotificationCenter.GetInstance().AddObsever(NotificationDefine.VIDEOPLAYER_STATUS, OnPlayerStatus);
		}

		void Start()
		{
			Init();
			// This runs before any load reaches the decoder, which is why Load holds its address
			// until started is set.
			mediaPlayer.Call_SetUnityActivity();
			started = true;
			if (pendingUrl != null)
			{
				// Only the last address given before Start is loaded; earlier ones are overwritten
				// in pendingUrl.
				Load(pendingUrl);
				pendingUrl = null;
			}
		}

		/// <summary>
		/// "streamasset://name" is a file of the StreamingAssets, which the decoder opens by its bare
		/// name. Before Start the address is kept and loaded then.
		/// </summary>
		public void Load(string url)
		{
			Init();
			if (!started)
			{
				pendingUrl = url;
				state = PlayState.NOT_READY;
				return;
			}
			// The previous media is unloaded only if its load got past NOT_READY, that is, once
			// the decoder has reported on it.
			if (state != PlayState.NOT_READY)
				mediaPlayer.Call_UnLoad();
			this.url = url;
			// Any address not starting with http or rtmp, ignoring case, counts as local, so https
			// and rtmps addresses are remote, while file paths and streamasset addresses are
			// local; ErrorName relies on this.
			IsLocalUrl = !url.StartsWith("http", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("rtmp", StringComparison.OrdinalIgnoreCase);
			string source = url.StartsWith(StreamAssetScheme) ? url.Substring(StreamAssetScheme.Length) : url;
			state = PlayState.NOT_READY;
			position = 0;
			error = "";
			mediaPlayer.Call_Load(source.Trim(), 0);
			// Loop is sent to the decoder only here, so a change to Loop takes effect at the next
			// Load.
			mediaPlayer.Call_SetLooping(Loop);
		}

		public void Play()
		{
			if (mediaPlayer == null)
				return;
			// From PAUSED, Play continues from the current point instead of starting over.
			if (state == PlayState.PAUSED)
			{
				Resume();
				return;
			}
			// READY, STOPPED and END start from 0; NOT_READY, ERROR and PLAYING leave everything
			// as it is.
			if (state != PlayState.READY && state != PlayState.STOPPED && state != PlayState.END)
				return;
			position = 0;
			mediaPlayer.Call_Play(0);
			state = PlayState.PLAYING;
		}

		public void Pause()
		{
			if (state != PlayState.PLAYING)
				return;
			mediaPlayer.Call_Pause();
			// The position is read once here; Update stops refreshing it, so CurPos stays put
			// while paused.
			position = mediaPlayer.Call_GetSeekPosition();
			state = PlayState.PAUSED;
			events.DispathMsg("EVENT_PAUSE", this);
		}

		public void Resume()
		{
			if (state != PlayState.PAUSED)
				return;
			mediaPlayer.Call_RePlay();
			state = PlayState.PLAYING;
			events.DispathMsg("EVENT_RESUME", this);
		}

		/// <summary>
		/// The decoder is paused and the position goes back to 0; the next Play starts over.
		/// </summary>
		public void Stop()
		{
			if (mediaPlayer == null)
				return;
			if (state == PlayState.PLAYING)
				mediaPlayer.Call_Pause();
			// NOT_READY and ERROR are kept, so a Stop can't open the way for Play before the
			// decoder reports Ready.
			if (state != PlayState.NOT_READY && state != PlayState.ERROR)
				state = PlayState.STOPPED;
			position = 0;
		}

		public PlayState CurState()
		{
			return state;
		}

		public void SeekPos(long time)
		{
			if (state == PlayState.NOT_READY || state == PlayState.ERROR)
				return;
			// After the end, a seek turns the state to PAUSED, so the next Play resumes from the
			// sought point through Resume instead of restarting at 0.
			if (state == PlayState.END)
				state = PlayState.PAUSED;
			position = time;
			// The cast keeps only 32 bits, so a time above int.MaxValue wraps around.
			mediaPlayer.Call_SetSeekPosition((int)time);
		}

		public void SetVolume(float volume)
		{
			// For example 1.5 is stored as 1 and -0.2 as 0; GetVolume returns the stored value
			// even when no decoder exists.
			this.volume = Mathf.Clamp01(volume);
			if (mediaPlayer != null)
				mediaPlayer.Call_SetVolume(this.volume);
		}

		public float GetVolume()
		{
			return volume;
		}

		public long CurPos()
		{
			return position;
		}

		public string GetError()
		{
			return error;
		}

		public Texture GetTexture()
		{
			return mediaPlayer != null ? mediaPlayer.GetTexture() : null;
		}

		void Update()
		{
			if (state == PlayState.PLAYING)
			{
				mediaPlayer.Call_UpdateVideoTexture();
				if (state == PlayState.PLAYING)
					position = mediaPlayer.Call_GetSeekPosition();
			}
		}

		void OnApplicationPause(bool pause)
		{
			// Only reports the loss or return of focus; playback itself is not paused or resumed
			// here.
			events.DispathMsg(pause ? "EVENT_UNDERFOCUS" : "EVENT_FOCUS", this);
		}

		void OnDestroy()
		{
			NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.VIDEOPLAYER_STATUS, OnPlayerStatus);
			if (mediaPlayer != null)
			{
				mediaPlayer.Call_UnLoad();
				mediaPlayer.Call_Destroy();
			}
		}

		private void OnPlayerStatus(object x)
		{
			string[] str = (string[])x;
			// Reports that come before any Load has reached the decoder, or that have fewer than
			// two fields, are dropped; str[1] holds the status word.
			if (mediaPlayer == null || url == null || str.Length < 2)
				return;
			switch (str[1])
			{
				case "Ready":
					state = PlayState.READY;
					events.DispathMsg(IVideoPlayer.Event.EVENT_READY, this);
					// A handler of EVENT_READY may change the state, for example with a new Load,
					// so the state is checked again before auto-play.
					if (AutoPlay && state == PlayState.READY)
						Play();
					break;
				case "FirstFrameReady":
					events.DispathMsg(IVideoPlayer.Event.EVENT_FIRSTFRAME, this);
					break;
				case "Completion":
					// END makes the next Play start from 0, and a SeekPos turns it into PAUSED.
					position = mediaPlayer.Call_GetSeekPosition();
					state = PlayState.END;
					events.DispathMsg("EVENT_END", this);
					break;
				case "Error":
					state = PlayState.ERROR;
					// The error text is set before the event, so handlers can read it through
					// GetError.
					error = ErrorName((MEDIAPLAYER_ERROR)mediaPlayer.Call_GetError(), (MEDIAPLAYER_ERROR)mediaPlayer.Call_GetErrorExtra());
					Debug.LogErrorFormat("[VideoPlayerLauncherPlayer] {0}: {1}", url, error);
					events.DispathMsg(IVideoPlayer.Event.EVENT_ERROR, this);
					break;
				case "SeekComplete":
					events.DispathMsg("EVENT_SEEKCOMPLETE", this);
					break;
				case "Buffering":
					events.DispathMsg("EVENT_BLOCK", this);
					break;
				case "BufferingOff":
					events.DispathMsg("EVENT_UNBLOCK", this);
					break;
			}
		}

		/// <summary>
		/// The names FootballPlayer tells apart; any other failure is "Error_" and the decoder's code.
		/// </summary>
		private string ErrorName(MEDIAPLAYER_ERROR code, MEDIAPLAYER_ERROR extra)
		{
			// The checks go in order: a remote address with no network wins over the decoder's
			// codes, so a timeout on an http address while offline gives
			// Error_NetwrokNotReachable. A code that has no name in the enum ends up as its number
			// after "Error_".
			if (!IsLocalUrl && Application.internetReachability == NetworkReachability.NotReachable)
				return "Error_NetwrokNotReachable";
			if (extra == MEDIAPLAYER_ERROR.MEDIA_ERROR_UNSUPPORTED || extra == MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED)
				return "Error_UnsupportedFormat";
			if (extra == MEDIAPLAYER_ERROR.MEDIA_ERROR_TIMED_OUT)
				return "Error_TimeOut";
			return "Error_" + code;
		}
	}
}
