using UnityEngine;

/// <summary>
/// Base of the UTrigger components: each turns one EventSystem callback into an event that goes
/// up from this object through its parents to the first IUEventListener that handles it.
/// </summary>
public abstract class UTriggerBase : MonoBehaviour
{
    public string m_eventArg = string.Empty;

    public virtual string GetDefaultEventName()
    {
        return UEventType.NONE;
    }

    protected void BubbleEvent(string eventType, UEventData data)
    {
        for (Transform t = transform; t != null; t = t.parent)
        {
            foreach (IUEventListener listener in t.GetComponents<IUEventListener>())
            {
                if (listener.EventHandler(eventType, data, gameObject)) return;
            }
        }
    }
}
