/*
 * Drives the scene's stereo video: OnAttach loads the stream list from VRData, creates the loading
 * window, subscribes to network and game-state changes and builds one player with its event
 * handlers. On each camera-slot switch, HandleCameraSlot finds the slot's stream, loads its VR
 * item into the player, mounts a virtual screen for its plane item, and sets up time-code
 * decoding, which takes over TimerExecutor.TimeProducer. currentVideoAddress and lastplayerpos are
 * shared by every reload path (network, error retry, focus) so playback can resume at the same
 * address and, outside live mode, the same position. OnDetach undoes all subscriptions and
 * destroys the player.
 */
using UnityEngine;
using System.Collections.Generic;
using VideoPlayer;
using SoccerVR.LitJson;

namespace SoccerVR
{
	public class FootballPlayer : CameraSlotSwitchHandler
	{
		#region properties
        /// <summary>
        /// Set when focus is lost to whether the player was PLAYING; only read on regaining focus
        /// in Review status, so a paused replay stays paused.
        /// </summary>
        bool isPlayingOnPause = false;
        /// <summary>
        /// Position captured just before a reload; SeekLastPosition seeks back to it on the next
        /// first frame when the scene is not live.
        /// </summary>
        long lastplayerpos;

		/// <summary>
		/// Created once in OnAttach and destroyed in OnDetach; Update, OnPause and the slot
		/// handlers dereference it directly, so they rely on OnAttach having run.
		/// </summary>
		protected VideoPlayer.VideoInterface videoInterface;
		public VideoPlayer.VideoInterface VideoInterface {
			get {
				return videoInterface;
			}
		}
        /// <summary>
        /// URL last passed to Load by HandleVRVideo; network, error-retry and focus handlers all
        /// reload this value, so it stays empty until a slot has been handled.
        /// </summary>
        protected string currentVideoAddress = "";

        protected System.Action<IVideoPlayer> SeekCurrentPos = null;
		#endregion

		#region Life Cycle
		/// <summary>
		/// Filled once from VRData JSON; the Count check in OnAttach keeps the parsed list across
		/// detach and reattach.
		/// </summary>
		protected List<VideoStream> streams = new List<VideoStream>();

        protected VideoLoadingWindow loadingWindow;

		public override void OnAttach ()
		{
			base.OnAttach ();

			// Only parses when the list is empty, so a second attach does not reread the data.
			if (streams.Count == 0)
            {
                string s = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/Initial/VideoStream").ToString();
                streams = JsonMapper.ToObject<List<VideoStream>>(s);
			}

            // Created only when absent, so reattaching keeps one window; placed 30 units ahead and
            // 10 up at 1/20 scale.
            if (!loadingWindow) {
				loadingWindow = CurScene.UIRoot.CreateWindow<VideoLoadingWindow> ();
				loadingWindow.SetLocalPosition (new Vector3(0, 10, 30));
				loadingWindow.SetLocalScale (Vector3.one * 0.05f);
			}

			// Both subscriptions are removed in OnDetach with the same keys and handlers; they are
			// added on every attach, so attach and detach must stay paired.
			VRSingleton<NetworkManager>.Instance.Events.AddListener("on_status_changed", OnNetwrokChange);

			VRSingleton<VRData>.Instance.RegisterListener ("Data/GameInformation/RealTime/Push/CurrentTime/GameState", OnDisplayGameState);

            // Built once with a 180-degree sphere renderer; first frame, unblock and seek complete
            // hide the loading window, block shows it, and focus events pause or restart playback.
            if (videoInterface == null) {
				videoInterface = Builder.BuildInstance (PlayerType.IjkPlayer, RendererType.Sphere180, ColorFetcherType.Liner);

				videoInterface.gameObject.transform.localScale = Vector3.one*200;

				videoInterface.VideopPlayer.AutoPlay = true;

				videoInterface.VideopPlayer.Events.AddListener ("EVENT_FIRSTFRAME", HideLoadingUI);
				videoInterface.VideopPlayer.Events.AddListener ("EVENT_ERROR", OnVideoError);

				videoInterface.VideopPlayer.Events.AddListener ("EVENT_UNBLOCK", HideLoadingUI);
				videoInterface.VideopPlayer.Events.AddListener ("EVENT_BLOCK", ShowLoadingUI);

				videoInterface.VideopPlayer.Events.AddListener ("EVENT_SEEKCOMPLETE", HideLoadingUI);

				videoInterface.VideopPlayer.Events.AddListener ("EVENT_UNDERFOCUS", UnderFoucs);
				videoInterface.VideopPlayer.Events.AddListener ("EVENT_FOCUS", OnFoucs);
			}
		}

