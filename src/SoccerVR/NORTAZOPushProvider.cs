/*
 * Receives server push messages through the plugin dispatcher and turns each one into a Data entry
 * for the queue. The constructor subscribes to the persistent-connection receive event.
 * OnReceiveMsg extracts Path, Ts and Data from msg_data.business_data. OnEnqueueMessage then
 * either applies the entry now or queues it until DataQueue.Tick passes its timestamp.
 */
using System.Collections.Generic;
using UnityEngine;
using RallaLia;

namespace SoccerVR
{
    public class NORTAZOPushProvider : IDataProvider
    {

        protected DataQueue queue;

        protected static string Tag = "PersistConnection";


        public NORTAZOPushProvider(DataQueue q, string path, string param = "")
        {
            queue = q;
            // Each instance adds its own listeners when constructed. The path and param arguments
            // are not used.
            PluginManager.Dispather.AddListener(Tag + "OnReceive", OnReceiveMsg);
            PluginManager.Dispather.AddListener(Tag + "GetAccountId", GetAccountID);
        }

        public System.Action SucceedHandler { get; set; }

        public System.Action FailedHandler { get; set; }

        public void Send()
        {
        }

        /// <summary>
        /// 接收到消息并写入队列
        /// </summary>
        /// <param name="_data"></param>
        public void OnEnqueueMessage(Data _data)
        {
            // In debug builds every message is applied at once and its timestamp is ignored.
            if (VRApplication.IsDebug)
            {
                queue.EnqueueNow(_data);
            }
            else
            {
                // A timestamp of -1 marks data to apply immediately. Any other value waits in the
                // queue until a tick time exceeds it.
                if (_data.timestamp == -1)
                {
                    queue.EnqueueNow(_data);
                }
                else
                {
                    queue.Enqueue(_data, _data.timestamp);
                }
            }
        }
        
        /// <summary>
        /// 处理收到的Push数据
        /// </summary>
        /// <param name="str">json string</param>
        private void OnReceiveMsg(string str)
        {
            UnityEngine.Debug.LogFormat("Push Provider On Receive, data: {0}", str);
            try
            {
                var push = LitJson.JsonMapper.ToObject(str);
                push = push["msg_data"]["business_data"];
                var path = push["Path"].ToString();
                Data signal = new Data();
                var timestampdata = push["Ts"].ToString();
                // Ts is read through its string form, so a numeric or string JSON value both
                // parse. A non-numeric value throws and lands in the handlers below.
                var timestamp = long.Parse(timestampdata);
                signal.timestamp = timestamp;
                var msgData = push["Data"];
                // A string payload is kept raw rather than JSON-quoted, so the container later
                // parses it as JSON or as a scalar.
                if (msgData.IsString)
                {
                    signal.value = msgData.ToString();
                }
                else
                {
                    signal.value = msgData.ToJson();
                }
                signal.path = path;
                Debug.Log("OnReceiveMsg   " + signal.value + " " + signal.path);
                OnEnqueueMessage(signal);
            }
            catch (KeyNotFoundException ex)
            {
                // Both handlers log the raw message and then rethrow to the dispatcher.
                UnityEngine.Debug.LogErrorFormat("Unable to find the key from /n {0} /nJson String. /n Message: {1} /n stace trace : {2}", str, ex.Message, ex.StackTrace);
                throw ex;
            }
            catch (System.Exception ex)
            {
                UnityEngine.Debug.LogErrorFormat("Json Containor got error, Message: {0} /n stace trace : {1}", ex.Message, ex.StackTrace);
                throw ex;
            }
        }

        /// <summary>
        /// 得到AccountID，可以作为一个Model的数据返回
        /// </summary>
        /// <param name="Info"></param>
        private void GetAccountID(string Info)
        {
        }
    }
}
