/*
 * Turns a pointer click into a CLICK event that is bubbled with the configured m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerClick : UTriggerBase,IPointerClickHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.CLICK;
    }

    virtual public void OnPointerClick(PointerEventData eventData)
    {
        BubbleEvent(UEventType.CLICK, new UEventData(eventData,m_eventArg));
    }
}
