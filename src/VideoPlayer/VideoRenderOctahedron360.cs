using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// The whole sphere from an octahedral frame: the upper half (y above 0) fills the diamond in the
	/// middle of the frame, the lower half folds out into its four corners.
	/// </summary>
	public class VideoRenderOctahedron360 : VideoRendererSphere360
	{
		protected override Mesh CreateMesh()
		{
			return CreateGridMesh(Segments, Segments, t =>
			{
				float x = t.x * 2f - 1f, z = t.y * 2f - 1f;
				float y = 1f - Mathf.Abs(x) - Mathf.Abs(z);
				if (y < 0f)
				{
					float fx = (1f - Mathf.Abs(z)) * Mathf.Sign(x);
					z = (1f - Mathf.Abs(x)) * Mathf.Sign(z);
					x = fx;
				}
				return new Vector3(x, y, z).normalized;
			});
		}
	}
}
