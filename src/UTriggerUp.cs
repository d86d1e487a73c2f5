/*
 * Turns a pointer release into an UP event that is bubbled with m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerUp : UTriggerBase,IPointerUpHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.UP;
    }

    virtual public void OnPointerUp(PointerEventData eventData)
    {
        BubbleEvent(UEventType.UP, new UEventData(eventData,m_eventArg));
    }
}
