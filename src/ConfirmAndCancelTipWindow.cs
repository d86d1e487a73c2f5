/*
 * On each enable, copies the current pay data's tip string from PayMediaWarningManager into
 * WidnowText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmAndCancelTipWindow : MonoBehaviour
{
    public Text WidnowText;
    void OnEnable()
    {
        PayData datainfo = Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate();
        WidnowText.text = datainfo.m_tipString;
    }
}
