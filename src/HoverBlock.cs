/*
 * Forwards hover, click and exit pointer events from this object to an assigned
 * ArchLineHoverHandler, so that another collider can feed the same handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverBlock : MonoBehaviour, IPointerClickHandler, SoccerVR.IPointerHoverHandler, IPointerExitHandler ,CustomEvent.IHoverHandler
{
    /// <summary>
    /// Must be assigned before any pointer event arrives, because each forwarding method calls it
    /// without a null check.
    /// </summary>
    public SoccerVR.ArchLineHoverHandler Handler;

    public void OnHover(PointerEventData eventData)
    {
        Handler.OnHover(eventData);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Handler.OnPointerClick(eventData);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Handler.OnPointerExit(eventData);
    }

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
