/*
 * Builds and tears down video playback objects. BuildInstance puts a player component on a new
 * GameObject, adds a child renderer picked by RendererType and a child FootballTimeCodec set by
 * ColorFetcherType, and wraps them in a VideoInterface. On the player's first-frame event it hands
 * the player texture to each part. The other methods swap the renderer or time codec, set or
 * remove the picture-in-picture target (a UGUI VirtualScreenView or a mesh renderer), and release
 * everything, all by reading and replacing the VideoInterface fields.
 */
using UnityEngine;
using SoccerVR;

namespace VideoPlayer {

	public class Builder
	{
		public Builder()
		{
		}

		/// <summary>
		/// The player added is always a VideoPlayerLauncherPlayer; with no object given, a new one
		/// named VideoPlayer is made.
		/// </summary>
		public static IVideoPlayer BuildPlayer(GameObject o = null)
		{
			if (null == o)
			{
				o = new GameObject("VideoPlayer");

			}
			IVideoPlayer videoPlayer = null;
			videoPlayer = o.AddComponent<VideoPlayerLauncherPlayer>();
			return videoPlayer;
		}
		protected static IVideoRenderer BuildRenderer(RendererType rendererType, GameObject obj)
		{
			IVideoRenderer videoRenderer = null;
			// Each call adds a fresh child with unit local scale; releasing any previous renderer
			// is up to the caller, as ChangeRendererType does.
			GameObject go = new GameObject("VideoRenender");
			go.transform.parent = obj.transform;
			go.transform.localScale = Vector3.one;
			switch (rendererType)
			{
				case RendererType.Sphere360:
					videoRenderer = go.AddComponent<VideoRendererSphere360>();
					break;
				case RendererType.Sphere180:
					videoRenderer = go.AddComponent<VideoRendererSphere180>();
					break;
				case RendererType.Octahedron360:
					videoRenderer = go.AddComponent<VideoRenderOctahedron360>();
					break;
				case RendererType.Plane:
					videoRenderer = go.AddComponent<VideoRendererVirtualScreen>();
					break;
                case RendererType.Octahedron180:
                    videoRenderer = go.AddComponent<VideoRendererSemiShereOtc>();
                    break;
				default:
					throw new System.ArgumentOutOfRangeException("rendererType");
			}
			return videoRenderer;
		}
		protected static ITimeCodec BuildTimeCodec(ColorFetcherType timeCodecType, GameObject obj)
		{
			ITimeCodec timeCoder = null;
			GameObject go = new GameObject("TimeCode");
			go.transform.SetParent(obj.transform);
			// Both fetcher types get the same component and differ only in ColorFecther; an
			// unknown type throws after the child object already exists, as in BuildRenderer.
			timeCoder = go.AddComponent<FootballTimeCodec>();
			switch (timeCodecType)
			{
				case ColorFetcherType.Grid:
					timeCoder.ColorFecther = ColorFetcherType.Grid;

					break;
				case ColorFetcherType.Liner:
					timeCoder.ColorFecther = ColorFetcherType.Liner;

					break;
				default:
					throw new System.ArgumentOutOfRangeException("timeCodecType");
			}
			return timeCoder;
		}

		//工厂模式创建实例
		public static VideoInterface BuildInstance(PlayerType playerType, RendererType rendererType, ColorFetcherType timeCodecType)
		{
			var instance = new GameObject("VideoPlayer");
			var player = BuildPlayer(instance);
			var render = BuildRenderer(rendererType, instance);
			var timeCode = BuildTimeCodec(timeCodecType, instance);
			var videointerface = new VideoInterface(instance, player, render, timeCode, null);
            videointerface.VideopPlayer.Init();

			// The handler reads the VideoInterface fields when the event fires, so whichever
			// renderer, codec and screen are set at that moment get the texture. A screen attached
			// later gets it from AddUGUIPIPWindow or AttachPipToMesh instead.
			System.Action<IVideoPlayer> Action = delegate(IVideoPlayer videoPlayer)
			{
				videointerface.VideoRenderer.SetSource(videointerface.VideopPlayer.GetTexture());
				videointerface.VideoTimeCodec.SetSource(videointerface.VideopPlayer.GetTexture());
                if (null != videointerface.VitrualScreen)
				    videointerface.VitrualScreen.SetSource(videointerface.VideopPlayer.GetTexture());
			};
			player.Events.AddListener("EVENT_FIRSTFRAME",Action);
			return videointerface;
		}

