/*
 * UI window subclass whose message, show and hide handlers all do nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace SoccerVR
{
	public class VipWindow : UIWindow
	{
		public override void ReceiveMessage(int msg, object param)
		{
		}
		protected override void OnHide()
		{

		}

		protected override void OnShow()
		{

		}
	}

}
