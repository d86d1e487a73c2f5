/*
 * Turns pointer entry into an ENTER event that is bubbled with the configured m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerEnter : UTriggerBase,IPointerEnterHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.ENTER;
    }

    virtual public void OnPointerEnter(PointerEventData eventData)
    {
        BubbleEvent(UEventType.ENTER, new UEventData(eventData,m_eventArg));
    }
}
