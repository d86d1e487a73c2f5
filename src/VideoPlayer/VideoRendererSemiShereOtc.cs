using System.Collections.Generic;
using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// The front half of the sphere (z above 0) from a hemi-octahedral frame: the frame's square is
	/// the octahedron's front half turned by 45 degrees, its corners at left, right, top and bottom.
	/// </summary>
	public class VideoRendererSemiShereOtc : VideoRendererSphere360
	{
		protected override Mesh CreateMesh()
		{
			var vertices = new List<Vector3>();
			var uv = new List<Vector2>();
			for (int i = 0; i <= Segments; i++)
			{
				for (int j = 0; j <= Segments; j++)
				{
					Vector2 t = new Vector2(j / (float)Segments, i / (float)Segments);
					float px = t.x * 2f - 1f, py = t.y * 2f - 1f;
					float x = (px - py) * 0.5f, y = (px + py) * 0.5f;
					vertices.Add(new Vector3(x, y, 1f - Mathf.Abs(x) - Mathf.Abs(y)).normalized);
					uv.Add(t);
				}
			}
			return CreateGridMesh(vertices, uv, Segments, Segments);
		}
	}
}
