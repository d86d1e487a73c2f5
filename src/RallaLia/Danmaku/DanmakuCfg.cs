/*
 * Holds the settings for one live-comment session: service URL, client mode, the credentials sent
 * with each post, and the room and sender fields that the sender and poller copy out.
 */
using UnityEngine;
using LitJson;
using System.Text;
using System;

namespace RallaLia.Danmaku
{
    public class DanmakuCfg
    {
        public string url;
        public string mode;
        public string access_token;
        public string device_id;

        public string mwid;
        public string sid;
        public string title;
        public string nickname;
        public string avatar;
        public float interval;

        /// <summary>
        /// Kept out of JSON so ToString does not try to serialize the delegate.
        /// </summary>
        [JsonIgnore]
        public Action<string, bool> onMessageDanmaku;
        public Vector3 location;

        public DanmakuCfg()
        {
            url = HttpUrlDef.Instance.DanmakuUrl;
            mode = "vr";
            // Default poll delay in seconds; the controller later overwrites it with the server's
            // refresh value.
            interval = 10.0f;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("DanmakuCfg Filed Info::");
            builder.Append(JsonMapper.ToJson(this));
            return builder.ToString();
        }
    }
}
