/*
 * Carries a UI event and an optional argument, either a string (empty by default) or a WData (null
 * by default), depending on the constructor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UEventData
{
    public BaseEventData baseEventData;
    public string eventArg =string.Empty;
    public WData udata=null;

    public UEventData(BaseEventData bED){baseEventData = bED;}
    public UEventData(BaseEventData bED,string eventArg){baseEventData=bED;this.eventArg=eventArg;}
    public UEventData(BaseEventData bED, WData eventArg) { baseEventData = bED; this.udata = eventArg; }
    public UEventData(){}
}
