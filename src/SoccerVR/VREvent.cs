/*
 * Supplies an ExecuteEvents function for hover events, so hover can be dispatched to
 * IPointerHoverHandler targets through ExecuteEvents.Execute.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace SoccerVR
{
    public static class VREvent
    {
        //
        // 摘要:
        //     Event callback that represent a Hover events for pointer.
        static readonly ExecuteEvents.EventFunction<IPointerHoverHandler> s_HoverHandler;
        /// <summary>
        /// The handler is cast to CustomEvent.IHoverHandler, so a target that implements only
        /// IPointerHoverHandler throws here. ValidateEventData rejects event data that is not
        /// PointerEventData.
        /// </summary>
        private static void Execute(IPointerHoverHandler handler, BaseEventData eventData)
        {
            ((CustomEvent.IHoverHandler)handler).OnHover(ExecuteEvents.ValidateEventData<PointerEventData>(eventData));
        }
        public static ExecuteEvents.EventFunction<IPointerHoverHandler> HoverHandler
        {
            get
            {
                return s_HoverHandler;
            }
        }
        static VREvent()
        {
            VREvent.s_HoverHandler = new ExecuteEvents.EventFunction<IPointerHoverHandler>(Execute);
        }
    }
}
