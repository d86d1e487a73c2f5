/*
 * UI window that SceneWelcome creates and shows; on show it only writes a debug log line.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
	public class WelcomeWindow : UIWindow
	{	
		public override void ReceiveMessage (int msg, object param)
		{
		}
		protected override void OnHide()
		{

		}

		protected override void OnShow()
		{
			Debug.Log("C# WelcomeWindow.OnShow");
		}
	}
}
