using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// The one-row time code: nine square colour blocks side by side (576 by 64 pixels as the
	/// encoder draws them). The codec's camera (orthographic, size 0.32, aspect 9) sees a quad on the
	/// ColorBlock layer that shows the time-code part of the frame, and draws it into a render target
	/// of the same shape.
	/// </summary>
	public class LinerTimeCodecFetch : MonoBehaviour
	{
		public const int BlockCount = 9;
		public const int BlockSize = 64;
		private const float HalfHeight = 0.32f;
		private const float HalfWidth = HalfHeight * BlockCount;

		public void CreateRenderTarget(out RenderTexture target, out Texture2D readBack)
		{
			target = new RenderTexture(BlockCount * BlockSize, BlockSize, 0);
			readBack = new Texture2D(target.width, target.height, TextureFormat.RGB24, false);
		}

		/// <summary>
		/// The quad fills the camera's view one unit in front of it, whatever the scale of the
		/// objects above.
		/// </summary>
		public void SetupMesh(Texture source, out Renderer render, out Material material)
		{
			GameObject go = new GameObject("ColorBlock");
			go.layer = LayerMask.NameToLayer(SoccerVR.VRLayer.ColorBlock);
			go.transform.SetParent(transform, false);
			go.transform.localPosition = Vector3.forward;
			Vector3 scale = transform.lossyScale;
			go.transform.localScale = new Vector3(1f / scale.x, 1f / scale.y, 1f / scale.z);

			Mesh mesh = new Mesh();
			mesh.name = "ColorBlockQuad";
			mesh.vertices = new Vector3[] {
				new Vector3(-HalfWidth, -HalfHeight, 0f), new Vector3(HalfWidth, -HalfHeight, 0f),
				new Vector3(-HalfWidth, HalfHeight, 0f), new Vector3(HalfWidth, HalfHeight, 0f) };
			mesh.uv = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
			mesh.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
			mesh.RecalculateBounds();
			go.AddComponent<MeshFilter>().mesh = mesh;

			render = go.AddComponent<MeshRenderer>();
			material = new Material(Shader.Find("Unlit/Texture"));
			material.mainTexture = source;
			render.material = material;
		}

		/// <summary>
		/// The centre pixel of each block, left to right.
		/// </summary>
		public Vector2[] SetPosition(Texture2D readBack)
		{
			Vector2[] positions = new Vector2[BlockCount];
			float block = readBack.width / (float)BlockCount;
			for (int i = 0; i < BlockCount; i++)
				positions[i] = new Vector2((i + 0.5f) * block, readBack.height * 0.5f);
			return positions;
		}
	}
}
