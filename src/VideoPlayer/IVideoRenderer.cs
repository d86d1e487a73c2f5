/*
 * Abstract contract every renderer keeps: it takes a video texture, shows one pixel slice of it,
 * exposes its material and lets the texture go.
 */
using UnityEngine;

namespace VideoPlayer {

	public abstract class IVideoRenderer : MonoBehaviour
	{
		public abstract void SetSource(Texture source);

		public abstract void ReleaseSource();

		public abstract void SetSlice(Vector2 origin, Vector2 size, Vector2 resolution);

		public abstract Material GetMaterial();
	}
}
