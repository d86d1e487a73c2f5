/*
 * Posts one comment to the room over HTTP and, on success, reports it back as a receive-style
 * object so the poster's own text can be shown at once. Configuration must run before Send: it
 * builds a reusable send packet and echo object from the config and sets the post URL. Send fills
 * in the text and starts the request, Encode adds the mode, JSON packet and credentials as
 * parameters, Decode echoes the text, and OnRequestFailed shows a warning.
 */
using UnityEngine;
using RallaLia.Http;

namespace RallaLia.Danmaku
{
    public class DanmakuLiveSend : HttpBase
    {
        DanmakuCfg config;
        DanmakuSendData danmakuPacket;
        DanmakuReceiveData receiveData;

        public System.Action<DanmakuReceiveData> OnDataSended;

        public DanmakuLiveSend()
        {
            Method = "GET";
        }

        public void Configuration(DanmakuCfg _config)
        {
            config = _config;
            // Unescaping first and escaping once for the packet keeps an already escaped avatar
            // URL from being escaped twice; config and the echo copy keep the plain form.
            config.avatar = WWW.UnEscapeURL(_config.avatar);
            danmakuPacket = new DanmakuSendData();
            danmakuPacket.mwid = config.mwid;
            danmakuPacket.sid = config.sid;
            danmakuPacket.title = config.title;
            danmakuPacket.nickname = config.nickname;
            danmakuPacket.avatar = WWW.EscapeURL(config.avatar);
            receiveData = new DanmakuReceiveData();
            receiveData.mwid = config.mwid;
            receiveData.sid = config.sid;
            receiveData.nickname = config.nickname;
            receiveData.avatar = config.avatar;
            url = string.Format("{0}/comment/dmpost", config.url);
        }

        public bool Send(string comments, bool showWaiting = false)
        {
            if (string.IsNullOrEmpty(comments))
                return false;
            // Without both credentials the post is refused with a warning and false.
            if (string.IsNullOrEmpty(config.access_token) || string.IsNullOrEmpty(config.device_id))
            {
                Debug.LogWarningFormat("------> DanmakuLiveSend.Send: access_token ({0}), device_id ({1})", config.access_token ?? "null", config.device_id ?? "null");
                return false;
            }
            danmakuPacket.comments = comments;
            return SendRequest(showWaiting);
        }

        public override void Encode()
        {
            m_sendHashData.Clear();
            m_sendHashData.Add("mode", config.mode);
            m_sendHashData.Add("data", danmakuPacket.ToString());
            m_sendHashData.Add("access_token", config.access_token);
            m_sendHashData.Add("device_id", config.device_id);
            base.Encode();
        }

        public override void Decode(string stringCode)
        {
            if (OnDataSended != null)
            {
                // The response body is not read; the same echo object is passed each time with its
                // text replaced by the last sent comment.
                receiveData.comments = danmakuPacket.comments;
                OnDataSended(receiveData);
            }
        }

        public override void OnRequestFailed(int status)
        {
            base.OnRequestFailed(status);
            string tip;
            // Statuses -1, -2 and -3 get specific tips; any other status gets a generic one.
            switch (status)
            {
                case -1:
                    tip = "操作频繁";
                    break;
                case -2:
                    tip = "内容不合法有敏感词";
                    break;
                case -3:
                    tip = "被禁言";
                    break;
                default:
                    tip = "出错";
                    break;
            }
            Debug.Log(tip);
            Warn.UIWarnning.Show(tip, null, 1);
        }
    }
}
