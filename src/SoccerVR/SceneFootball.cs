/*
 * Runs a football match scene in live or review mode. OnPreload takes status, default slot, match
 * ID and start progress from the MatchInfo bundle. Wait syncs data, pulls ReqUrls and review data,
 * and starts push updates only when live. OnLoaded validates the initial slot and stream data and
 * the start time, and shows an error dialog that leads to the welcome scene if either fails.
 * Otherwise it builds camera, player, transition and director widgets and the windows, then
 * switches to the default slot a frame later. OnUnload undoes the listener, URL parameter and
 * push.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SoccerVR.LitJson;
using System;
using VideoPlayer;

namespace SoccerVR
{
	public class SceneFootball : BaseScene<SceneFootball, MatchInfo>
	{
		/// <summary>
		/// These paths sit under the Initial node requested in ReqUrls and are read by
		/// CheckDataValid and IsMatchStarted.
		/// </summary>
		public static readonly string VideoStreamPath = "Data/GameInformation/Initial/VideoStream";

		public static readonly string CamraSlotPath = "Data/GameInformation/Initial/CameraSlot";

		public static readonly string LiveStartTimePath = "Data/GameInformation/Initial/LiveStartTime";

		public static readonly string LiveStatusPath = "Data/GameInformation/Initial/LiveStatus";

		public static readonly string Event_Push = "PushEvent";

		public static readonly string Event_Score = "SocreEvent";

		/// <summary>
		/// ViewPositionChoose also listens for this event on the current scene.
		/// </summary>
		public static readonly string Event_OnSlotSwitch = "SwitchSlot";

		/// <summary>
		/// Passed whole to WaitForPullData in Wait.
		/// </summary>
		protected static string[] ReqUrls = new string[]
		{
			//获取球队信息
			"Data/GameInformation/RealTime/Pull_Push/TeamInformation",
			//球队球员统计数据
			"Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
			//比赛统计数据
			"Data/GameInformation/RealTime/Pull/Statistic",
			//比赛初始信息
			"Data/GameInformation/Initial",
			// 比分板
			"Data/GameInformation/RealTime/Pull/Scoreboard",
		};

		//比赛开始时间
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private long _LiveStartTime;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private FootballCameraSlot _CameraSlot;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private FootballPlayer _Player;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private FootballDirector _Director;
		//转场
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private CameraSlotTransition _Transition;
		//是否直播
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] private LivingStatus _Status;

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ArchLineEventHandler _ArchSliderEvent;

		/// <summary>
		/// Set from the bundle in OnPreload; CheckDataValid replaces it with Public when no slot in
		/// the data has this type.
		/// </summary>
		private VisualBackgroundType defaultSlot;

		private ArchSliderController archSliderWindow;

		private NavigationWindow navigationWindow;

		private VideoProgressWindow progressWindow;

		private PlayerInfoWindow playerInfoWindow;

		private SettingWindow settingWindow;

		private StatisticWindow statisticWindow;

		public CameraSlotEnv CameraSlotEnv;

		public long LiveStartTime {
			get {
				return this._LiveStartTime;
			}
			protected set {
				this._LiveStartTime = value;
			}
		}

		public FootballCameraSlot CameraSlot {
			get {
				return this._CameraSlot;
			}
			protected set {
				this._CameraSlot = value;
			}
		}

		public FootballPlayer Player {
			get {
				return this._Player;
			}
			protected set {
				this._Player = value;
			}
		}

		public FootballDirector Director {
			get {
				return this._Director;
			}
			protected set {
				this._Director = value;
			}
		}

		public CameraSlotTransition Transition {
			get {
				return this._Transition;
			}
			protected set {
				this._Transition = value;
			}
		}

		public LivingStatus Status {
			get {
				return this._Status;
			}
			protected set {
				this._Status = value;
			}
		}

		public ArchLineEventHandler ArchSliderEvent {
			get {
				return this._ArchSliderEvent;
			}
			protected set {
				this._ArchSliderEvent = value;
			}
		}

		/// <summary>
		/// Start position from the bundle; any non-zero value makes the player seek there on its
		/// first frame.
		/// </summary>
		private int progress = 0;

		//加载比赛时需要的数据
		public override IEnumerator Wait()
		{
			//同步赛事数据到本地
			yield return SceneHelper.RequireNetwrokAndAskForCarrierData();

			//请求比赛所需远程数据
			yield return VRSingleton<VRData>.Instance.WaitForPullData(ReqUrls);

			//请求回放数据
			yield return VRSingleton<VRData>.Instance.WaitForReviewData();

			//如果是直播，则需要推送数据
			if (Status == LivingStatus.Living)
			{
				//开始推送比赛
				VRSingleton<VRData>.Instance.StartPush();
			}

			// Yielding a plain value makes the coroutine wait one more frame before finishing.
			yield return 1;
		} 

		//检查初始化数据是否配置正确
		private bool CheckDataValid(ref string errorDes)
		{
			// Each failed check throws an ArgumentException with a localized message, so result
			// stays false and errorDes carries that message; JSON mapping errors end up there the
			// same way.
			bool result = false;
			try
			{
				//检查比赛开始时间存在性
				if (!VRSingleton<VRData>.Instance.ExistWithPath(LiveStartTimePath))
				{
					throw new ArgumentException(Localization.Get(R.Lang.NoLiveStartTime));
				}

				//检查摄像机位存在性
				if (!VRSingleton<VRData>.Instance.ExistWithPath(CamraSlotPath))
				{
					throw new ArgumentException(Localization.Get(R.Lang.NoCameraSlot));
				}

				//检查视频流存在性
				if (!VRSingleton<VRData>.Instance.ExistWithPath(VideoStreamPath))
				{
					throw new ArgumentException(Localization.Get(R.Lang.NoVideoStream));
				}

				// Both entries are JSON arrays mapped with LitJson onto CameraSlot and VideoStream
				// lists.
				string slotData = VRSingleton<VRData>.Instance.GetResultWithPath(CamraSlotPath).ToString();

				string streamData = VRSingleton<VRData>.Instance.GetResultWithPath(VideoStreamPath).ToString();

				List<CameraSlot> slots = JsonMapper.ToObject<List<CameraSlot>>(slotData);

				List<VideoStream> streams = JsonMapper.ToObject<List<VideoStream>>(streamData);

				//不应该为空
				if (slots == null || slots.Count <= 0)
				{
					throw new ArgumentException(Localization.Get(R.Lang.NoCameraSlot));
				}

				if (streams == null || streams.Count <= 0)
				{
					throw new ArgumentException(Localization.Get(R.Lang.NoVideoStream));
				}

				//是否具有公有摄像机
				if (!slots.Exists(slot => slot.VisualBackgroundType == VisualBackgroundType.Public))
				{
					throw new ArgumentException(Localization.Get(R.Lang.NoPublicCameraSlot));
				}

				//首个摄像机是否合法
				if (!slots.Exists(slot => slot.VisualBackgroundType == defaultSlot))
				{
					// Safe to fall back here only because the Public check above has already
					// passed.
					defaultSlot = VisualBackgroundType.Public;
				}

				//每个摄像机都有推流
				for (int i = 0; i < slots.Count; i++)
				{
					// A slot with VideoStreamID 3 fails against streams with IDs 1 and 2, and the
					// error names that slot.
					if (!streams.Exists(stream => stream.ID == slots[i].VideoStreamID))
					{
						throw new ArgumentException(string.Format(Localization.Get(R.Lang.NoVideoStreamForCameraSlot), slots[i].Name));
					}
				}

				//检查推流
				for (int i = 0; i < streams.Count; i++)
				{
					//检查是否为空
					if (string.IsNullOrEmpty(streams[i].LiveURL) && Status == LivingStatus.Living)
					{
						throw new ArgumentException(Localization.Get(R.Lang.VideoStreamUrlError));
					}
					if (string.IsNullOrEmpty(streams[i].ReplayURL) && Status == LivingStatus.Review)
					{
						throw new ArgumentException(Localization.Get(R.Lang.VideoStreamUrlError));
					}

					// Resolution needs two entries, and TimeCode.Rect and every video's Rect need
					// four.
					if (streams[i].Resolution.Length != 2)
					{
						throw new ArgumentException(string.Format(Localization.Get(R.Lang.VideoStreamResError), streams[i].Name));
					}

					if (streams[i].Videos == null || streams[i].Videos.Length <= 0)
					{
						throw new ArgumentException(string.Format(Localization.Get(R.Lang.NoContentVideoStream), streams[i].Name));
					}

					if (streams[i].TimeCode.Rect.Length != 4)
					{
						throw new ArgumentException(string.Format(Localization.Get(R.Lang.VideoStreamCodeError), streams[i].Name));
					}

					for (int v = 0; v < streams[i].Videos.Length; v++)
					{
						if (streams[i].Videos[v].Rect.Length != 4)
						{
							throw new ArgumentException(string.Format(Localization.Get(R.Lang.VideoStreamContentError), streams[i].Name, v));
						}
					}
				}

				result = true;
			}
			catch (Exception e)
			{
				errorDes = e.Message;
				Debug.LogException(e);
			}

			return result;
		}

		//检查是否已经有比赛开始
		private bool IsMatchStarted()
		{
			// long.Parse throws on a non-numeric value; the stored time must use the same unit as
			// GetNowLocalUnixTime.
			LiveStartTime = long.Parse(VRSingleton<VRData>.Instance.GetResultWithPath(LiveStartTimePath).ToString());
			long now = TimerExecutor.GetNowLocalUnixTime();

			// A start time equal to now still counts as not started.
			return now > LiveStartTime;
		}

		protected override void OnLoaded()
		{
			string errorDes = string.Empty;
			VRManager.UserCtrl.SetResetActive(true);
			VRManager.UserCtrl.SetReturnActive(false);

			//检查数据是否配置正确
			if (!CheckDataValid(ref errorDes))
			{
				// The dialog's confirm callback leaves for the welcome scene.
				VRSingleton<GlobalUIManager>.Instance.Show(
					errorDes,
					() =>
					{
						// 回到首页
						BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
					},
					null,
					string.Empty,
					string.Empty,
					GlobalUIIcon.Error
				);
			}
			else if (!IsMatchStarted())
			{
				VRSingleton<GlobalUIManager>.Instance.Show(
					Localization.Get(R.Lang.GameNotStart),
					() =>
					{
						// 回到首页
						BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
					},
					null,
					string.Empty,
					string.Empty,
					GlobalUIIcon.Error
				);
			}
			else
			{
				//监听切换视角事件
				Events.AddListener(Event_OnSlotSwitch, OnSwitchSlot);

				//初始化摄像机
				this.CameraSlot = CreateSceneWidget<FootballCameraSlot>();
				// Widgets are created in this order, and the windows after them.
				this.Player = CreateSceneWidget<FootballPlayer>();
				this.Transition = CreateSceneWidget<CameraSlotTransition>();
				this.Director = CreateSceneWidget<FootballDirector>();
				archSliderWindow = UIRoot.CreateWindow<ArchSliderController>();
				// ArchSliderEvent was created and PreInit-ed in OnPreload, so this needs OnPreload
				// to have run first.
				ArchSliderEvent.Init();
				archSliderWindow.Init(ArchSliderEvent);
				navigationWindow = UIRoot.CreateWindow<NavigationWindow>();
				settingWindow = UIRoot.CreateWindow<SettingWindow>();

				playerInfoWindow = UIRoot.CreateWindow<PlayerInfoWindow>();
				statisticWindow = UIRoot.CreateWindow<StatisticWindow>();
				// Deferred one frame; review mode also gets a progress window and video controls
				// bound to the player's video interface.
				this.InvokeNextFrame(() => {
					if (Status == LivingStatus.Review)
					{
						progressWindow = UIRoot.CreateWindow<VideoProgressWindow>(this.Player.VideoInterface);
						progressWindow.Show();
						archSliderWindow.DoLoadVideoControl(this.Player.VideoInterface);
					}
					// defaultSlot is known to exist among the slots after CheckDataValid.
					this.CameraSlot.SwithSlot(this.defaultSlot);
					if (progress != 0)
					{
						// Seeking waits for the first-frame event instead of happening right away.
						Player.VideoInterface.VideopPlayer.Events.AddListener("EVENT_FIRSTFRAME", FirstFrameReady);
					}
				});
			}
		}

		void FirstFrameReady(IVideoPlayer obj)
		{
			// In live mode the handler does nothing; in review it seeks once and then removes
			// itself.
			if (this.Status != LivingStatus.Living)
			{
				if (this.Player.VideoInterface.VideopPlayer != null)
				{
					Debug.LogError("progress = " + progress);
					Player.VideoInterface.VideopPlayer.SeekPos(progress);
					Player.VideoInterface.VideopPlayer.Events.RemoveListner("EVENT_FIRSTFRAME", FirstFrameReady);
				}
			}
		}

		protected void OnSwitchSlot(object obj)
		{

		}

		protected override void OnPreload(MatchInfo bundle)
		{
			// Any bundle that is not a review is treated as live.
			this.Status = bundle.IsReview ? LivingStatus.Review : LivingStatus.Living;
			this.defaultSlot = bundle.DefaultSlot;
			// For example, MatchID 42 gives "?MatchID=42"; OnUnload clears it.
			VRSingleton<VRData>.Instance.SetURLParameter(string.Format("?MatchID={0}", bundle.MatchID));
			ArchSliderEvent = CreateSceneWidget<ArchLineEventHandler>();
			ArchSliderEvent.PreInit();
			progress = bundle.progress;
		}

		protected override void OnUnload()
		{
			VRManager.UserCtrl.SetResetActive(false);
			VRManager.UserCtrl.SetReturnActive(false);
			// Push is stopped only when live, the same condition under which Wait started it.
			VRSingleton<VRData>.Instance.SetURLParameter(string.Empty);
			Events.RemoveListner(Event_OnSlotSwitch, OnSwitchSlot);
			if (Status == LivingStatus.Living)
				VRSingleton<VRData>.Instance.StopPush();
		}

		protected override void OnSceneReturn()
		{
			// Back first returns a non-Public view to the Public slot, and only a second back
			// leaves for the welcome scene.
			if (this.CameraSlot != null && this.CameraSlot.GetCurCameraSlot() != null && this.CameraSlot.CurVisualBackground != VisualBackgroundType.Public)
			{
				this.CameraSlot.SwithSlot(VisualBackgroundType.Public);
			}
			else
			{
				BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
			}
		}
	}
}
