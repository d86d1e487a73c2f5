/*
 * Rebinds the first Button found under this dialog so that a click runs only the given retry
 * action.
 */
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;

public class NetErrorDialog : UITransitionDialog
{

    public void SetRetryEvent(UnityEngine.Events.UnityAction retryEvent)
    {
        transform.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        transform.GetComponentInChildren<Button>().onClick.AddListener(retryEvent);
    }
}
