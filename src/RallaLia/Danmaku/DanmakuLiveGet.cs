/*
 * Polls one room's live comment list over HTTP GET and turns the JSON reply into comment objects.
 * Configuration builds the URL from the base URL and room id and seeds the refresh delay. Decode
 * reads the server's next refresh delay, drops gagged entries, sorts the rest by time and hands
 * them to OnDataReceived.
 */
using LitJson;
using System;
using System.Collections.Generic;
using RallaLia.Http;

namespace RallaLia.Danmaku
{
    public class DanmakuLiveGet : HttpBase
    {
        DanmakuCfg config;
        public Action<List<DanmakuReceiveData>> OnDataReceived;

        public float refreshTimestamp { get; private set; }

        public DanmakuLiveGet()
        {
            Method = "GET";
        }

        public void Configuration(DanmakuCfg config)
        {
            this.config = config;
            refreshTimestamp = config.interval;
            url = string.Format("{0}/comment/live/{1}", config.url, config.sid);
        }

        public override void Encode()
        {
            base.Encode();
        }

        public override void Decode(string stringCode)
        {
            // Without a listener the body is not parsed, so refreshTimestamp also keeps its
            // previous value.
            if (OnDataReceived == null)
                return;
            JsonData jsonData = JsonMapper.ToObject(stringCode);
            JsonData danamkuData = jsonData["data"];
            // The server sends milliseconds; dividing by 1000f gives seconds for Invoke, so 3000
            // becomes 3.0.
            refreshTimestamp = (int)(danamkuData["refreshTimestamp"]) / 1000.0f;
            JsonData comments = danamkuData["comment_data"];
            if (comments.Count > 0)
            {
                List<DanmakuReceiveData> messages = new List<DanmakuReceiveData>();
                for (int i = 0; i < comments.Count; i++)
                {
                    DanmakuReceiveData data = new DanmakuReceiveData();
                    data.Setup(comments[i]);
                    if (!data.isGag)
                        messages.Add(data);
                }
                if (messages.Count > 0)
                {
                    // Oldest first, ordered by the numeric time field.
                    messages.Sort(delegate (DanmakuReceiveData d1, DanmakuReceiveData d2)
                    {
                        return d1.time.CompareTo(d2.time);
                    });
                    OnDataReceived(messages);
                }
            }
        }
    }
}
