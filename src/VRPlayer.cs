/*
 * Main scene. Entry reports launch finished, shows the reticle and the loading UI, and either
 * restores views or opens the home context. It then listens for network-status notifications until
 * exit. OnWillLoad preloads the main, right-side and recommend views and instantiates the
 * blackballGlobal resource.
 */
using System;
using UnityEngine;

using RallaLia.UI;
using RallaLia;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;
/// <summary>
/// 场景为 主场景的
/// </summary>
public class VRPlayer : UIScene
{
	public VRPlayer()
	{

	}
	public override void OnEnter(BaseContext context)
	{
		// Called before base.OnEnter, so it runs ahead of the base scene's entry work.
		PluginInterface.LaunchFinish();
		base.OnEnter(context);
        VRUtil.DisplayOrHideReticle(true);
		Open(context);

	}

	private void Open(BaseContext context)
	{
        GlobalUI.ShowInitLoading();

		UISceneContext sceneContext = context as UISceneContext;

		if (contextManager.ShouldRestoreViews())
		{
			Singleton<ContextManager>.Instance.RestoreView(300, false);
		}
		else if (sceneContext.HomeContext != null)
		{
			Singleton<ContextManager>.Instance.Show(sceneContext.HomeContext);
		}


		// Paired with the removal in OnExit.
		NotificationCenter.GetInstance().AddObsever(NotificationDefine.INTERNET_STATUS_CHANGED, ListenNetWorkState);

	}

	public override void OnWillLoad(BaseContext context)
	{
		base.OnWillLoad(context);
		Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.MainView);
		Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.HomePageRightView);
        Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.RecommendPanel);
		UnityEngine.Object.Instantiate(Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.blackballGlobal));

	}

	public override void OnExit(BaseContext context)
	{
		base.OnExit(context);
		NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INTERNET_STATUS_CHANGED, ListenNetWorkState);
	}

    void ListenNetWorkState(object x)
    {
        Debug.Log("ListenNetWorkState = " + x.ToString());
        // The payload is cast to string[], with index 1 holding the network state and, for
        // wifi_router, index 2 the network name. For example, {"x","wifi_router","HomeNet"} shows
        // a tip naming HomeNet, while fewer than two items do nothing.
        string[] param = (string[])x;
        for (int i = 0; i < param.Length; i++)
        {
            Debug.Log("param[" + i + "] = " + param[i]);
        }
        if (param.Length >= 2)
        {
            var state = param[1];
            // Only the exact strings mobile_network and wifi_router are handled; other states are
            // ignored.
            if (state.Equals("mobile_network"))
            {
                string message = "正在使用移动网络，继续使用会产生流量费用，是否继续？";
                FunCanleAndConfirm confirmfun = ConfirmBtnContinue;
                Singleton<PayMediaWarningManager>.Instance.ConfirmAndCancleShow(showType.Nor_ConfirmAndCancleWindow, message, confirmfun);
                // Posted as soon as the dialog opens. ConfirmBtnContinue posts the play request only if
                // the user confirms.
                NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PAUSE, null);
            }
            else if (state.Equals("wifi_router"))
            {
                if (param.Length >= 3)
                {
                    var ssid = param[2];
                    string message = "已连接到WLAN网络" + ssid;
                    Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, message, 3);
                }
            }
        }
    }

    /// <summary>
    /// Confirm callback of the mobile-network dialog; it posts NOTICE_ReceivDATA_PLAY, the
    /// counterpart of the pause notice posted when the dialog opened.
    /// </summary>
    public void ConfirmBtnContinue()
    {
        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY, null);
    }
}
