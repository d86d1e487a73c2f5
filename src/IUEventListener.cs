using UnityEngine;

/// <summary>
/// Receives the events that UTrigger components bubble up; returning true stops the bubbling.
/// </summary>
public interface IUEventListener
{
    bool EventHandler(string eventType, UEventData eventData, GameObject eventGameObject);
}
