/*
 * A lazily created singleton that drives the treasure-box activity. It sends plugin messages for
 * the login token and the gift view, fires the box time, login, open and activity-consult HTTP
 * requests through their singletons, and loads and shows the box prefab. For live sources,
 * Access_ActivityReset registers the box-open observer and loads the box once, starts the consult
 * polling task if none is running, and sends one consult at once. Activity_consult repeats the
 * consult every 60 seconds until Access_ActivityEnd stops the task and clears it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using RallaLia;
using RallaLia.UI;

/// <summary>
/// 宝箱活动
/// </summary>
public class TreatureBoxManager {
    private static TreatureBoxManager instance = null;
    /// <summary>
    /// Hidden from debugger variable windows; the treasureBox property exposes the same value.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GameObject _treasureBox;

    public TreatureBoxManager() { }

    public static TreatureBoxManager Getinstance() {
        if (instance == null) {
            instance = new TreatureBoxManager();
        }
        return instance;
    }

    /// <summary>
    /// 要AppManager去登陆一下（返回登陆信息）
    /// </summary>
    public void AccessLogin() {
        Debug.Log(" ====   > AccessLogin == > 返回AppManager Login");
        PluginInterface.SendMessageToPlugin("requireToken", "", "");
    }

    /// <summary>
    /// 要AppManager去登陆一下（返回登陆信息）
    /// </summary>
    public void ReAccessLoginToken() {
        Debug.Log(" ====   > ReAccessLoginToken == > 返回AppManager Login");
        // Sends the same requireToken message as AccessLogin.
        PluginInterface.SendMessageToPlugin("requireToken", "", "");
    }

    /// <summary>
    /// 抽奖完成请求领取奖品
    /// </summary>
    public void AccessLotteryAward() {
        PluginInterface.SendMessageToPlugin("viewGift", "", "");
    }

    /// <summary>
    /// 向服务器发送请求轮盘时间
    /// </summary>
    public void Access_BoxTime() {
        // Each request in this class fills its send data with AssignSendData before calling
        // SendRequest.
        HttpTreasureBoxTime.GetInstance().AssignSendData();
        HttpTreasureBoxTime.GetInstance().SendRequest(false);
        Debug.Log("服务器发送消息要宝箱时间");
    }

    /// <summary>
    /// 用户登录
    /// </summary>
    public void Send_UserLoginInfo() {
        HttpTreasureBoxLogin.GetInstance().AssignSendData();

        HttpTreasureBoxLogin.GetInstance().SendRequest(false);
    }

    /// <summary>
    /// 宝箱UI
    /// </summary>
    public GameObject treasureBox {
        set { _treasureBox = value; }
        get { return _treasureBox; }
    }

    /// <summary>
    /// 加载宝箱
    /// </summary>
    public void Load_TreasureBox() {
        if (null == treasureBox) {
            Debug.LogError("加载1");
            // The prefab is instantiated only while no box exists; the cast yields null if the
            // loaded asset is not a GameObject.
            treasureBox = UnityEngine.Object.Instantiate(Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.TreasureBox)) as GameObject;
        }

        // A new box and an existing one both end up hidden; Enable_TreasureBox shows it later and
        // does nothing before a box is loaded.
        treasureBox.SetActive(false);
    }

    /// <summary>
    /// 开启宝箱图标
    /// </summary>
    /// <param name="enable"></param>
    public void Enable_TreasureBox(bool enable) {
        if (null != treasureBox) treasureBox.SetActive(enable);
    }

    /// <summary>
    /// 发送服务器抽奖开始
    /// </summary>
    public void Access_BoxLotteryOpen() {
        HttpTreasureBoxOpen.GetInstance().AssignSendData();
        HttpTreasureBoxOpen.GetInstance().SendRequest(false);

        // BoxActivity's lottery result handler is registered after the open request is sent.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_LOTTERY_RESULT, BoxActivity.Getinstance().NoticeLotteryResult);
    }

    /// <summary>
    /// The running consult polling task, or null when none is running; Access_ActivityEnd stops it
    /// and resets it to null.
    /// </summary>
    Task task;

    /// <summary>
    /// 影片开始播放
    /// </summary>
    public void Access_ActivityStart(string id) {
        // Polling starts only in the movie scene; elsewhere the call does nothing. The
        // first_consult flag and the code are set before the task is built.
        if (ContextManager.Instance.ActiveScene == ContextDefine.scene_movie)
        {
            HttpActivityConsult.GetInstance().first_consult = true;
            HttpActivityConsult.GetInstance().m_stSendData.code = id;
            task = new Task(Activity_consult(), false, true);
        }
    }
    /// <summary>
    ///  影片配置好 === 影院
    /// </summary>
    public void Access_ActivityReset(string id) {
        if (MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE) {
            // The null checks keep one TREASUREBOX_OPEN observer per loaded box and one polling
            // task, which the theatre scene may already have started.
            if (null == treasureBox) {
                NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_TREASUREBOX_OPEN, BoxActivity.Getinstance().ActivityConsultOpen);
                Load_TreasureBox();
            }
            if (task == null) {
                Access_ActivityStart(id);
            }
            HttpActivityConsult.GetInstance().first_consult = true;
            HttpActivityConsult.GetInstance().m_stSendData.code = id;
            HttpActivityConsult.GetInstance().SendRequest(false);
        }
    }

    /// <summary>
    /// 影片播放完成
    /// </summary>
    public void Access_ActivityEnd() {
        if (task != null) {
            task.Stop();
            task = null;
            Debug.Log("干掉轮询");
        }
    }

    /// <summary>
    /// Sends a consult, then waits 60 seconds, with no exit: requests go out at about 0, 60 and 120
    /// seconds and so on until the task is stopped.
    /// </summary>
    public  IEnumerator Activity_consult()
    {
        while (true)
        {
            HttpActivityConsult.GetInstance().SendRequest(false);
            yield return new WaitForSeconds(60f);

            Debug.Log("隔一分钟轮询一次");
        }
    }

}//TreatureBoxManager end
