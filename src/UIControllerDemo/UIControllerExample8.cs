/*
 * When shown, it deactivates the object of every other UIController found below it; it also shows
 * or hides one child controller found by transform path, ignoring paths that match nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIControllerDemo
{
	public class UIControllerExample8:UIControllerExample
	{
		public override void Show ()
		{
			base.Show ();

			foreach (var child in GetComponentsInChildren<UIController>()) {
				// GetComponentsInChildren includes this controller, so it is skipped.
				if (child != this) {
					child.gameObject.SetActive (false);
				}
			}
		}

	
		void ShowChild (string path)
		{
			var child = GetChild (path);
			if (child == null)
				return;
			child.Show ();
		}

		void HideChild (string path)
		{
			var child = GetChild (path);
			if (child == null)
				return;
			child.Hide ();
		}

		UIController GetChild (string path)
		{
			var t = transform.FindChild (path);
			if (t == null)
				return null;
			return t.GetComponent<UIController> ();
		}
	}
}