		/// <summary>
		/// Each part that is present is released and its field cleared; the player is only stopped,
		/// and the root GameObject is left in place.
		/// </summary>
		public static void DestroyInstance(VideoInterface instance)
		{
            if (instance.VideoRenderer != null)
                instance.VideoRenderer.ReleaseSource();
            instance.VideoRenderer = null;
            if (instance.VideoTimeCodec != null)
                instance.VideoTimeCodec.ReleaseSource();
            instance.VideoTimeCodec = null;
            if (instance.VitrualScreen != null)
                instance.VitrualScreen.ReleaseSource();
            instance.VitrualScreen = null;
            if (instance.VideopPlayer != null)
                instance.VideopPlayer.Stop();
            instance.VideopPlayer = null;
		}

		public static void AddUGUIPIPWindow(VideoInterface instance)
		{
			UIManager sceneuiRoot = SceneManager.CurScene.UIRoot;
			if (instance == null || null == sceneuiRoot)
				return;
			// The old screen is released first, so the instance holds one picture-in-picture
			// target at a time; the new window starts inactive.
			RemoveUGUIPIPWindow(instance);

			GameObject go = new GameObject("PipWindow");
			go.transform.SetParent(sceneuiRoot.transform);
			var pipwindow = go.AddComponent<VirtualScreenView>();
			instance.VitrualScreen = pipwindow;
			if (instance.VideopPlayer != null && instance.VideopPlayer.GetTexture() != null)
				pipwindow.SetSource(instance.VideopPlayer.GetTexture());
			pipwindow.gameObject.SetActive(false);
		}

		public static void AttachPipToMesh(VideoInterface instance,Renderer rend,Material mat)
		{
			// The screen component goes on rend's own object and draws with mat, or with
			// rend.material when mat is null.
			VideoRendererVirtualScreen  render = rend.gameObject.AddComponent<VideoRendererVirtualScreen>();
			render.TargetRender = rend;
			if (mat != null)
				render.TargetMaterial = mat;
            else
                render.TargetMaterial = rend.material;
			RemoveUGUIPIPWindow(instance);
			instance.VitrualScreen = render;
			if (instance.VideopPlayer != null && instance.VideopPlayer.GetTexture() != null)
				render.SetSource(instance.VideopPlayer.GetTexture());
		}

		public static void RemoveUGUIPIPWindow(VideoInterface instance)
		{
			if (instance != null && null != instance.VitrualScreen)
			{
				instance.VitrualScreen.ReleaseSource();
				instance.VitrualScreen = null;
			}
		}

		public static void ChangeRendererType(VideoInterface instance,RendererType rendererType)
		{
			if (instance == null)
				return;
			IVideoRenderer render = instance.VideoRenderer;
			if (null != render)
				render.ReleaseSource();
			// Unlike the picture-in-picture methods, this passes no player texture to the new
			// renderer.
			render = BuildRenderer(rendererType, instance.gameObject);
			instance.VideoRenderer = render;
		}

		public static void ChangeTimecodeType(VideoInterface instance,ColorFetcherType timeCodecType)
		{
			if (instance == null)
				return;
			ITimeCodec codec = instance.VideoTimeCodec;
			if (null != codec)
				codec.ReleaseSource();
			codec = BuildTimeCodec(timeCodecType, instance.gameObject);
			instance.VideoTimeCodec = codec;
		}
	}
}
