/*
 * Each time the payment-success dialog is enabled, it fills in from the video held by
 * PayMediaWarningManager. It shows a ticket line with the title and price, and a button label that
 * depends on whether the movie scene is active or the purchase is a content package.
 */
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;

public class PayMentSuccessView:MonoBehaviour {
    public Text ContextTip;
    public Text BtnTip;

    public  void ShowWindow()
    {
        string title = Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail.Title;
        // The stored price is divided by 100 for display, so 1990 shows as 19.9.
        float vedioprice = Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail.VedioPrice / 100f;     
        ContextTip.text = "<"+title+">观看券" +"         <color=#d7bf48>￥："+vedioprice+"元</color>";
        if (Singleton<ContextManager>.Instance.ActiveScene==ContextDefine.scene_movie) {
               BtnTip.text = "继续观看";
        }
        else
        {
            string type = Singleton<PayMediaWarningManager>.Instance.getVedioType();
            if (type.Equals("content_packge")) {
                BtnTip.text = "确定";
            }
            else
            {
                BtnTip.text = "开始观看";
            }
        }
    }

    private void OnEnable()
    {
        ShowWindow();
    }
}
