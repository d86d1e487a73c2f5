/*
 * Scene hooks for the theater view. OnEnter subscribes ExitScene to UNITY_BACKTO_MANAGER and, only
 * in live source mode, reports the treasure-box activity start for the current video id. OnExit
 * destroys the lock UI, clears reticles and unsubscribes. It then sets the movie error to
 * EI_DESTROY, reports the activity end and removes the box-open callback.
 */
using UnityEngine;
using RallaLia.UI;

public class AppThreaterScene : UIScene
{
    public AppThreaterScene()
    {

    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Debug.Log("AppThreaterScen  ======》OnEnter");
        /** 添加监听 **/
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.UNITY_BACKTO_MANAGER, ExitScene);
        UsageData mUserData = SynSingleton<MovieMgr>.Instance.CurrentUserData;
        // The start report depends on the source mode at entry, while OnExit reports the activity
        // end in every mode.
        if(SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)
        {
            //宝箱进场打点
            TreatureBoxManager.Getinstance().Access_ActivityStart(mUserData.CurrentVideoDetail.Id);
            Debug.Log("SourceMode.SM_LIVE!!!!!!!!!!!!!!!!!!");
            Debug.Log("ps.CurrentVideoDetail.Id0====" + mUserData.CurrentVideoDetail.Id);
        }

    }

    void ExitScene(object x)
    {
        
    }

    public override void OnExit(BaseContext context)
    {

        Singleton_Des<CinemaPlayer>.Instance.DestroyLockUI();
        SynSingleton<RecticleManager>.Instance.ClearRectile();
        /** 移除监听 **/
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.UNITY_BACKTO_MANAGER, ExitScene);
		SynSingleton<MovieException>.Instance.SetError(ErrorInfo.EI_DESTROY);
		//宝箱退场打点
		TreatureBoxManager.Getinstance().Access_ActivityEnd();

		// 清理宝箱开启通知回调
		NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_TREASUREBOX_OPEN, BoxActivity.Getinstance().ActivityConsultOpen);

		base.OnExit(context);
    }
}
