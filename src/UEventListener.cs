/*
 * Listener whose handler reports every event as unhandled by returning false.
 */
using UnityEngine;

public class UEventListener : MonoBehaviour, IUEventListener
{
    public bool EventHandler(string eventType, UEventData eventData,GameObject eventGameObject)
    {
        return false;
    }
}
