/*
 * Splits a '^'-delimited plugin message and posts all parts under the hash of the first part.
 */
using UnityEngine;

public class PluginMessageCenter : MonoBehaviour
{

    public void MessageFromPlugin(string message)
    {
        Debug.Log("Message From Plugin : " + message);
        string[] data = message.Split('^');
        NotificationCenter.GetInstance().PostNotification(data[0].GetHashCode(), data);
    }
    
}
