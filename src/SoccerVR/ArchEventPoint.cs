/*
 * Defines the pushed match-event records and the parts that carry them to the arc windows.
 * ArchLineEventHandler listens on two VRData paths, maps each JSON push to a RefereeInfo or
 * ScoreInfo, sends it to the host or visitor dispatcher by team and keeps it in EventList so
 * windows built later can replay it. PreInit must run before pushes arrive, since it creates
 * EventList and registers the listeners, and Init fills TeamsName, which CheckHost needs to sort
 * events. ArchLineHoverHandler forwards pointer events to registered conditions, optionally only
 * when the hit falls in a ring band, and ArchEventPointData holds each marker's placement state.
 */
using SoccerVR.LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace SoccerVR
{
    /// <summary>
    /// Fields shared by every push; JsonMapper fills them from the pushed JSON by field name.
    /// </summary>
    public class PushInfo
    {
        public string Player;
        public string Number;
        public string Team;
        /// <summary>
        /// Shown as text on markers, and read as minutes:seconds by the arc window in review mode.
        /// </summary>
        public string MatchTime;
    }

    public class RefereeInfo : PushInfo
    {
        /// <summary>
        /// Raw referee action; the arc window checks its keys Penalty, CardGiven and PlayerExchange
        /// and reads details from their values.
        /// </summary>
        public JsonData Action;

        /// <summary>
        /// Two pushes are equal when player, number and action text match; Team and MatchTime are
        /// ignored, so a repeat of the same action by the same player replaces the earlier
        /// EventList entry instead of adding one.
        /// </summary>
        public override bool Equals(object obj)
        {
            RefereeInfo info = null;
            info = obj as RefereeInfo;
            if (info == null)
            {
                return false;
            }  
            // GetHashCode uses player and number, so dictionary lookups by this equality find equal
            // entries.
            return info.Player == this.Player &&
                info.Number == this.Number &&
                info.Action.ToString() == this.Action.ToString();
        }

        public override int GetHashCode()
        {
            // A null player or number hashes like an empty string, so missing fields do not throw
            // here.
            return (Player ?? "").GetHashCode() ^ (Number ?? "").GetHashCode();
        }
    }

    public class ScoreInfo : PushInfo
    {
        /// <summary>
        /// Score array; the arc window shows element 0 as the host score and element 1 as the
        /// visitor score.
        /// </summary>
        public JsonData Score;

        /// <summary>
        /// Same rule as RefereeInfo, comparing the score text in place of the action.
        /// </summary>
        public override bool Equals(object obj)
        {
            ScoreInfo info = null;
            info = obj as ScoreInfo;
            if (info == null)
            {
                return false;
            }
            return info.Player == this.Player &&
                info.Number == this.Number &&
                info.Score.ToString() == this.Score.ToString();
        }

        public override int GetHashCode()
        {
            return (Player ?? "").GetHashCode() ^ (Number ?? "").GetHashCode();
        }
    }

    public class ArchLineEventHandler : ISceneWidget<SceneFootball>
    {
        public enum EventType
        {
            Score,
            Yellow_card,
            Red_card,
            Red_Yellow_card,
            FreeKick,
            Exchange
        }
        /// <summary>
        /// These strings serve both as the VRData listener paths and as the message keys on both
        /// dispatchers, so windows subscribe with the same strings.
        /// </summary>
        public readonly string RefreePath = "Data/GameInformation/RealTime/Push/Referee";
        public readonly string ScorePath = "Data/GameInformation/RealTime/Push/GameScore";
        /// <summary>
        /// Index 0 holds the host name and index 1 the visitor name; Init fills it.
        /// </summary>
        public List<string> TeamsName = new List<string>();

        /// <summary>
        /// Every push received, keyed by the equality rule above and mapped to the path it came
        /// from, so a replay can tell referee events from score events.
        /// </summary>
        public Dictionary<PushInfo, string> EventList { get; protected set; }

        /// <summary>
        /// Unix time in milliseconds held as a TimeSpan; elapsed live time is measured from it.
        /// </summary>
        public TimeSpan MatchStartTime;
        /// <summary>
        /// Receives pushes for the host team; the visitor dispatcher receives all others.
        /// </summary>
        public MsgDispather<PushInfo> HostEventDispatcher = new MsgDispather<PushInfo>("");
        public MsgDispather<PushInfo> VistorEventDispatcher = new MsgDispather<PushInfo>("");

        public LivingStatus LiveingStates { get { return this.CurScene.Status; } }

        /// <summary>
        /// Stops the VRData callbacks registered in PreInit.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            if (null != VRSingleton<VRData>.Instance)
            {
                VRSingleton<VRData>.Instance.UnregisterListener(RefreePath, OnUpdateRefreeData);
                VRSingleton<VRData>.Instance.UnregisterListener(ScorePath, OnUpdateGameScore);
            }
        }

        public void PreInit()
        {
            EventList = new Dictionary<PushInfo, string>();

            if (null != VRSingleton<VRData>.Instance)
            {
                VRSingleton<VRData>.Instance.RegisterListener(RefreePath, OnUpdateRefreeData);
                VRSingleton<VRData>.Instance.RegisterListener(ScorePath, OnUpdateGameScore);
            }
        }

        public void Init()
        {
            // A missing name yields null, which is still added so the host stays at index 0 and
            // the visitor at index 1.
            string teamNameHost = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/0/Name")?.ToString();
            string teamNameVistor = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/1/Name")?.ToString();

            TeamsName.Add(teamNameHost);
            TeamsName.Add(teamNameVistor);
            object startTime = null;
            // A failing start-time lookup is ignored and treated like a missing value.
            try
            {
                startTime = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/Initial/LiveStartTime");
            }
            catch (Exception)
            {

            }
            // The stored value is parsed as Unix milliseconds. Only a positive value is used;
            // otherwise the start is taken as the local time of this call.
            if(startTime != null)
            {
                var startTimeUnixMilliSec = long.Parse(startTime.ToString());

                if(startTimeUnixMilliSec > 0)
                {
                    MatchStartTime = TimeSpan.FromMilliseconds(startTimeUnixMilliSec);
                    return;
                }
            }
            
            MatchStartTime = TimeSpan.FromMilliseconds(TimerExecutor.GetNowLocalUnixTime());
        }

        /// <summary>
        /// Reads the JSON text at the path, maps it to a RefereeInfo and routes it. The push is
        /// dispatched before it is stored, so listeners see it before it is in EventList, and any
        /// team name other than TeamsName[0] goes to the visitor side.
        /// </summary>
        private void OnUpdateRefreeData(string dataPath)
        {
            var dataObj = VRSingleton<VRData>.Instance.GetResultWithPath(dataPath).ToString();

            if (dataObj != null)
            {
                var result = JsonMapper.ToObject<RefereeInfo>(dataObj);

                if(CheckHost(result.Team))
                    HostEventDispatcher.DispathMsg(RefreePath, result);
                else
                    VistorEventDispatcher.DispathMsg(RefreePath, result);

                // Indexer assignment: an equal earlier push is overwritten, not duplicated.
                EventList[result] = dataPath;
            }
        }

        /// <summary>
        /// Same flow as the referee handler, for GameScore pushes.
        /// </summary>
        private void OnUpdateGameScore(string dataPath)
        {
            var dataObj = VRSingleton<VRData>.Instance.GetResultWithPath(dataPath).ToString();

            if (dataObj != null)
            {
                var result = JsonMapper.ToObject<ScoreInfo>(dataObj);

                if(CheckHost(result.Team))
                    HostEventDispatcher.DispathMsg(ScorePath, result);
                else
                    VistorEventDispatcher.DispathMsg(ScorePath, result);

                EventList[result] = dataPath;
            }
        }

        public bool CheckHost(string teamName)
        {
            // True only when the name is the first entry of TeamsName, so this depends on Init
            // having run; before that every team counts as visitor.
            return TeamsName.IndexOf(teamName) == 0;
        }
    }

    public class ArchLineHoverHandler : MonoBehaviour
    {
        /// <summary>
        /// Event ids are string hash codes and are compared only with each other within one run.
        /// </summary>
        public readonly static int ON_HOVER = "ON_HOVER".GetHashCode();
        public readonly static int ON_CLICK = "ON_CLICK".GetHashCode();
        public readonly static int ON_EXIT = "ON_EXIT".GetHashCode();

        /// <summary>
        /// Ring geometry in this handler's local units: HandleEvent measures distance from a center
        /// at y = CircularCenter and builds its bounds from MinDiameter and MinMaxLoss.
        /// </summary>
        private readonly float MinDiameter = 450;
        private readonly float MaxDiameter = 705;
        private readonly float MinMaxLoss = 255;
        private readonly float CircularCenter = -500;

        MsgDispather<ArchUIEventCondition, PointerEventData> _EventSender = new MsgDispather<ArchUIEventCondition, PointerEventData>();
        public void InitHandler()
        {
        }

        public void OnDestroy()
        {
 
        }

        /// <summary>
        /// Conditions registered here decide which pointer events reach their listeners.
        /// </summary>
        public MsgDispather<ArchUIEventCondition, PointerEventData> EventSender
        {
            get { return _EventSender; }
        }

        /// <summary>
        /// A hover condition spanning the full band, 0 to 1, is forwarded at once; narrower ones go
        /// through the distance test in HandleEvent.
        /// </summary>
        public void OnHover(PointerEventData eventData)
        {
            foreach (var condition in EventSender.Keys)
            {
                if (condition.eventId == ON_HOVER)
                {
                    if(condition.maxDiameterPoint == 1f && condition.minDiameterPoint == 0)
                    {
                        EventSender.DispathMsg(condition, eventData);
                    }
                    else
                    {
                        HandleEvent(condition, eventData);
                    }

                }
            }

        }

        /// <summary>
        /// Same dispatch rule as OnHover, applied to click conditions.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {            
            var raycast = eventData.pointerCurrentRaycast;
            var transformDirection = Camera.main.transform.forward * raycast.distance;
            Debug.Log("Click At point" + transformDirection);
            Debug.DrawLine(Camera.main.transform.position, transformDirection, Color.green);

            foreach (var condition in EventSender.Keys)
            {
                if (condition.eventId == ON_CLICK)
                {
                    if (condition.maxDiameterPoint == 1f && condition.minDiameterPoint == 0)
                    {
                        EventSender.DispathMsg(condition, eventData);
                    }
                    else
                    {
                        HandleEvent(condition, eventData);
                    }
                }
            }
        }

        /// <summary>
        /// Exit conditions are forwarded without any distance test.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            foreach (var condition in EventSender.Keys)
            {
                if (condition.eventId == ON_EXIT)
                {
                    EventSender.DispathMsg(condition, eventData);
                }
            }
        }

        /// <summary>
        /// Converts the gaze hit point to local space and forwards the event only when its distance
        /// from the ring center lies strictly between the two bounds.
        /// </summary>
        private void HandleEvent(ArchUIEventCondition condition, PointerEventData data)
        {
            var raycast = data.pointerCurrentRaycast;
            // Uses the head's forward direction times the hit distance as the hit point, measured
            // from the head position.
            var transformDirection = VRManager.Viewer.Head.transform.position + VRManager.Viewer.Head.transform.forward * raycast.distance;
            var transformhitpoint = transform.InverseTransformPoint(transformDirection);

            var loss = MinMaxLoss;
            // Each bound is 950 + fraction × 255 local units, so fractions 0.2 and 0.8 give 1001
            // and 1154.
            var minDiameter = MinDiameter + (condition.minDiameterPoint * loss) - CircularCenter;
            var maxDiameter = MinDiameter + (condition.maxDiameterPoint * loss) - CircularCenter;

            // Converting to Vector2 drops z, so the test measures distance in the local XY plane
            // only.
            var hitAxis = Vector2.Distance(transformhitpoint, Vector2.up * CircularCenter);
            if (hitAxis > minDiameter && hitAxis < maxDiameter)
            {
                EventSender.DispathMsg(condition, data);
            }
        }

        private void OnEnable()
        {

        }
    }

    /// <summary>
    /// An event id plus a band given as fractions of MinMaxLoss; the full band, 0 to 1, skips the
    /// distance test.
    /// </summary>
    public struct ArchUIEventCondition
    {
        public float maxDiameterPoint;
        public float minDiameterPoint;
        public int eventId;
        
        /// <summary>
        /// Factories for full-band conditions, which fire on every matching event.
        /// </summary>
        public static ArchUIEventCondition DafaultHover()
        {
            return new ArchUIEventCondition
            {
                eventId = ArchLineHoverHandler.ON_HOVER,
                maxDiameterPoint = 1f,
                minDiameterPoint = 0,
            };
        }

        public static ArchUIEventCondition DafaultOnClick()
        {
            return new ArchUIEventCondition
            {
                eventId = ArchLineHoverHandler.ON_CLICK,
                maxDiameterPoint = 1f,
                minDiameterPoint = 0,
            };
        }

        public static ArchUIEventCondition DefaultOnExit()
        {
            return new ArchUIEventCondition
            {
                eventId = ArchLineHoverHandler.ON_EXIT,
                maxDiameterPoint = 1f,
                minDiameterPoint = 0,
            };
        }

    }

    /// <summary>
    /// Placement state that the arc window adds to each marker.
    /// </summary>
    public class ArchEventPointData : MonoBehaviour
    {
        /// <summary>
        /// Resting local position on the arc; Update eases markers back to it.
        /// </summary>
        public Vector3 ArchPosition;
        public Vector3 OffsetPosition;
        /// <summary>
        /// Arc position shifted by OffsetPosition.
        /// </summary>
        public Vector3 DymanicPosition { get { return ArchPosition + OffsetPosition; } }
        public float OffsetRate;
        /// <summary>
        /// Hover scale target; it starts at 1 so a marker keeps unit scale until a zoom is
        /// computed.
        /// </summary>
        public float ZoomRatio =1;

        public float radius = 0.5f;
    }

}