        /// <summary>
        /// Polls each frame for the player's texture and binds it to the renderer only while the
        /// material has no main texture, so a new texture is attached on the first frame it exists
        /// and not reassigned every frame.
        /// </summary>
        private void Update()
        {
            if (videoInterface.VideopPlayer != null && videoInterface.VideoRenderer != null)
            {
                VideoTextureReady = videoInterface.VideopPlayer.GetTexture() != null;
                if (VideoTextureReady)
                {
                    if (videoInterface.VideoRenderer.GetMaterial().mainTexture == null)
                    {
                        videoInterface.VideoRenderer.SetSource(videoInterface.VideopPlayer.GetTexture());
                    }
                }
            }
        }
        
		public override void OnDetach ()
		{
			base.OnDetach ();

			// Gives the clock back to the local time so nothing keeps reading time from a player that
			// is about to be destroyed.
			TimerExecutor.TimeProducer = TimerExecutor.GetNowLocalUnixTime;

			VRSingleton<VRData>.Instance.UnregisterListener ("Data/GameInformation/RealTime/Push/CurrentTime/GameState", OnDisplayGameState);

			VRSingleton<NetworkManager>.Instance.Events.RemoveListner("on_status_changed", OnNetwrokChange);

            // Clears every player listener, including a pending SeekLastPosition, before the
            // instance is destroyed.
            if (videoInterface != null)
            {
				videoInterface.VideopPlayer.Events.ClearAll();
				Builder.DestroyInstance (videoInterface);
			}
		}
		#endregion

