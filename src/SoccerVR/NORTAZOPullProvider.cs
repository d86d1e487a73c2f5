/*
 * Requests one data path from the HTTP server and applies the response's Data member to the
 * queue's container immediately. A response counts only when Code is 200 and Msg is "success".
 * Anything else, including a decode or parse exception, goes through OnFailed. OnFailed shows an
 * error dialog offering to retry the same request or go back, then calls FailedHandler.
 */
using System;
using System.Text;

namespace SoccerVR
{
    public class NORTAZOPullProvider : IDataProvider
    {
        protected DataQueue queue;

        protected string dataPath;
        protected string parameter;

        public NORTAZOPullProvider(DataQueue q, string path, string para="")
        {
            queue = q;
            dataPath = path;
            parameter = para;
        }

        private string RequestUrl()
        {
            // This is plain concatenation: the parameter text is appended directly after the path
            // with no separator added.
            return VRHttp.BaseUrl + dataPath + parameter;
        }

        private void OnFailed()
        {
            // Retry is wired to Send, so accepting it reissues the identical request and can
            // trigger this dialog again.
            VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.PullProviderError), Send, Back, Localization.Get(R.Lang.Retry), Localization.Get(R.Lang.Back), GlobalUIIcon.Error);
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
                if ((int) response["Code"] == 200 && "success" == (string) response["Msg"])
                {
                    Data data = new Data
                    {
                        path = dataPath,
                        value = response["Data"].ToJson(),
                        timestamp = 0
                    };
                    // The path is the one requested, not one taken from the response.
                    queue.EnqueueNow(data);
                    if (SucceedHandler != null)
                        SucceedHandler();
                }
                else
                {
                    OnFailed();
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
                OnFailed();
            }
        }

        public System.Action SucceedHandler { get; set; }

        public System.Action FailedHandler { get; set; }

        public void Send()
        {
            string url = RequestUrl();
            VRSingleton<HttpRequester>.Instance.AddRequest(url, OnSucceed, OnFailed);
        }

        public void Back()
        {
            // Does nothing when no controller is active.
            if (VRManager.Controller != null)
            {
                VRManager.Controller.OnClickBack();
            }
        }
    }
}
