/*
 * Turns a navigation move into a MOVE event that is bubbled with m_eventArg.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerMove : UTriggerBase,IMoveHandler
{
    public override string GetDefaultEventName()
    {
        return UEventType.MOVE;
    }

    virtual public void OnMove(AxisEventData eventData)
    {
        BubbleEvent(UEventType.MOVE, new UEventData(eventData,m_eventArg));
    }
}
