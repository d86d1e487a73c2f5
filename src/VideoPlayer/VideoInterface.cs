/*
 * Plain holder that bundles one object with its player, main renderer, time-code reader and
 * virtual-screen renderer; the constructor stores each one as given, nulls included, and only
 * gameObject can't be replaced afterwards.
 */
using UnityEngine;

namespace VideoPlayer {

	public class VideoInterface
	{
		public IVideoPlayer VideopPlayer;
		public IVideoRenderer VideoRenderer;
		public ITimeCodec VideoTimeCodec;
		public IVideoRenderer VitrualScreen;
		public readonly GameObject gameObject;

		public VideoInterface(GameObject gameObject, IVideoPlayer player, IVideoRenderer renderer, ITimeCodec timeCodec, IVideoRenderer virtualScreen)
		{
			this.gameObject = gameObject;
			VideopPlayer = player;
			VideoRenderer = renderer;
			VideoTimeCodec = timeCodec;
			VitrualScreen = virtualScreen;
		}
	}
}
