/*
 * Shows the result of a redeemed exchange code and lets the user play the related content. OnEnter
 * reads an ExchangeResultMsg from the context bundle, fills the text fields and sets whether the
 * watch button is visible. WatchVideo later uses the same stored message. While the view is active
 * it hooks a custom back handler that pops two views, and OnExit unhooks it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using RallaLia;
using RallaLia.UI;


public class SuccessExchangeView : UITransitionView_enableRightpart
{
    public Text videoName;
    public Text price;
    public Text buyDate;

    public Text valideState;
    public Text exchangeCodeText;
    public GameObject WatchButton;
    ExchangeResultMsg msg;
	void Start ()
    {
	}

    public override void OnEnter(BaseContext context)
    {
        // Subscribed before the bundle check, so the handler stays attached even when the message
        // is missing and the method returns early; OnExit removes it.
        Singleton<ContextManager>.Instance.OnCustomBack += onbacktwo;

        base.OnEnter(context);
        msg = context.GetBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_EXCHANGECODE) as ExchangeResultMsg;
        if (msg == null)
        {
            Debug.LogError("can not get the exchangcode info");
            return;
        }
        

        videoName.text = msg.videoName;
        buyDate.text = msg.buyData;
        price.text = msg.price;
        exchangeCodeText.text = msg.exchangeCodeText;
        valideState.text = msg.validstate;
		 
		// One specific status text hides the watch button; any other status shows it.
		if(msg.validstate=="未开播")
		{
			WatchButton.SetActive(false);
		}else{
			WatchButton.SetActive(true);
		}
		
    }
    public void OnBtnBackClicked()
    {
        Debug.Log("Success exchange OnBtnBackClicked");

        Singleton<ContextManager>.Instance.OnBack();

    }
    public void WatchVideo()
    {
        // The guard checks the exchange code text, but the lookup uses couponCode.
        if (msg != null && msg.exchangeCodeText != "" && msg.exchangeCodeText != null)
        {

            Debug.Log(msg.couponCode);
            CouponModel.Instance.GetCouponDetailByCouponCode(msg.couponCode, (CouponDetailData cdData) =>
            {
                if (cdData == null)
                {
                    Debug.LogError("the CouponDetailData is null");
                }
                else if (cdData.RelatedType.Equals("recorded") || cdData.RelatedType.Equals("live"))
                {
                    // Recorded and live items fetch the video detail and hand it to the movie
                    // manager for playback.
                    CouponModel.Instance.GetVideoDetail(cdData.RelatedCode, cdData.RelatedType, (VideoDetail vd) =>
                    {
                        SynSingleton<MovieMgr>.Instance.PlayVideo(vd);
                    });
                }
                else if (cdData.RelatedType.Equals("content_packge"))
                {
                    Debug.Log("content_package");
                    // Three views are popped before the notification asks the main view to open
                    // the content-package panel for the related code.
                    Singleton<ContextManager>.Instance.PopView();
                    Singleton<ContextManager>.Instance.PopView();
                    Singleton<ContextManager>.Instance.PopView();
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.OPEN_COMPILCATION_PANEL, new MainView.OpenPanelArgs(ShopWindowType.ContentPackage, cdData.RelatedCode));
                }

                
            });
        }
    }
    void onbacktwo()
    {
        Singleton<ContextManager>.Instance.PopView();
        Singleton<ContextManager>.Instance.PopView();
    }
    public override void OnExit(BaseContext context)
    {

        base.OnExit(context);
        Singleton<ContextManager>.Instance.OnCustomBack -= onbacktwo;
    }
}
