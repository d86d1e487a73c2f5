using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// A picture-in-picture screen on a mesh of the scene: the video goes into TargetMaterial, by
	/// default the material of TargetRender or of this object's renderer.
	/// </summary>
	public class VideoRendererVirtualScreen : IVideoRenderer
	{
		public Renderer TargetRender;
		public Material TargetMaterial;

		private Material Target()
		{
			if (TargetMaterial == null)
			{
				if (TargetRender == null)
					TargetRender = GetComponent<Renderer>();
				if (TargetRender != null)
					TargetMaterial = TargetRender.material;
			}
			return TargetMaterial;
		}

		public override void SetSource(Texture source)
		{
			if (Target() != null)
				TargetMaterial.mainTexture = source;
		}

		/// <summary>
		/// The mesh belongs to the scene, so only the video and this component go.
		/// </summary>
		public override void ReleaseSource()
		{
			if (Target() != null)
				TargetMaterial.mainTexture = null;
			Destroy(this);
		}

		public override void SetSlice(Vector2 origin, Vector2 size, Vector2 resolution)
		{
			if (Target() == null)
				return;
			Rect slice = new Rect(origin, size);
			VideoUtility.PixelToUV(resolution, ref slice);
			TargetMaterial.mainTextureScale = slice.size;
			TargetMaterial.mainTextureOffset = slice.position;
		}

		public override Material GetMaterial()
		{
			return Target();
		}
	}
}
