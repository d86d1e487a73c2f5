/*
 * Turns a submit action into a SUBMIT event that is bubbled with m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerSubmit : UTriggerBase,ISubmitHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.SUBMIT;
    }

    virtual public void OnSubmit(BaseEventData eventData)
    {
        BubbleEvent(UEventType.SUBMIT, new UEventData(eventData,m_eventArg));
    }
}
