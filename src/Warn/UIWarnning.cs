/*
 * Shows a timed warning text over a full-screen mask. Show reuses the active "WarningInfo" object
 * or loads a new one, sets its Text, shows the mask, and starts a coroutine that hides the panel
 * after a shared wait. Disabling or destroying the panel hides the mask again, so the mask stays
 * up only while the panel is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;

namespace Warn
{
	public class UIWarnning : MonoBehaviour
	{
		#region API
		/// <summary>
		/// Shows text on the "WarningInfo" panel, made from its prefab when none is active, and
		/// hides it after seconds. No caller passes arg; it is not read.
		/// </summary>
		public static void Show(string text, object arg = null, float seconds = 3)
		{
			UIWarnning warnning = GetPanel();
			if (!warnning)
			{
				warnning = CreatePanel();
			}
			warnning.gameObject.SetActive(true);
			warnning.GetComponentInChildren<Text>().text = text;
			UIFullScreenMask.Show();
			wait = new WaitForSeconds(seconds);
			// Stopping earlier coroutines restarts the countdown: a Show at 0 s followed by
			// another at 2 s hides the panel at 5 s, not at 3 s.
			warnning.StopAllCoroutines();
			warnning.StartCoroutine(waitToHide(warnning));
		}

		public static void Hide(UIWarnning warnning)
		{
			if (!warnning)
			{
				warnning = GetPanel();
			}

			if (warnning)
			{
				// Deactivating the panel triggers OnDisable, which also hides the mask.
				warnning.gameObject.SetActive(false);
			}
		}
		#endregion

		#region Panel
		protected static UIWarnning GetPanel()
		{
			GameObject wp = GameObject.Find("WarningInfo");
			if (wp != null)
			{
				return wp.GetComponent<UIWarnning>();
			}

			return null;
		}

		protected static UIWarnning CreatePanel()
		{
			GameObject wp = RallaLia.UI.UITools.AddChildFromRes(null, ResourceDefine.UI_WARNING_INFO);
			// The panel moves to the end of its sibling list, so it is drawn above the other UI
			// elements under the same parent.
			wp.transform.SetAsLastSibling();
			return wp.GetComponent<UIWarnning>();
		}
		#endregion

		#region Coroutine

		static WaitForSeconds wait = new WaitForSeconds(3f);

		static IEnumerator waitToHide(UIWarnning warnning)
		{
			yield return wait;
			Hide(warnning);
		}

		#endregion

		void OnDestroy()
		{
			UIFullScreenMask.Hide();
		}

		void OnDisable()
		{
			UIFullScreenMask.Hide();
		}
	}
}
