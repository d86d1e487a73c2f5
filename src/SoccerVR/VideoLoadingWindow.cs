/*
 * UI window holding a serialized Loading transform; its message, show and hide handlers do
 * nothing.
 */
using UnityEngine;

namespace SoccerVR
{
	public class VideoLoadingWindow : UIWindow
	{
		[SerializeField]
		private Transform Loading;

		public override void ReceiveMessage (int msg, object param)
		{
		}

		protected override void OnHide ()
		{
		}

		protected override void OnShow ()
		{
		}
	}
}
