using UnityEngine;
using UnityEngine.EventSystems;

namespace CustomEvent
{
    /// <summary>
    ///  滑动回调接口
    /// </summary>
    public interface ISlideHandler : IEventSystemHandler
    {
        //滑动
        void OnSlide (AxisEventData eventData);
    }
}
