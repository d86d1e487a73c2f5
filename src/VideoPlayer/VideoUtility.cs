using UnityEngine;

namespace VideoPlayer {

	public static class VideoUtility
	{
		/// <summary>
		/// A pixel rect of a frame of the given resolution becomes the same rect in UV (0 to 1), e.g.
		/// (480, 0, 960, 540) of 1920 by 1080 gives (0.25, 0, 0.5, 0.5).
		/// </summary>
		public static void PixelToUV(Vector2 resolution, ref Rect rect)
		{
			rect = new Rect(rect.x / resolution.x, rect.y / resolution.y, rect.width / resolution.x, rect.height / resolution.y);
		}
	}
}
