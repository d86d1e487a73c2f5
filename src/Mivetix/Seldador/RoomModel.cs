/*
 * Holds the room the user last entered and connects it to HTTP calls and socket push events.
 * EnterRoomVideo must run first: its response becomes Current, and when that room has a message
 * service it opens a socket to host:port. SendBarrage posts through the signed request helper and
 * does nothing while Current or its message service is null. The listener methods wrap
 * SocketManager callbacks so that raw JSON arrives as typed data objects, and ExitRoom closes the
 * socket.
 */
using System;
using SolteDor;
using LitJson;
using UnityEngine;

namespace Mivetix.Seldador {
    public class RoomModel {
        private static RoomModel _instance;
        /// <summary>
        /// Replaced on every EnterRoomVideo response; it stays null until the first one arrives and
        /// is not cleared by ExitRoom.
        /// </summary>
        private RoomData _currentRoom;
        /// <summary>
        /// Only the latest callback is kept. Every push handler registered by OnBarrageReceive
        /// reads this field at delivery time, so a second registration redirects the earlier
        /// handlers too.
        /// </summary>
        private Action<BarrageData> _onBarrageReceive;

        //管理员弹幕
        public AdminTopBarrage mAdminTopDanmu = null;

        public RoomModel() {
        }

        public RoomData Current { get { return _currentRoom; } }
        public static RoomModel Instance {
            get {
                if (_instance == null) {
                    _instance = new RoomModel();
                }
                return _instance;
            }
        }

        public void SendBarrage(string text, Action<BarrageData> callback) {
            // Returns without calling callback when no room has been entered or the room has no
            // message service.
            if (_currentRoom == null || _currentRoom.MsgService == null) {
                return;
            }
            JSONObject jsonBarrage = new JSONObject();
            jsonBarrage.AddField("roomid", _currentRoom.RoomD.RoomId);
            jsonBarrage.AddField("message", text);
            jsonBarrage.AddField("timestamp", UtilityMethods.TimeStamp().ToString());
            jsonBarrage.AddField("systemname", "windows");
            jsonBarrage.AddField("systemver", "100");
            jsonBarrage.AddField("appname", "test");
            jsonBarrage.AddField("appver", "ggg");
            jsonBarrage.AddField("appvercode", "1.0.2");

            // callback runs only once the server answers, and receives that response parsed as a
            // BarrageData.
            GuangHttpRequest.Instance.ReuqestOnPostWithSign("room/danmaku", jsonBarrage, (LitJson.JsonData jd) => {
                BarrageData barrage = new BarrageData();
                barrage.ParseJson(jd);
                if (callback != null) {
                    callback(barrage);
                }
            });

        }



        public void OnUserBannedReceive(Action<UserBannerData> cb) {
            SocketManager.Instance.OnUserBannedListener((jd) => {
                UserBannerData ub = new UserBannerData();
                ub.ParseJson(jd);
                cb(ub);
            });
        }

        //接受到普通弹幕
        public void OnBarrageReceive(Action<BarrageData> callback) {
            _onBarrageReceive = callback;
            // The admin flag picks the type: admin pushes become AdminTopBarrage, a BarrageData
            // subtype, so receivers can tell them apart by runtime type.
            SocketManager.Instance.OnPush("danmaku", (admin, jd) => {
                BarrageData data = null;
                if (admin) {
                    data = new AdminTopBarrage();
                } else {
                    data = new BarrageData();
                }
                data.ParseJson(jd);
                Debug.Log("onreceive" + data.Message);
                if (_onBarrageReceive != null) {
                    _onBarrageReceive(data);
                }
            });
        }

        /// <summary>
        /// 关闭直播通知
        /// </summary>
        public void DisNotice(Action<string> callBack) {
            SocketManager.Instance.OnDisNotice((data) => {
                // Only the roomid string reaches callBack, or "" when the field is missing.
                callBack(data.GetValue("roomid", ""));
            });
        }
        public void OnRemoveBarrageReseive() {
            SocketManager.Instance.RemoveDanmuListener();
        }

        private string GetSystemString() {
            return "ios";
        }

        public void EnterRoomVideo(string sid, string title, Action callback) {

            JSONObject rObj = new JSONObject();
            rObj.AddField("type", "video");
            rObj.AddField("sid", sid);
            rObj.AddField("title", title);
            rObj.AddField("timestamp", UtilityMethods.TimeStamp().ToString());
            rObj.AddField("systemname", "windows");
            rObj.AddField("systemver", "100");
            rObj.AddField("appname", "test");
            rObj.AddField("appver", "ggg");
            rObj.AddField("appvercode", "1.0.2");


            // callback runs before ConnectSocketIO is called, so code in it sees Current set but
            // the socket connect has not yet been started.
            GuangHttpRequest.Instance.RequestOnGetWithSign("room/comein", rObj, (JsonData jd) => {
                Debug.Log(LitJson.JsonMapper.ToJson(jd));
                _currentRoom = new RoomData();
                _currentRoom.ParseJson(jd);
                if (callback != null) {
                    callback();
                }
                // The address is built as host:port; for example, Host h and Port 3000 give
                // "h:3000".
                if (_currentRoom.MsgService != null)
                    SocketManager.Instance.ConnectSocketIO(_currentRoom.MsgService.Host + ":" + _currentRoom.MsgService.Port);
            });
        }

        public void ExitRoom() {
            // Only the socket is closed; Current keeps the old room.
            SocketManager.Instance.DisconnectSocketIO(false);
        }
    }
}
