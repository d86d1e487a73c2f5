/*
 * Declares a hover callback that Unity's event system delivers with pointer event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CustomEvent
{
    public interface IHoverHandler : IEventSystemHandler
    {
        /// <summary>
        /// 悬浮时的回调接口
        /// </summary>
        /// <param name="eventData"></param>
        void OnHover (PointerEventData eventData);
    }
}
