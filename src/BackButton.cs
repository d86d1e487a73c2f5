/*
 * Forwards back-button presses to the shared ContextManager's OnBack.
 */
using UnityEngine;

public class BackButton : MonoBehaviour
{
	void Start()
	{
		gameObject.SetActive(true);
	}

	public void BackButtonPressed()
	{
		Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
	}
}
