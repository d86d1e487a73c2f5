using UnityEngine;

namespace VideoPlayer {

	/// <summary>
	/// The front half of the sphere: u spans the 180 degrees of longitude in front of the object.
	/// </summary>
	public class VideoRendererSphere180 : VideoRendererSphere360
	{
		protected override Mesh CreateMesh()
		{
			return CreateSphere(180f, Segments / 2, Segments / 2);
		}
	}
}
