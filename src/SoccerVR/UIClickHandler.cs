/*
 * Turns a pointer click on the object into its OnClick event; UIHandler's Get adds the component
 * when it is missing.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UIController
{
    public class UIClickHandler : UIHandler<UIClickHandler>, IPointerClickHandler
    {
        public UnityEvent OnClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClick.Invoke();
        }
    }
}
