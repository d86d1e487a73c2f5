/*
 * Coordinates live comments: it owns a sender, a poller and a queue, moves sent and fetched
 * comments into the queue, and uses Invoke timers to poll the server and to release one queued
 * comment per second. While ShowDanmaku(true) is in effect, recognised speech arrives as
 * XUNFEI_MESSAGE notifications and is posted through RoomModel, with a failed status turned into a
 * tip by CodeToTip. The timer and callback methods read danmakuCfg, so it must be set before they
 * run.
 */
using UnityEngine;
using RallaLia.Danmaku;
using Mivetix.Seldador;

namespace RallaLia.Danmaku
{
    /// <summary>
    /// initialized finds the speech component with GetComponent, which this attribute keeps present
    /// on the same object.
    /// </summary>
    [RequireComponent(typeof(XunFeiRespond))]
    public class DanmakuController :Singleton<DanmakuController>
    {
        public bool IsShowDanmaku { get; private set; }

        private DanmakuCfg danmakuCfg;
        private DanmakuLiveSend danmakuSender;
        private DanmakuLiveGet danmakuReceiver;
        private DanmakuQueue danmakuQueue;
        /// <summary>
        /// Seconds between pumpDanmakuMessage calls; each call releases at most one queued comment.
        /// </summary>
        private const float pumpMessageInterval = 1.0f;

        private XunFeiRespond m_XunfeiModule;
        private void Awake()
        {
            initialized();
        }

        void OnDestroy()
        {
            danmakuQueue.Purge();
        }

        private void OnDisable()
        {
            Debug.Log("------> RallaLia.Danmaku.DanmakuController.OnDisable()");
            // Stops the pump timer, which otherwise re-arms itself every second.
            this.CancelInvoke("pumpDanmakuMessage");
        }

        private void initialized()
        {
            Debug.Log("------> RallaLia.Danmaku.DanmakuController.initialized()");
            m_XunfeiModule = this.GetComponent<XunFeiRespond>();
            danmakuSender = new DanmakuLiveSend();
            danmakuReceiver = new DanmakuLiveGet();
            danmakuQueue = new DanmakuQueue();
        }

        void Update()
        {
            // Debug builds only: pressing C posts a fixed test comment through RoomModel, with an
            // empty result callback.
            if (UnityEngine.Debug.isDebugBuild && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.C))
            {
                string danmu = ":smiley:发送信息";
                UnityEngine.Debug.LogError("发送弹幕信息 = " + danmu);
                RoomModel.Instance.SendBarrage(danmu, (BarrageData dd) =>
                {
                });
            }
        }

