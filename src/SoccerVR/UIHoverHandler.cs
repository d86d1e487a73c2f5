/*
 * Forwards each OnHover call from the pointer hover interfaces to the onHover UnityEvent, so
 * listeners can be wired in the inspector.
 */
using UIController;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace SoccerVR
{
    public class UIHoverHandler : UIHandler<UIHoverHandler>, IPointerHoverHandler, CustomEvent.IHoverHandler
    {
        public UnityEvent onHover = new UnityEvent();

        public void OnHover(PointerEventData eventData)
        {
            onHover.Invoke();
        }
    }
}
