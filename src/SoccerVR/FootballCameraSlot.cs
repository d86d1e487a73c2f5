/*
 * Holds the scene's list of camera slots, read from the initial game information, and tracks which
 * slot is current. The slots load on attach if the list is empty, and load again whenever the
 * initial data path changes, after which ON_REFRESH_SLOTS is dispatched. SwithSlot moves the
 * current slot into the previous one inside a single shared args object and dispatches the slot
 * switch event. All lookups scan the list and return the first match.
 */
using SoccerVR.LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    ///<summary>
    ///管理视角列表
    ///</summary>
    public class FootballCameraSlot : ISceneWidget<SceneFootball>
    {
        public const string ON_REFRESH_SLOTS = "on_refresh_slots";
        protected List<CameraSlot> slots = new List<CameraSlot>();
        /// <summary>
        /// The same instance is reused for every switch, so listeners always receive it; cur is the
        /// active slot and lst the one before it.
        /// </summary>
        protected Event_OnSwitchArgs msg = new Event_OnSwitchArgs();
        /// <summary>
        /// Reported by CurVisualBackground until the first switch.
        /// </summary>
        protected static readonly VisualBackgroundType DefaultSlot = VisualBackgroundType.Public;

        public override void OnAttach()
        {
            // Loads only if nothing has filled the list yet; the listener below handles later
            // updates.
            if (slots.Count == 0)
            {
                var dataJson = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/Initial/CameraSlot").ToString();
                slots = JsonMapper.ToObject<List<CameraSlot>>(dataJson);
            }
            VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/Initial", OnReceiveData);
        }

        public override void OnDetach()
        {
            VRSingleton<VRData>.Instance.UnregisterListener("Data/GameInformation/Initial", OnReceiveData);
        }

        void OnReceiveData(string s)
        {
            var dataJson = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/Initial/CameraSlot").ToString();
            slots = JsonMapper.ToObject<List<CameraSlot>>(dataJson);
            CurScene.Events.DispathMsg(ON_REFRESH_SLOTS, null);
        }

        public void GotoSlotEvent(object obj)
        {
            if (obj is VisualBackgroundType)
            {
                SwithSlot((VisualBackgroundType)obj);
            }
        }


        /// <summary>
        /// Returns the first slot whose Name matches, or null.
        /// </summary>
        public CameraSlot GetSlotByName(string Name)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].Name == Name)
                    return slots[i];
            }
            return null;
        }

        /// <summary>
        /// Returns the first match, so if two slots share a type the later one is never chosen.
        /// </summary>
        public CameraSlot GetSlot(VisualBackgroundType type)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].VisualBackgroundType == type)
                    return slots[i];
            }
            return null;
        }
        public bool ExistSlots(VisualBackgroundType type)
        {
            for (int i = 0; i < slots.Count; i++)
            {
                if (slots[i].VisualBackgroundType == type)
                    return true;
            }
            return false;
        }
        public void SwithSlot(VisualBackgroundType type)
        {
            // A switch to the type already current is refused with a log, so listeners never
            // receive lst and cur of the same type.
            if (msg.cur != null && msg.cur.VisualBackgroundType == type)
            {
                Debug.LogError("Now this is in the camera slot");
                return;
            }
            if (!ExistSlots(type))
            {
                Debug.LogErrorFormat("Scene doesn't exist slot:{0}", type);
                return;
            }
            // The order matters: lst has to take the old cur before cur is replaced.
            msg.lst = msg.cur;
            msg.cur = GetSlot(type);
            SceneManager.CurScene.Events.DispathMsg(SceneFootball.Event_OnSlotSwitch, msg);
        }

        public CameraSlot GetCurCameraSlot()
        {
            return msg.cur;
        }

        /// <summary>
        /// Keeps only Public slots, sends the refresh notice and switches to Public, then asks
        /// VRData to refresh the initial data path that this class listens to.
        /// </summary>
        public void RefreshCameraSlots()
        {
            //1除去其他剩下公共操作
            slots.RemoveAll(s => s.VisualBackgroundType != VisualBackgroundType.Public);
            //2刷新
            CurScene.Events.DispathMsg(ON_REFRESH_SLOTS, null);
            // If the current slot is already Public, SwithSlot only logs and sends no switch
            // event.
            CurScene.CameraSlot.SwithSlot(SoccerVR.VisualBackgroundType.Public);
            //刷新视频流
            VRSingleton<VRData>.Instance.RefreshData("Data/GameInformation/Initial", null);
        }

        public VisualBackgroundType CurVisualBackground
        {
            get
            {
                if (msg == null || msg.cur == null)
                    return DefaultSlot;
                return msg.cur.VisualBackgroundType;
            }
        }
    }
}
