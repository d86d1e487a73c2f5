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
			return CreateGridMesh(Segments, Segments, t =>
			{
				float px = t.x * 2f - 1f, py = t.y * 2f - 1f;
				float x = (px - py) * 0.5f, y = (px + py) * 0.5f;
				return new Vector3(x, y, 1f - Mathf.Abs(x) - Mathf.Abs(y)).normalized;
			});
		}
	}
}
