/*
 * Loads the welcome screen: after network and WelcomeData are ready it shows WelcomeWindow with
 * reset and return enabled. Back goes to the launcher unless a scene is loading.
 */
using UnityEngine;
using RallaLia;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SoccerVR
{
	public class SceneWelcome : BaseScene<SceneWelcome>
	{
		public override IEnumerator Wait()
		{
			yield return SceneHelper.RequireNetwork();

			yield return VRSingleton<VRData>.Instance.WaitForPullData(new string[] { "Data/WelcomeData" });
		}

		protected override void OnLoaded()
		{
			VRManager.UserCtrl.SetResetActive(true);
			VRManager.UserCtrl.SetReturnActive(true);
			var window = UIRoot.CreateWindow<WelcomeWindow>();
			window.Show();
		}

		protected override void OnPreload()
		{

		}

		protected override void OnSceneReturn()
		{
			// Back is ignored while a scene load is in progress.
			if (VRSingleton<SceneManager>.Instance != null && !SceneManager.IsLoading)
			{
				VRApplication.BackToLauncher();
			}
		}

		protected override void OnUnload()
		{
			VRManager.UserCtrl.SetResetActive(false);
			VRManager.UserCtrl.SetReturnActive(false);
		}
	}
}
