// Stand-in for Socket.IO for Unity: the SocketIOComponent, handing on to the SocketIOClient package; events reach the listeners in Update, on the main thread.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using SocketIOClient.Common;
using UnityEngine;

namespace SocketIO
{
    public class SocketIOComponent : MonoBehaviour
    {
        public string url;
        public bool autoConnect = true;
        public string sid { get; set; }

        private readonly Dictionary<string, List<Action<SocketIOEvent>>> handlers = new Dictionary<string, List<Action<SocketIOEvent>>>();
        private readonly Queue<SocketIOEvent> eventQueue = new Queue<SocketIOEvent>();
        private SocketIOClient.SocketIO socket;
        private CancellationTokenSource connecting;

        public void Start()
        {
            if (autoConnect) { Connect(); }
        }

        public void Update()
        {
            while (true)
            {
                SocketIOEvent ev;
                lock (eventQueue)
                {
                    if (eventQueue.Count == 0) { break; }
                    ev = eventQueue.Dequeue();
                }
                List<Action<SocketIOEvent>> list;
                if (!handlers.TryGetValue(ev.name, out list)) { continue; }
                foreach (Action<SocketIOEvent> handler in list.ToArray())
                {
                    try { handler(ev); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        public void OnDestroy()
        {
            Close();
        }

        public void Connect()
        {
            Close();
            Uri uri = new Uri(url);
            SocketIOClient.SocketIO s = new SocketIOClient.SocketIO(new Uri((uri.Scheme == "wss" ? "https://" : "http://") + uri.Authority), new SocketIOClient.SocketIOOptions
            {
                Path = uri.AbsolutePath.TrimEnd('/'),
                EIO = EngineIO.V4,
                Transport = TransportProtocol.WebSocket
            });
            s.OnConnected += (sender, e) => { sid = s.Id; EmitEvent("open", null); };
            s.OnError += (sender, message) => EmitError(message);
            s.OnAny((name, context) =>
            {
                JSONObject args = new JSONObject(context.RawText);
                EmitEvent(name, args.list.Count > 1 ? args.list[1] : null);
                return System.Threading.Tasks.Task.CompletedTask;
            });
            socket = s;
            connecting = new CancellationTokenSource();
            s.ConnectAsync(connecting.Token).ContinueWith(t => EmitError(t.Exception.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);
        }

        public void Close()
        {
            if (socket == null) { return; }
            SocketIOClient.SocketIO s = socket;
            socket = null;
            sid = null;
            connecting.Cancel();
            // Closing here queues no "close" event for the listeners. The Socket.IO for Unity
            // component emits "close" when its WebSocket shuts.
            s.DisconnectAsync().ContinueWith(t => s.Dispose());
        }

        public void On(string ev, Action<SocketIOEvent> callback)
        {
            if (!handlers.ContainsKey(ev)) { handlers[ev] = new List<Action<SocketIOEvent>>(); }
            handlers[ev].Add(callback);
        }

        public void Off(string ev, Action<SocketIOEvent> callback)
        {
            List<Action<SocketIOEvent>> list;
            if (handlers.TryGetValue(ev, out list)) { list.Remove(callback); }
        }

        public void Emit(string ev, JSONObject data)
        {
            if (socket == null || !socket.Connected)
            {
                Debug.LogWarning("SocketIO: not connected, \"" + ev + "\" not sent");
                return;
            }
            using (JsonDocument document = JsonDocument.Parse(data.ToString()))
            {
                socket.EmitAsync(ev, new object[] { document.RootElement.Clone() });
            }
        }

        private void EmitEvent(string name, JSONObject data)
        {
            lock (eventQueue) { eventQueue.Enqueue(new SocketIOEvent(name, data)); }
        }

        private void EmitError(string message)
        {
            JSONObject data = new JSONObject();
            data.AddField("message", message);
            EmitEvent("error", data);
        }
    }
}