		#region Event Handler
		/// <summary>
		/// Local files ignore network changes. Losing the network stops playback; regaining LAN
		/// reloads the stream, and outside live mode first records the position so SeekLastPosition
		/// can restore it; moving to mobile data pauses and asks the user, where Ignore reloads
		/// (live) or resumes (otherwise) and Cancel returns to the welcome scene.
		/// </summary>
		void OnNetwrokChange(NetworkReachability reachabilty)
		{
			if (videoInterface.VideopPlayer.IsLocalUrl)
				return;
            if (reachabilty == NetworkReachability.NotReachable)
            {
				if (videoInterface != null) {
					videoInterface.VideopPlayer.Stop ();
				}
			}
            if (reachabilty == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
				if (videoInterface != null) {
                    if (CurScene.Status == LivingStatus.Living)
					    videoInterface.VideopPlayer.Load (currentVideoAddress);
                    else
                    {
                        // Must be read before Load, since loading the address restarts the
                        // player's position.
                        lastplayerpos = videoInterface.VideopPlayer.CurPos();
                        videoInterface.VideopPlayer.Events.AddListener("EVENT_FIRSTFRAME", SeekLastPosition);
                        videoInterface.VideopPlayer.Load(currentVideoAddress);
                    }
				}
			}
			
            if (reachabilty == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
				if (videoInterface != null)
                {
					videoInterface.VideopPlayer.Pause ();
                    VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.NoWifiWarning),
                        () => {
                            if(CurScene.Status==LivingStatus.Living)
                                videoInterface.VideopPlayer.Load (currentVideoAddress);
                            else
                            {
                                videoInterface.VideopPlayer.Resume();
                            }
						},
						()=>{
							BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
                        }, Localization.Get(R.Lang.Ignore), Localization.Get(R.Lang.Cancel), GlobalUIIcon.NoNetwrok);
				}
			}
		}

		/// <summary>
		/// Stops the player, maps the error string to a localized message (any unknown code gives
		/// the stream-load message) and offers a retry that reloads currentVideoAddress; the dialog
		/// has no cancel action.
		/// </summary>
		void OnVideoError(IVideoPlayer player)
		{
			player.Stop ();
            string s = Localization.Get(R.Lang.PlayerErrorTryAgain);
			if (player.GetError() == "Error_UnsupportedFormat")
				s = Localization.Get (R.Lang.FormatError);
			else if (player.GetError() == "Error_TimeOut")
				s = Localization.Get (R.Lang.TimeOutError);
			else if (player.GetError() == "Error_NetwrokNotReachable")
				s = Localization.Get (R.Lang.NoNetWorkError);
			else
				s = Localization.Get (R.Lang.StreamLoadError);

			VRSingleton<GlobalUIManager>.Instance.Show(s,
                () => { player.Load(currentVideoAddress); }
			,null);
		}

		/// <summary>
		/// Receives the data path, not the value, and reads the state from VRData; only
		/// AfterTheGame acts, showing the end-of-match dialog whose confirm returns to the welcome
		/// scene.
		/// </summary>
		void OnDisplayGameState(string o)
		{
			switch (VRSingleton<VRData>.Instance.GetResultWithPath(o).ToString()) {
			case "BeforeTheGame":
			case "FirstHalf":
			case "MiddlePause":
			case "SecondHalf":

				break;
			case "AfterTheGame":
				VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.EndMatch),
					()=>{
						BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome"); 
					});
				break;
			default:
				break;
			}
			
		}

        void ShowLoadingUI(IVideoPlayer player)
        {
            if (null != loadingWindow)
                loadingWindow.Show();
        }

        void HideLoadingUI(IVideoPlayer player)
        {
            if (null != loadingWindow)
                loadingWindow.Hide();
        }
		#endregion

		#region Block Response Callback
		/// <summary>
		/// Chooses the colour fetcher for time-code decoding: OneRow gives Liner, Grid gives Grid,
		/// and unlisted types fall back to Liner.
		/// </summary>
		protected VideoPlayer.ColorFetcherType GetTimeCodecTypeBySlot(VideoTimeCode TimeCode)
		{
			VideoTimeCode.TimeCodeType codeType = VideoTimeCode.TimeCodeType.MetaTag;

            codeType = TimeCode.Type;

            switch (codeType)
            {
                case VideoTimeCode.TimeCodeType.OneRow:
                    return VideoPlayer.ColorFetcherType.Liner;
                case VideoTimeCode.TimeCodeType.Grid:
                    return VideoPlayer.ColorFetcherType.Grid;

                case VideoTimeCode.TimeCodeType.MetaTag:
                    throw new System.NotImplementedException();
                default:
                    return VideoPlayer.ColorFetcherType.Liner;
            }
        }

		/// <summary>
		/// One-shot handler: when not live it seeks to lastplayerpos and removes itself, so later
		/// first frames do not seek again.
		/// </summary>
		private void SeekLastPosition(IVideoPlayer e)
		{
            if (CurScene.Status != LivingStatus.Living && videoInterface.VideopPlayer != null)
            {
                videoInterface.VideopPlayer.SeekPos(lastplayerpos);
                videoInterface.VideopPlayer.Events.RemoveListner("EVENT_FIRSTFRAME", SeekLastPosition);
            }
        }
		#endregion

		#region CameraSlotSwitchHandler Override
        /// <summary>
        /// Linear scan by VideoStreamID; if several streams share an ID the last one wins, and no
        /// match gives null.
        /// </summary>
        public VideoStream GetStreamByCameraSlot(CameraSlot slot)
        {
            VideoStream result = null;
            for (int i = 0; i < streams.Count; i++)
            {
                if (slot.VideoStreamID == streams[i].ID)
                {
                    result = streams[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Reads x, y, width, height from the first four entries, e.g. [10, 20, 300, 40] gives
        /// Rect(10, 20, 300, 40); fewer than four entries give Rect.zero.
        /// </summary>
        public UnityEngine.Rect GetTimecodeRectByCameraSlot(VideoTimeCode TimeCode)
		{
            int[] s = TimeCode.Rect;

            if(s.Length > 3)
            {
                UnityEngine.Rect r = new UnityEngine.Rect(s[0],s[1],s[2],s[3]);
                return r;
            }
			return Rect.zero;
		}

        /// <summary>
        /// Returns the first item whose Type is Sphere360, Sphere180, Octahedron360 or
        /// Octahedron180, skipping Plane and unknown types; e.g. types ["Plane", "Sphere180"]
        /// return the second item. Null input or no match logs an error and returns null.
        /// </summary>
        public VideoListItem GetVRVideoItem(VideoStream videoSteam)
        {
            string streamMode = System.Enum.GetName(typeof(RendererType), RendererType.Sphere180);
            if (videoSteam == null || videoSteam.Videos == null || videoSteam.Videos.Length < 0)
            {
                Debug.LogErrorFormat("[FootballPlayer]NO Video info of Stream {0},{1}", videoSteam != null ? (object)videoSteam.ID : null, videoSteam != null ? (object)videoSteam.Name : null);
                return null;
            }
            else
            {
                for (int i = 0; i < videoSteam.Videos.Length; i++)
                {
                    streamMode = videoSteam.Videos[i].Type;
                    switch (streamMode)
                    {
                        case "Sphere360":
                            return videoSteam.Videos[i];
                        case "Sphere180":
                            return videoSteam.Videos[i];
                        case "Octahedron360":
                            return videoSteam.Videos[i];
                        case "Octahedron180":
                            return videoSteam.Videos[i];
                        case "Plane":
                        default:
                            break;
                    }
                }

                Debug.LogErrorFormat("[FootballPlayer]NO Vaild VR Video of Stream {0},{1}", videoSteam.ID, videoSteam.Name);
                return null;
            }
        }

        /// <summary>
        /// Returns the first item whose Type equals the enum name "Plane", or null with no log when
        /// none matches.
        /// </summary>
        public VideoListItem GetNonVRVideoItem(VideoStream videoSteam)
        {
            string streamMode = System.Enum.GetName(typeof(RendererType), RendererType.Plane);
            if (videoSteam == null || videoSteam.Videos == null || videoSteam.Videos.Length < 0)
            {
                Debug.LogErrorFormat("[FootballPlayer]NO Video info of Stream {0},{1}", videoSteam != null ? (object)videoSteam.ID : null, videoSteam != null ? (object)videoSteam.Name : null);
                return null;
            }
            else
            {
                for (int i = 0; i < videoSteam.Videos.Length; i++)
                {
                    if (streamMode == videoSteam.Videos[i].Type)
                    {
                        return videoSteam.Videos[i];
                    }
                }
                return null;
            }
        }

		/// <summary>
		/// A slot with no stream leaves player, screen and time code unchanged. The VR video is
		/// loaded first, then the virtual screen and time code are set from the same stream.
		/// </summary>
		protected override void HandleCameraSlot (CameraSlot lst, CameraSlot cur)
		{
            VideoStream stream = GetStreamByCameraSlot (cur);
            if (stream == null) return;

            //Handle VR Video
            HandleVRVideo (stream);

            //Handle Virtual Screen
            HandleVirtualScreen (stream, cur);

            //Handle TimeCode
            HandleTimeCodec (stream, cur);
        }

        /// <summary>
        /// Written each frame by Update; true while the player has a texture.
        /// </summary>
        bool VideoTextureReady = false;

        /// <summary>
        /// The previous screen is released before the plane item is checked, so a stream without
        /// one ends with no virtual screen. Arm, slide and spider slots mount a screen prefab on
        /// their scene anchor; Public and Alternative slots get none. The slice uses the plane
        /// item's Rect within the stream Resolution.
        /// </summary>
        private void HandleVirtualScreen(VideoStream stream,CameraSlot cur)
        {
            VideoListItem noneVRItem = GetNonVRVideoItem (stream);

            //release current vitural screen.
            if (videoInterface.VitrualScreen) {
				videoInterface.VitrualScreen.ReleaseSource ();
				videoInterface.VitrualScreen = null;
			}
            if (noneVRItem == null)
                return;

            switch (cur.VisualBackgroundType)
            {
                case VisualBackgroundType.Public:
                case VisualBackgroundType.AlternativeLeft:
                case VisualBackgroundType.AlternativeRight:
                    break;
                case VisualBackgroundType.ArmLeft:
				case VisualBackgroundType.ArmRight:
					videoInterface.VitrualScreen = CurScene.CameraSlotEnv.VIP_YaoBi.AddChild<VideoPlayer.VideoRendererVirtualScreen> (AssetManager.Load<GameObject> ("Prefabs\\SceneFootball\\VirtualScreen\\MovingCamera_Screen"), Vector3.zero, Vector3.zero);
					break;
				case VisualBackgroundType.SlideCamera:
					videoInterface.VitrualScreen = CurScene.CameraSlotEnv.VIP_DianTu.AddChild<VideoPlayer.VideoRendererVirtualScreen> (AssetManager.Load<GameObject> ("Prefabs\\SceneFootball\\VirtualScreen\\RabbitCamera_Screen"), Vector3.zero, Vector3.zero);
					break;
				case VisualBackgroundType.Spidercam:
					videoInterface.VitrualScreen = CurScene.CameraSlotEnv.VIP_FeiMao.AddChild<VideoPlayer.VideoRendererVirtualScreen> (AssetManager.Load<GameObject> ("Prefabs\\SceneFootball\\VirtualScreen\\SpiderCamera_Screen"), Vector3.zero, Vector3.zero);
					break;
				default:
					break;
			}
			if (videoInterface.VitrualScreen) {
				videoInterface.VitrualScreen.SetSlice (new Vector2 (noneVRItem.Rect [0], noneVRItem.Rect [1]), new Vector2 (noneVRItem.Rect [2], noneVRItem.Rect [3]), new Vector2 (stream.Resolution [0], stream.Resolution [1]));
			}
        }

        /// <summary>
        /// The renderer type is parsed from the item's Type name. Position is captured and the
        /// loading window shown before Load; outside live mode a nonzero position is restored on
        /// first frame. The slice x is |ResolutionX - (RectX - 4 + RectW)|, e.g. width 3840, RectX
        /// 0, RectW 1920 gives |3840 - 1916| = 1924; width, height and resolution pass through.
        /// </summary>
        private void HandleVRVideo(VideoStream stream)
        {
            if (videoInterface == null || videoInterface.VideopPlayer == null)
                return;

            if (stream == null) return;

            VideoListItem vrItem = GetVRVideoItem(stream);

            if (vrItem == null) return;

            //Handle the video renderer type
            VideoPlayer.RendererType type = (VideoPlayer.RendererType)System.Enum.Parse(typeof(VideoPlayer.RendererType), vrItem.Type);
            Builder.ChangeRendererType(videoInterface, type);

            //Handle VR Video Source
            currentVideoAddress = CurScene.Status!= LivingStatus.Review ? stream.LiveURL : stream.ReplayURL;
            lastplayerpos =  videoInterface.VideopPlayer.CurPos();
            ShowLoadingUI(videoInterface.VideopPlayer);
            if (CurScene.Status != LivingStatus.Living && Mathf.Abs(lastplayerpos) > Mathf.Epsilon)
               videoInterface.VideopPlayer.Events.AddListener("EVENT_FIRSTFRAME", SeekLastPosition);
            videoInterface.VideopPlayer.Load(currentVideoAddress);

            //Handle VR Video Rect
            videoInterface.VideoRenderer.SetSlice(new Vector2(Mathf.Abs(stream.Resolution[0] - (vrItem.Rect[0] - 4 + vrItem.Rect[2])), vrItem.Rect[1]),
                new Vector2(vrItem.Rect[2], vrItem.Rect[3]),
                new Vector2(stream.Resolution[0], stream.Resolution[1]));
        }

		/// <summary>
		/// Sets the decoder type and rect from the stream's time code, offsets decoded times by the
		/// scene's live start, and binds TimerExecutor.TimeProducer to the codec; OnDetach later
		/// hands the clock back to local time.
		/// </summary>
		private void HandleTimeCodec(VideoStream stream,CameraSlot cur)
		{
            //Handle Time Codec Recognition Type
            Builder.ChangeTimecodeType (videoInterface, GetTimeCodecTypeBySlot (stream.TimeCode));

            //Handle Decode Rect
            Rect codeRect = GetTimecodeRectByCameraSlot (stream.TimeCode);
            videoInterface.VideoTimeCodec.SetCodecRect(new Vector2(codeRect.x, codeRect.y), new Vector2(codeRect.width, codeRect.height), new Vector2(stream.Resolution[0], stream.Resolution[1]));

            //Handle Update per frame
            VideoInterface.VideoTimeCodec.SetTimeOffset(CurScene.LiveStartTime);
            videoInterface.VideoTimeCodec.GetTime(ref TimerExecutor.TimeProducer);

            // The cast throws InvalidCastException unless the codec is a FootballTimeCodec; the
            // flag marks whether the slot is the Public view.
            var ftc = (VideoPlayer.FootballTimeCodec)VideoInterface.VideoTimeCodec;
            ftc.IsPublicCode = (cur.VisualBackgroundType == VisualBackgroundType.Public);
        }
		#endregion

		#region On Foucs
		/// <summary>
		/// Losing focus pauses via OnPause(true), which also records whether playback was running.
		/// </summary>
		void UnderFoucs(VideoPlayer.IVideoPlayer v)
		{
            OnPause(true);
        }

		/// <summary>
		/// Regaining focus goes through OnPause(false), where the scene status decides between
		/// resume and reload.
		/// </summary>
		void OnFoucs(VideoPlayer.IVideoPlayer v)
		{
            
            OnPause(false);
        }

		/// <summary>
		/// On pause, the PLAYING state is saved before pausing. On return, Review resumes only if
		/// it was playing, Living reloads currentVideoAddress and shows the loading window to
		/// rejoin the live edge, and any other status always resumes.
		/// </summary>
		void OnPause(bool onPause)
		{
			VideoPlayer.IVideoPlayer player = videoInterface.VideopPlayer;
			if (player == null)
				return;

			if (onPause) {
				isPlayingOnPause = player.CurState () == PlayState.PLAYING;
				player.Pause ();
			} else {
                if(CurScene.Status == LivingStatus.Review)
                {
                    if (isPlayingOnPause)
                        player.Resume();
                    
                }
                else if (CurScene.Status == LivingStatus.Living)
                {
                    player.Load(currentVideoAddress);
                    if (loadingWindow)
                        loadingWindow.Show();
                }
                else
                {
                    player.Resume();
                }
			}
		}
		#endregion
	}
}
