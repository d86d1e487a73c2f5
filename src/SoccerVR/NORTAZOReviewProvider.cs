/*
 * Fetches a batch of path-tagged entries from the HTTP server and applies each one to the queue's
 * container immediately. Send builds the URL from the base address, the target and the parameter.
 * A response with Code 200 and Msg "success" has its optional Data array unpacked by
 * ParseDataArray. Any other response, or an exception, shows an error dialog and calls
 * FailedHandler.
 */
using System.Collections.Generic;
using System.Text;
using SoccerVR.LitJson;

namespace SoccerVR
{
    /// <summary>
    /// 社区模式拉数据
    /// </summary>
    public class NORTAZOReviewProvider : IDataProvider
    {
        protected DataQueue queue;
        protected string requestTarget;

        protected string Parameter = "";

        public float Timeout = 30.0f;

        public NORTAZOReviewProvider(DataQueue q, string path, string parameter)
        {
            queue = q;
            requestTarget = path;
            Parameter = parameter;
        }

        public System.Action FailedHandler { get; set; }

        public System.Action SucceedHandler { get; set; }

        public void Send()
        {
            string url = RequestTarget();
            VRSingleton<HttpRequester>.Instance.AddRequest(url, OnSucceed, OnFailed);
        }

        private void OnFailed()
        {
            // The retry action is Send, so accepting the dialog repeats the whole request; the
            // button labels are left empty.
            VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.PullProviderError), Send, Back, string.Empty, string.Empty, GlobalUIIcon.Error);
            if (FailedHandler != null)
            {
                FailedHandler();
            }
        }

        private void OnSucceed(byte[] bytes)
        {
            try
            {
                string responseJson = Encoding.UTF8.GetString(bytes);
                var response = LitJson.JsonMapper.ToObject(responseJson);
                
                if ((int)response["Code"] == 200 && "success" == (string)response["Msg"])
                {
                    // A successful response without Data still counts as success and calls
                    // SucceedHandler with nothing applied.
                    if (response.Keys.Contains("Data"))
                    {
                        ParseDataArray(response["Data"]);
                    }
                   
                    if (SucceedHandler != null)
                    {
                        SucceedHandler();
                    }
                    
                }
                else
                {
                    OnFailed();
                }
            }
            catch (System.Exception e)
            {
                UnityEngine.Debug.LogException(e);
                OnFailed();
            }
        }

        /// <summary>
        /// 解析Array里面的Data数据
        /// </summary>
        /// <param name="arrayData"></param>
        private void ParseDataArray(JsonData arrayData)
        {
            for(int i = 0; i<arrayData.Count;++i)
            {
                var temp = arrayData[i];
                // Null entries in the array are skipped.
                if (temp == null)
                {
                    continue;
                }
                // Leading and trailing slashes are trimmed so the path starts with the model name,
                // e.g. "/Match/Score/" becomes "Match/Score".
                var path = temp["Path"].ToString().Trim(new[] { '/' });
                Data data = new Data()
                {
                    value = temp["Data"].ToJson(),
                    path = path,
                    timestamp = (long)temp["Ts"]
                };
                // Ts is kept on the entry, but each entry is applied at once and in array order,
                // so later entries for the same path overwrite earlier ones.
                queue.EnqueueNow(data);
            }
        }

        protected class MsgPacket
        {
            public int Code;
            public List<JsonData> Data;
            public string Msg;
        }

        protected string RequestTarget()
        {
            return VRHttp.BaseUrl + requestTarget + Parameter;
        }

        public void Back()
        {
            if (VRManager.Controller != null)
            {
                VRManager.Controller.OnClickBack();
            }
        }
    }
}
