/*
 * Shows warning text in a dialog and hides it through GlobalUI when the close button is pressed.
 */
using UnityEngine;
using RallaLia.UI;
using UnityEngine.UI;
public class WarningDialog : UITransitionDialog
{

    public Text warringText;
    public void SetWarringText(string warring)
    {
        warringText.text = warring;
    }

    public void OnClickOverBtn()
    {
        GlobalUI.HideWarningDialog();
    }

}