        public void ShowDanmaku(bool show)
        {
            Debug.Log("------> RallaLia.Danmaku.DanmakuController.OnEnable() = " + show);
            if (show)
            {
                NotificationCenter.GetInstance().AddObsever(NotificationDefine.XUNFEI_MESSAGE, XunfeiRespondMsg);
            }
            else if (!show)
            {
                NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.XUNFEI_MESSAGE, XunfeiRespondMsg);
            }
        }

        public void StarLinsten()
        {
            // Capture runs through the static PluginInterface, gated only on whether the
            // XunFeiRespond component was found in initialized.
            if (m_XunfeiModule != null)
            {
                PluginInterface.StartLinsten();
            }
        }

        public void StopLinsten()
        {
            if (m_XunfeiModule != null)
            {
                PluginInterface.StopLinsten();
            }
        }

        public void Send(string msg)
        {
            danmakuSender.Send(msg);
        }

        void onNotifyChatDelegate(DanmakuReceiveData message, bool fromSelf)
        {
            // Forwards only the comment text and the self flag; nothing happens when the
            // configuration has no callback.
            if (danmakuCfg.onMessageDanmaku != null)
                danmakuCfg.onMessageDanmaku(message.comments, fromSelf);
        }

        void onDanmakuDataSended(DanmakuReceiveData data)
        {
            // A comment this client posted goes into the self list, which PumpMessage serves
            // before polled comments.
            danmakuQueue.AddMessage(data);
        }

        void onDanmakuDataReceived(System.Collections.Generic.List<DanmakuReceiveData> datas)
        {
            danmakuQueue.AddMessage(datas);
        }


        void pollDanmakuMessage()
        {
            // Reschedules itself using the refresh delay last decoded by the receiver, already in
            // seconds; a server refreshTimestamp of 5000 gives a 5 second wait.
            danmakuReceiver.SendRequest(false);
            danmakuCfg.interval = danmakuReceiver.refreshTimestamp;
            this.Invoke("pollDanmakuMessage", danmakuCfg.interval);
        }

        void pumpDanmakuMessage()
        {
            danmakuQueue.PumpMessage();
            // Re-arms itself so the queue drains at one comment per second until OnDisable cancels
            // it.
            this.Invoke("pumpDanmakuMessage", pumpMessageInterval);
        }

        void XunfeiRespondMsg(object _msg)
        {
            UnityEngine.Debug.LogError("发送弹幕 = " + _msg);
            if (_msg != null)
            {
                // The payload must be a string array whose second entry holds the recognised text;
                // the explicit cast throws InvalidCastException for any other non-null type.
                string[] cmds = (string[])_msg;
                if (cmds != null && cmds.Length > 1)
                {
                    if (!string.IsNullOrEmpty(cmds[1]))
                    {
                        UnityEngine.Debug.LogError("发送弹幕信息 = " + cmds[1]);
                        RoomModel.Instance.SendBarrage(cmds[1], (BarrageData bdata) =>
                        {
                            Debug.LogError("发送弹幕提示0 = " + bdata.Status);
                            // Status 1 counts as success; any other status is mapped to a tip and
                            // shown through the warning manager.
                            if (bdata.Status != 1)
                            {
                                string mesg = CodeToTip(bdata.Status);
                                Debug.LogError("发送弹幕提示 = " + mesg);
                                Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, mesg, 3);
                            }
                        });
                    }
                }
            }
        }

        public static long TimeStamp()
        {
            // The long cast binds to TotalSeconds, so elapsed time is cut to whole seconds before
            // multiplying: 1.7 s after the epoch gives 1000, and the last three digits are always
            // zero.
            return (long)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc))).TotalSeconds * 1000;
        }

        public static System.DateTime TimeStampToDateTime(long timeStamp)
        {
            // Treats the value as milliseconds after the Unix epoch and returns a UTC DateTime.
            System.DateTime time = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            return time.AddMilliseconds(timeStamp);
        }

        private string CodeToTip(int errCode)
        {
            // Unlisted codes keep this initial text, the same one used for -2005.
            string s = "您已经被禁言";
            switch (errCode)
            {

                case -1000:
                    s = "Access Denied!! 禁止访问";
                    break;

                case -1001:
                    s = "MOD Empty!模块为空";
                    break;

                case -1002:
                    s = "MOD NoExists!模块不存在";
                    break;

                case -1003:
                    s = "Sign Failed!签名验证失败";
                    break;

                case -1004:
                    s = "Sign Expired!签名过期";
                    break;

                case -1005:
                    s = "Log off! 日志功能已关闭";
                    break;

                case -1006:
                    s = "DB错误\t系统级错误";
                    break;

                case -2001:
                    s = "缺少参数";
                    break;

                case -2002:
                    s = "没有登陆";
                    break;

                case -2005:
                    s = "您已经被禁言";
                    break;

                case -2006:
                    s = "您发送的弹幕字数超过了200字";
                    break;

                case -2008:
                    s = "房间不存在";
                    break;

                case -2009:
                    s = "房间因为违规已被关闭";
                    break;

                case -2042:
                    s = "房间弹幕功能未开启";
                    break;

                case -2043:
                    s = "您已经被全平台永久禁言";
                    break;

                case -2044:
                    s = "弹幕包含敏感词";
                    break;
            }
            return s;
        }
    }
}
