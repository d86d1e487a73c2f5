using System.Collections.Generic;
using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// Shows the video on the inside of a unit sphere around its object: an equirectangular frame,
	/// u across 360 degrees of longitude (left to right seen from inside), v from the bottom pole to
	/// the top one.
	/// </summary>
	public class VideoRendererSphere360 : IVideoRenderer
	{
		protected const int Segments = 64;

		protected MeshRenderer meshRenderer;

		void Awake()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null)
				filter = gameObject.AddComponent<MeshFilter>();
			filter.mesh = CreateMesh();
			meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer == null)
				meshRenderer = gameObject.AddComponent<MeshRenderer>();
			meshRenderer.material = new Material(Shader.Find("Unlit/Texture"));
		}

		protected virtual Mesh CreateMesh()
		{
			return CreateSphere(360f, Segments, Segments / 2);
		}

		/// <summary>
		/// A band of longitude lonSpan degrees centred on +z, from pole to pole, its triangles facing
		/// the centre.
		/// </summary>
		protected static Mesh CreateSphere(float lonSpan, int lonSegments, int latSegments)
		{
			return CreateGridMesh(lonSegments, latSegments, t =>
			{
				float lat = (t.y - 0.5f) * Mathf.PI;
				float lon = (t.x - 0.5f) * lonSpan * Mathf.Deg2Rad;
				return new Vector3(Mathf.Cos(lat) * Mathf.Sin(lon), Mathf.Sin(lat), Mathf.Cos(lat) * Mathf.Cos(lon));
			});
		}

		/// <summary>
		/// A (columns + 1) by (rows + 1) vertex grid over the frame: each vertex where point puts its uv,
		/// two triangles a cell, wound to face inwards.
		/// </summary>
		protected static Mesh CreateGridMesh(int columns, int rows, System.Func<Vector2, Vector3> point)
		{
			var vertices = new List<Vector3>();
			var uv = new List<Vector2>();
			for (int i = 0; i <= rows; i++)
			{
				for (int j = 0; j <= columns; j++)
				{
					Vector2 t = new Vector2(j / (float)columns, i / (float)rows);
					vertices.Add(point(t));
					uv.Add(t);
				}
			}
			var triangles = new List<int>();
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < columns; j++)
				{
					int a = i * (columns + 1) + j, b = a + 1, c = a + columns + 1, d = c + 1;
					triangles.AddRange(new[] { a, c, b, b, c, d });
				}
			}
			var mesh = new Mesh();
			mesh.name = "VideoSphere";
			mesh.SetVertices(vertices);
			mesh.uv = uv.ToArray();
			mesh.SetTriangles(triangles, 0);
			mesh.RecalculateBounds();
			return mesh;
		}

		public override void SetSource(Texture source)
		{
			meshRenderer.material.mainTexture = source;
		}

		/// <summary>
		/// The renderer sits on its own object, which goes with it.
		/// </summary>
		public override void ReleaseSource()
		{
			meshRenderer.material.mainTexture = null;
			Destroy(gameObject);
		}

		/// <summary>
		/// Only the given pixel rect of the frame is shown, through the texture's scale and offset.
		/// </summary>
		public override void SetSlice(Vector2 origin, Vector2 size, Vector2 resolution)
		{
			Rect slice = new Rect(origin, size);
			VideoUtility.PixelToUV(resolution, ref slice);
			meshRenderer.material.mainTextureScale = slice.size;
			meshRenderer.material.mainTextureOffset = slice.position;
		}

		public override Material GetMaterial()
		{
			return meshRenderer.material;
		}
	}
}
