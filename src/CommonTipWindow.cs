/*
 * When enabled, shows the current pay data's tip text from PayMediaWarningManager in ContentTip.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonTipWindow : MonoBehaviour
{
    public Text ContentTip;
    public void ShowWindow()
    {
        PayData datainfo = Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate();
        ContentTip.text = datainfo.m_tipString;
    }
    void OnEnable()
    {
        ShowWindow();
    }
}
