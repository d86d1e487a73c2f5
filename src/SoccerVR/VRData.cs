/*
 * Holds one JSON container and two queues feeding it. The queue field serves pulls, review data
 * and direct enqueues, and lives from OnInitialize to OnUninitialize; pushQueue exists only
 * between StartPush and StopPush. Each pull request picks its provider by whether the local VRData
 * folder exists, and every provider gets the current URL parameter. The wait methods are
 * coroutines that yield each frame until their providers report success; the other methods read,
 * write or listen on the container by path.
 */
using System;
using System.Collections;
using System.IO;

namespace SoccerVR
{
    /// <summary>
    /// The match data: one path-addressed JSON tree ("Data/...") filled by pulls (the web service,
    /// or saved responses under PersistDataPath/VRData when that folder exists), by the review of
    /// pushes so far, and by live pushes; listeners of a path hear of every write to it.
    /// </summary>
    public class VRData : VRSingleton<VRData>
    {
        /// <summary>
        /// Used both as the review request's path and as the push provider's path.
        /// </summary>
        public const string ReviewPath = "Data/GameInformation/RealTime/Push";

        protected JsonDataContainer container;
        protected DataQueue queue;
        protected DataQueue pushQueue;
        /// <summary>
        /// Passed to every provider made after it is set; a null argument is stored as empty.
        /// </summary>
        protected string parameter = string.Empty;

        public string UrlParamater
        {
            get { return parameter; }
        }

        public override void OnInitialize()
        {
            container = new JsonDataContainer();
            queue = new DataQueue();
            queue.Init(container);
        }

        public override void OnUninitialize()
        {
            // Push is stopped first, so its queue is detached before the pull queue.
            StopPush();
            queue.Init(null);
        }

        public void SetURLParameter(string param)
        {
            parameter = param ?? string.Empty;
        }

        protected IDataProvider CreatePullProvider(string path)
        {
            // When the folder persistentDataPath/VRData exists, all pulls use the local provider.
            if (Directory.Exists(Path.Combine(VRPath.PersistDataPath, "VRData")))
                return new NORTAZOLocalPullProvider(queue, path, parameter);
            return new NORTAZOPullProvider(queue, path, parameter);
        }

        public IEnumerator WaitForPullData(params string[] paths)
        {
            int left = paths.Length;
            for (int i = 0; i < paths.Length; i++)
            {
                IDataProvider provider = CreatePullProvider(paths[i]);
                // Set before Send, so a success reported during Send is still counted. With no
                // paths, left starts at zero and the wait ends at once.
                provider.SucceedHandler = () => left--;
                provider.Send();
            }
            // Checked once per frame; the wait ends when every provider has reported success.
            while (left > 0)
                yield return null;
        }

        public IEnumerator WaitForReviewData()
        {
            bool done = false;
            IDataProvider provider = new NORTAZOReviewProvider(queue, ReviewPath, parameter);
            provider.SucceedHandler = () => done = true;
            provider.Send();
            while (!done)
                yield return null;
        }

        public void RefreshData(string path, Action onRefreshed)
        {
            IDataProvider provider = CreatePullProvider(path);
            provider.SucceedHandler = onRefreshed;
            provider.Send();
        }

        public void StartPush()
        {
            // A non-null pushQueue marks push as running, so a second StartPush does nothing.
            if (pushQueue != null)
                return;
            pushQueue = new DataQueue();
            // A separate queue into the same container lets StopPush cut off the push stream alone
            // while pulls keep working.
            pushQueue.Init(container);
            new NORTAZOPushProvider(pushQueue, ReviewPath, parameter);
            if (PluginManager.Plugin != null)
                PluginManager.Plugin.StartPersistenConnection();
            PollingManager polling = GetComponent<PollingManager>();
            if (polling == null)
                polling = gameObject.AddComponent<PollingManager>();
            // The polling component is added on first use and reused afterwards.
            polling.StartPolling();
        }

        public void StopPush()
        {
            if (pushQueue == null)
                return;
            // Detached from the container before being dropped.
            pushQueue.Init(null);
            pushQueue = null;
            if (PluginManager.Plugin != null)
                PluginManager.Plugin.StopPersistenConnection();
            PollingManager polling = GetComponent<PollingManager>();
            if (polling != null)
                polling.StopPolling();
        }

        public void EnqueueToContainer(Data data)
        {
            // A timestamp of -1 means apply immediately; any other value is queued under that
            // timestamp.
            if (data.timestamp == -1)
                queue.EnqueueNow(data);
            else
                queue.Enqueue(data, data.timestamp);
        }

        public void SetResultWithPaht(string path, string value)
        {
            container.SetWithPath(path, value);
        }

        public bool ExistWithPath(string path)
        {
            return container.ExistWithPath(path);
        }

        public object GetResultWithPath(string path)
        {
            return container.GetWithPath(path);
        }

        public int GetCountWithPath(string path)
        {
            return container.GetCountWithPath(path);
        }

        public void RegisterListener(string path, Action<string> listener)
        {
            container.GetMsgDispather().AddListener(path, listener);
        }

        public void UnregisterListener(string path, Action<string> listener)
        {
            container.GetMsgDispather().RemoveListner(path, listener);
        }
    }
}
