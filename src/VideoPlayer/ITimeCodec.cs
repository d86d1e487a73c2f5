/*
 * Abstract component contract that takes a pixel rect of a frame and its resolution, a source
 * texture and a long offset, and hands back a long-returning fetch function through GetTime's ref
 * argument.
 */
using System;
using UnityEngine;

namespace VideoPlayer {

	public abstract class ITimeCodec : MonoBehaviour
	{
		public ColorFetcherType ColorFecther;

		public abstract void SetCodecRect(Vector2 Origin, Vector2 Size, Vector2 resolution);

		public abstract void SetSource(Texture txd);

		public abstract void ReleaseSource();

		public abstract void SetTimeOffset(long InitTime);

		public abstract void GetTime(ref Func<long> _FetchAction);
	}
}
