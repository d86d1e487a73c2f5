/*
 * Wraps the SocketIOComponent on the same GameObject so callers can connect by host, send packets
 * and register event listeners. Awake clears the url, turns off auto-connect and hooks the open
 * and error events. Connect builds the full websocket url and connects. Close acts only while a
 * url is set, then clears it, so the url doubles as the connected flag. A "login" listener is not
 * put on the socket; it is kept aside and run from the open handler once a session id exists.
 */
using UnityEngine;
using System;
using SocketIO;

namespace SolteDor.Network
{
    [RequireComponent(typeof(SocketIOComponent))]
    public class SocketService : MonoBehaviour
    {
        private SocketIOComponent socketIO;
        private Action<SocketIOEvent> onLoginEvent;

        private void Awake()
        {
            socketIO = GetComponent<SocketIOComponent>();
            // A null url is what Close checks; with autoConnect off, nothing connects until
            // Connect supplies a host.
            socketIO.url = null;
            socketIO.autoConnect = false;

            // default event handlers
            socketIO.On("open", onOpenEvent);
            socketIO.On("error", OnErrorEvent);
        }

        public void Connect(string url)
        {
			socketIO.url = String.Format("ws://{0}/socket.io/?EIO=4&transport=websocket", url);
			socketIO.Connect ();
			Debug.Log("SocketIO url: " + socketIO.url);
        }

        public void Close()
        {
            if (socketIO.url != null)
            {
                socketIO.Close();
                socketIO.url = null;
            }
        }

        public void AddListener(string ev, Action<SocketIOEvent> callback)
        {
            // Only one login callback is held; a second call replaces the first.
            if (ev.CompareTo("login") == 0)
            {
                onLoginEvent = callback;
            }
            else
            {
                socketIO.On(ev, callback);
            }
        }

        public void RemoveListener(string ev, Action<SocketIOEvent> callback)
        {
            // The onLoginEvent field is not touched here, since login callbacks never go through
            // socketIO.On.
            socketIO.Off(ev, callback);
        }

        public void EmitPacket(string ev, JSONObject data)
        {
            socketIO.Emit(ev, data);
        }

        private void onOpenEvent(SocketIOEvent e)
        {
            // The login callback waits for the server-assigned session id.
            if (!string.IsNullOrEmpty(socketIO.sid))
            {
                print("onOpenEvent: " + socketIO.sid);

                if (onLoginEvent != null)
                {
                    onLoginEvent(e);
                }
            }
        }

        private void OnErrorEvent(SocketIOEvent e)
        {
            Debug.LogWarning("SocketIO error: " + e.data["message"]);
        }


    }
}
