/*
 * Each time the purchase prompt is enabled, it copies the current PayData from
 * PayMediaWarningManager into the view: the tip text, a buy label with the price divided by 100
 * (2500 shows as 25), and whether the back and close buttons are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class PayMentTipView:MonoBehaviour {
    
    public Text ContentTip;
    public Text PriceBuyTip;
    public GameObject fanhuibtn;
    public GameObject closebtn;

    public void ShowWindow()
    {
        float vedioprice = Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail.VedioPrice / 100f;
        PayData dt = Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate();
        ContentTip.text = dt.m_tipString;
        PriceBuyTip.text = "购买(￥" + vedioprice + ")";
        fanhuibtn.SetActive(dt.m_FanhuiIsShow);
        closebtn.SetActive(dt.m_CloseIsShow);    
    }

    private void OnEnable()
    {
        ShowWindow();
    }
}
