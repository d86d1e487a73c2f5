using UnityEngine;
using UnityEngine.UI;

namespace VideoPlayer {

	/// <summary>
	/// A picture-in-picture window of the scene's UI: the video in a RawImage, the slice as its UV
	/// rect.
	/// </summary>
	public class VirtualScreenView : IVideoRenderer
	{
		private RawImage image;

		private RawImage Image()
		{
			if (image == null)
			{
				image = GetComponent<RawImage>();
				if (image == null)
					image = gameObject.AddComponent<RawImage>();
			}
			return image;
		}

		public override void SetSource(Texture source)
		{
			Image().texture = source;
		}

		/// <summary>
		/// The window was made for the video, so it goes with it.
		/// </summary>
		public override void ReleaseSource()
		{
			Image().texture = null;
			Destroy(gameObject);
		}

		public override void SetSlice(Vector2 origin, Vector2 size, Vector2 resolution)
		{
			Rect slice = new Rect(origin, size);
			VideoUtility.PixelToUV(resolution, ref slice);
			Image().uvRect = slice;
		}

		public override Material GetMaterial()
		{
			return Image().material;
		}
	}
}
