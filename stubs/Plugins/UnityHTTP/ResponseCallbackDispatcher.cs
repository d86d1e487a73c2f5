// Stand-in for UnityHTTP: runs the callbacks of finished requests on the main thread, in Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityHTTP
{
    public class ResponseCallbackDispatcher : MonoBehaviour
    {
        private static ResponseCallbackDispatcher singleton;
        private readonly Queue<KeyValuePair<Request, Action<Request>>> requests = new Queue<KeyValuePair<Request, Action<Request>>>();

        public static ResponseCallbackDispatcher Init()
        {
            if (singleton == null)
            {
                GameObject go = new GameObject("__Response Callback Dispatcher");
                DontDestroyOnLoad(go);
                singleton = go.AddComponent<ResponseCallbackDispatcher>();
            }
            return singleton;
        }

        public void Enqueue(Request request, Action<Request> callback)
        {
            lock (requests) requests.Enqueue(new KeyValuePair<Request, Action<Request>>(request, callback));
        }

        void Update()
        {
            while (true)
            {
                KeyValuePair<Request, Action<Request>> done;
                lock (requests)
                {
                    if (requests.Count == 0) return;
                    done = requests.Dequeue();
                }
                if (done.Key.exception != null)
                    Debug.LogWarning(done.Key.logPrefix + " " + done.Key.uri + ": " + done.Key.exception.Message);
                if (done.Value != null)
                    done.Value(done.Key);
            }
        }
    }
}
