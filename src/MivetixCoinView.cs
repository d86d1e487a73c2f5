/*
 * Shows a coin balance and lets the user request a text message. OnEnter reads the balance from
 * the context bundle. The send button posts the user's nickname and mobile number to an HTTP
 * interface. A success reply shows a notice containing the number and starts a 30-second countdown
 * that greys out and disables the button until it ends. Leaving destroys the view and posts a
 * notification with false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RallaLia.UI;
using RallaLia.Data;
using UnityEngine.UI;
using Mivetix.Seldador;
using LitJson;
using System.Text.RegularExpressions;
public class MivetixCoinView : UITransitionView {
    //这个corountine只负责给服务器发信息，和收到服务器信息的回调

    public Text coinvalue;
    public Text notceString;
    public Button sendmsgbtn;
    public Text sectext;
    public GameObject notion;
    private string noticestring1 = "（地址已经通过短信发送到";
    private string noticestring2 = "手机上，请注意查收,\n重新发送） ";


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        string coinnum = ContextDefine.panel_MivetixCoin.GetBundle("WhaleycoinAmount") as string;
        coinvalue.text = coinnum; 
    }

    public override void Start()
    {
        base.Start();
        notion.SetActive(false);
    }
    /// <summary>
    /// 发送短信的按钮的绑定函数
    /// </summary>
    public void SendMsgButton()
    {
        // Both values are read from the shared user info at click time, and the click is also
        // logged.
        string username = PluginDataManager.GetInstance().userInfo.nickname.ToString();
        string phoneNum = PluginDataManager.GetInstance().userInfo.mobile.ToString();
        SmurfsHttpInterface.Instance.sendMivetixCoinFeedURLmsg(username, phoneNum, OnReceivemsg);
        SynSingleton<ActivityLogMgr>.Instance.SingleClickLog("SMClick");
    }
    /// <summary>
    /// 给短信接口发信息成功时，由servers返回的jsondata来判断成功与否。
    /// </summary>
    /// <param name="jsondate"></param>
    private void OnReceivemsg(JsonData jsondate)
    {
        Debug.Log("收到服务器返回：" + jsondate.ToJson());
        // Success is decided by comparing the reply's code as text with "200"; any other code only
        // logs the unescaped msg field.
        string code = jsondate["code"].ToString();
        if (code== "200")
        {
            // The seconds value in data is only logged; the countdown below always uses 30.
            string sec = jsondate["data"].ToString();
            Debug.Log("send msg containg url  successfully,remianing sec" + sec);
            notceString.text = noticestring1 + PluginDataManager.GetInstance().userInfo.mobile.ToString() + noticestring2;
            // Started by name, so the coroutine method must keep the name countDown.
            StartCoroutine("countDown", 30);   //开启倒计时协程
        }
        else
        {
            string mssage = Regex.Unescape(jsondate["msg"].ToString());
            Debug.LogError("send msg contain url failed！:" + mssage);
        }
    }
    /// <summary>
    /// 控制倒计时协程
    /// </summary>
    /// <param name="sec">倒计时的时间</param>
    /// <returns></returns>
    IEnumerator countDown(int sec)      //倒计时协程，倒计时期间禁用发送按钮。
    {
        // The first value is shown unpadded, and later ticks use two digits, e.g. 30, 29, …, 09,
        // 00.
        sectext.text = sec.ToString();
        setbuttonActive(false);
        while (sec>0)
        {
            yield return new WaitForSeconds(1);
            sec -=1;
            sectext.text = sec.ToString("D2");
        }
        setbuttonActive(true);
    }

    //设置button的相关状态，及扫除一些被影响的文字根据active传入而改变
    private void setbuttonActive(bool active)
    {
        // The notion object is shown exactly while the button is disabled, and the colors mark the
        // two states: grey while the countdown runs.
        sendmsgbtn.enabled = active;
        notion.SetActive(!active);
        if (active)
        {
            sendmsgbtn.GetComponent<UnityEngine.UI.Image>().color = new Color(108f/255f, 112f / 255f, 212f / 255f);
        }
        else
        {
            sendmsgbtn.GetComponent<UnityEngine.UI.Image>().color = new Color(0.6f, 0.6f, 0.6f);
        }
    }

    public override void OnExit(BaseContext context)
    {
        // On exit the view object is destroyed instead of passing the call to the base OnExit.
        UnityEngine.GameObject.Destroy(gameObject);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_WHALEYCOIN_TOGGLE, false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
    }
}
