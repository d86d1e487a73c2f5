/*
 * Turns pointer exit into an EXIT event that is bubbled with the configured m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerExit : UTriggerBase,IPointerExitHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.EXIT;
    }

    virtual public void OnPointerExit(PointerEventData eventData)
    {
        BubbleEvent(UEventType.EXIT, new UEventData(eventData,m_eventArg));
    }
}
