/*
 * Declares an interact callback that receives base event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CustomEvent
{
    public interface IInteractHandler : IEventSystemHandler
    {
        void OnInteract (BaseEventData eventData);
    }
}
