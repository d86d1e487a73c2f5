using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// A flat screen: the video goes into TargetMaterial, by default the material of TargetRender or
	/// of this object's renderer (a picture-in-picture screen on a mesh of the scene). On an object
	/// with no renderer (the Plane renderer) it makes a 16:9 quad of its own.
	/// </summary>
	public class VideoRendererVirtualScreen : IVideoRenderer
	{
		public Renderer TargetRender;
		public Material TargetMaterial;

		private bool ownScreen;

		private Material Target()
		{
			if (TargetMaterial == null)
			{
				if (TargetRender == null)
					TargetRender = GetComponentInChildren<Renderer>();
				if (TargetRender == null)
					TargetRender = CreateScreen();
				TargetMaterial = TargetRender.material;
			}
			return TargetMaterial;
		}

		private Renderer CreateScreen()
		{
			Mesh mesh = new Mesh();
			mesh.name = "VideoScreen";
			mesh.vertices = new Vector3[] {
				new Vector3(-0.8f, -0.45f, 0f), new Vector3(0.8f, -0.45f, 0f),
				new Vector3(-0.8f, 0.45f, 0f), new Vector3(0.8f, 0.45f, 0f) };
			mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
			mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
			mesh.RecalculateBounds();
			gameObject.AddComponent<MeshFilter>().mesh = mesh;
			MeshRenderer screen = gameObject.AddComponent<MeshRenderer>();
			screen.material = new Material(Shader.Find("Unlit/Texture"));
			ownScreen = true;
			return screen;
		}

		public override void SetSource(Texture source)
		{
			Target().mainTexture = source;
		}

		/// <summary>
		/// A screen of its own goes with its object; a mesh of the scene stays, without the video.
		/// </summary>
		public override void ReleaseSource()
		{
			Target().mainTexture = null;
			if (ownScreen)
				Destroy(gameObject);
			else
				Destroy(this);
		}

		public override void SetSlice(Vector2 origin, Vector2 size, Vector2 resolution)
		{
			Target();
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
