/*
 * Drives the treasure-box activity's login and lottery flow through NotificationCenter events.
 * BoxInit is the entry point. It first subscribes IfReturnLogin. If the plugin data reports a
 * login, it either syncs login info with the box backend or requests box opening info directly.
 * Otherwise it subscribes OnLoginDialogEvent, opens the reticle and posts the login-dialog
 * notification. A confirmed dialog asks the plugin for a token and waits in LoginSuccessResult,
 * which either shows the dialog again or sends the token on, while refusals post
 * CONCEAL_TREASURE_BOX. Most handlers unsubscribe themselves when they fire, so each registration
 * answers one event.
 */
using System.Net.Mime;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


using RallaLia.Data;


//宝箱活动的总脚本
public class BoxActivity
{


    public string WaringTip_Text="请返回App竖屏模式注册或登录会员参与抽奖活动？";//需求更改文字，故读取外面的这个弹框文字

    public static BoxActivity instance = null;

    /// <summary>
    /// Creates the object on the first call and returns that same object afterwards, so the
    /// handlers BoxInit registers stay bound to one instance.
    /// </summary>
    public static BoxActivity Getinstance()
    {
        if (instance == null)
        {
            instance = new BoxActivity();
        }
        return instance;
    }

    public void BoxInit()
    {
       // The hasEvent check stops repeated BoxInit calls from registering IfReturnLogin more than
       // once.
       if(!NotificationCenter.GetInstance().hasEvent(NotificationDefine.CHECK_USER_RETURN_LOGIN))
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.CHECK_USER_RETURN_LOGIN,IfReturnLogin);//判断是否需要跳出去，重新进入主页面登入
        //判断入口函数，是否已经登入，若已经登录进来，则直接请求剩余时间开启宝箱，否则首先进入弹出用户登入
        if (PluginDataManager.GetInstance().isLogin())
        {
            Debug.Log("登入，直接参与活动  tocken = "+ PluginDataManager.GetInstance().userInfo.access_token);
            // With a token present, LoginDone chooses between first syncing login info with the
            // box backend and going straight to the box opening request.
            if (!HttpTreasureBoxLogin.GetInstance().LoginDone)//判断用户是否已经登入,没有就去请求登入，成功后直接请求开奖时间
                TreatureBoxManager.Getinstance().Send_UserLoginInfo();
            else
               TreatureBoxManager.Getinstance().Access_BoxLotteryOpen();//请求宝箱开启信息
               
        }
        else//没有token去登入
        {
            Debug.Log("没有登入，tocken=null");

            //弹出登入框强制用户登入
            if(NotificationCenter.GetInstance().hasEvent(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT))
            {
                NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, null);
            }
            // OnLoginDialogEvent is registered before the dialog notification is posted below, so
            // an immediate reply still finds a listener.
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, OnLoginDialogEvent);

            Debug.Log("==== > BoxInit == > NotificationDefine.PLUGIN_LOGIN_DIALOG");


            // The reticle opened here is closed again by OnLoginDialogEvent when the reply index
            // is neither 0 nor 1.
            SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.OpenRecticle();
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLUGIN_LOGIN_DIALOG, "宝箱");
        }
    }

    

    /// <summary>
    /// Expects a string array whose second entry parses as an int. It drops IfReturnLogin as well
    /// as itself, so after any dialog reply the return-login prompt goes unhandled until BoxInit
    /// runs again.
    /// </summary>
    protected void OnLoginDialogEvent(object x ) {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.CHECK_USER_RETURN_LOGIN, IfReturnLogin);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, OnLoginDialogEvent);

        string[] res = (string[])x;
          int  index = int.Parse (res [1]);
        // 0 取消  1 确认  2跳转登录（由于接收到的都是刷新的数据，所以在这里进行区分触发事件）
        if (index == 0) {
            UserCancelLogin ();
        } else if (index == 1) {
            Debug.Log(" ====   > OnLoginDialogEvent == > 返回AppManager Login");//这里是用户登入以后直接返回管家登入
            // LoginSuccessResult is subscribed before requireToken is sent, so the user-info
            // change that follows the token request is caught once.
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, LoginSuccessResult);
            PluginInterface.SendMessageToPlugin ("requireToken", "", "");//发送登入消息
        } else {
            // For example, index 2 or any other value only closes the reticle and leaves the
            // activity untouched.
            SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.CloseRecticle();
        }
    }

    /// <summary>
    /// Handles one reply only. Index 0 hides the box through UserCancelAttend, index 1 asks
    /// TreatureBoxManager to fetch the token again, and any other value does nothing beyond
    /// unsubscribing.
    /// </summary>
    public void IfReturnLogin(object x)
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.CHECK_USER_RETURN_LOGIN, IfReturnLogin);

        string[] res = (string[])x;
        int  index = int.Parse (res [1]);
        if (index == 0) {
            UserCancelAttend ();//用户退出，取消宝箱活动
        } else if (index == 1) {
            Debug.Log ("用户同意返回app进行二次登入");
            TreatureBoxManager.Getinstance().ReAccessLoginToken();//再次请求token进行
        }
    }
	
    /// <summary>
    /// If the plugin still reports no login, this repeats BoxInit's dialog steps, so the user is
    /// prompted again until they log in or cancel.
    /// </summary>
    public void LoginSuccessResult(object x)
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, LoginSuccessResult);


        if (!PluginDataManager.GetInstance().isLogin())//点击登录之后没有返回token
        {
            //弹出登入框强制用户登入
            if(NotificationCenter.GetInstance().hasEvent(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT))
            {
                NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, null);
            }
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, OnLoginDialogEvent);

            Debug.Log("==== > BoxInit == > NotificationDefine.PLUGIN_LOGIN_DIALOG");
            SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.OpenRecticle();
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLUGIN_LOGIN_DIALOG, "宝箱");
        }//如果登入操作后仍然没有登入成功的话
        else
        {
            
        Debug.Log("管家登入成功 返回token,再次像后端同步登入数据   token =" + PluginDataManager.GetInstance().userInfo.access_token);
        //登入完成之后，再次请求开奖时间
          TreatureBoxManager.Getinstance().Send_UserLoginInfo();//将token传给后台,后台再次请求开奖时间
        
        // Posted only on the logged-in path, after the token has been handed to
        // Send_UserLoginInfo.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.BACK_HOME_WHEN_WAITING_COUTDOWN, null);
            
        }
    }

     /// <summary>
     /// Expects a bool payload. True shows the result UI, false requests the next box time, and
     /// either branch then unsubscribes.
     /// </summary>
     public void NoticeLotteryResult(object x)//通知是否中奖,弹出结果
    {
       if((bool)x)
        {
            Debug.Log("中奖，弹出是否查看中奖的弹框");
                  UILotteryResult.GetInstence().Show(2.5f, 0.005f, false);
            
        }
       else
        {
            Debug.Log("没有中奖，请求下次开奖时间");
             TreatureBoxManager.Getinstance().Access_BoxTime();//请求下次开奖时间
             
        }
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_LOTTERY_RESULT,NoticeLotteryResult);

    }

   
        /// <summary>
        /// Unsubscribing from VRMANAGER_UNITYRESUME at the end means only the first resume after
        /// viewing a prize restarts the countdown.
        /// </summary>
        public void NoticeFinishBackResume(object x)//完成兑奖回来，通知重新console下次时间
    {
        Debug.Log("从管家查看完奖品重新回到Unity开始计时");
        
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.RESUME_WAITING_COUNTDOWN, null);
            TreatureBoxManager.Getinstance().Access_BoxTime();
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.VRMANAGER_UNITYRESUME, NoticeFinishBackResume);

    }
    //请求2.开奖时间返回后，如果没有开奖，继续倒计时,  不知道时间还没有到之前，请求时间比当前时间晚就重新请求时间
    //计时结束后，再次请求开奖时间，，，如果此时还没有到，就继续重新请求下次时间
    public void ActivityConsultOpen(object x)
    {
        // Only true requests a new box time. This handler never removes itself, so every polling
        // notification can trigger another request.
        if((bool)x)
        {
        Debug.Log("轮询，需要重新开启宝箱的时间");//本次下固定宝箱
            
            TreatureBoxManager.Getinstance().Access_BoxTime();
        }
        
    }

    /// <summary>
    /// Posts the same CONCEAL_TREASURE_BOX notification as UserCancelAttend and requests no box
    /// time.
    /// </summary>
    protected void UserCancelLogin() {
        Debug.Log ("用户取消登入");//即使取消了登入也不影响游戏的继续，但是不参与活动
        //不需要请求宝箱时间，游戏继续进行
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.CONCEAL_TREASURE_BOX, null);
    }

     protected void UserCancelAttend() {
        Debug.Log ("用户不参加活动");
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.CONCEAL_TREASURE_BOX, null);
    }
}
