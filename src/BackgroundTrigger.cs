/*
 * Shows the serialized background object while the pointer is over this element, but only when
 * isUseHover is set; SetBackgroundEnable ignores that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BackgroundTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField]
	private GameObject background;

	public bool isUseHover=false;

	public void OnPointerEnter(PointerEventData eventData)
	{
		// The object test skips a background that is unassigned or destroyed.
		if (isUseHover && background) background.SetActive(true);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (isUseHover && background) background.SetActive(false);
	}

	public void SetBackgroundEnable(bool enable)
	{
		if (background) background.SetActive(enable);
	}
}
