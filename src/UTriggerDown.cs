/*
 * Turns a pointer press into a DOWN event that is bubbled with the configured m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerDown : UTriggerBase,IPointerDownHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.DOWN;
    }

    virtual public void OnPointerDown(PointerEventData eventData)
    {
        BubbleEvent(UEventType.DOWN, new UEventData(eventData,m_eventArg));
    }
}
