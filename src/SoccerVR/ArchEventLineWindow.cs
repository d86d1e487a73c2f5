/*
 * Draws one team's match events as markers along an arc and makes them react to gaze. Init
 * subscribes to the host or visitor dispatcher of an ArchLineEventHandler, gives the arc a
 * 90-minute span and replays events that handler already holds in EventList. Each referee or score
 * push then clones a marker from ArchEventPointPool under the Anchor child, fills its texts and
 * places it by match time through ArchSliderCalculator. While the window is gazed at, OnHover
 * rescales markers at most UpdateFrame times per second; after the gaze leaves, Update eases them
 * back to their arc positions. In live play the arc's span grows once the clock passes it.
 */
using DG.Tweening;
using SoccerVR.LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SoccerVR
{
    /// <summary>
    /// Init fetches the calculator with GetComponent, so requiring the component keeps that lookup
    /// from returning null.
    /// </summary>
    [RequireComponent(typeof(ArchSliderCalculator))]
    public class ArchEventLineWindow : MonoBehaviour
    {
        /// <summary>
        /// Which side's events this line shows; it picks the dispatcher Init subscribes to and the
        /// entries SyncEventPointData replays.
        /// </summary>
        public enum ArchLineTypeEnum
        {
            Host,
            Vistor
        }

        /// <summary>
        /// The two-argument Init overwrites this; the one-argument Init keeps whatever value is set
        /// here.
        /// </summary>
        public ArchLineTypeEnum ArchLineType = ArchLineTypeEnum.Host;

        /// <summary>
        /// Hover passes per second; Init turns it into frameTime, so 15 gives about 0.067 s between
        /// passes. It must be set before Init and must not be zero.
        /// </summary>
        public float UpdateFrame = 15;
        /// <summary>
        /// Penalty kinds listed here get no marker; ShowPenalty compares the Action's Penalty value
        /// against this list.
        /// </summary>
        private List<string> eventFliter = new List<string>() { "FreeKick" };

        public ArchSliderController RootController = null;
        public ArchSliderCalculator ArchSliderCalc = null;
        public ArchEventPointPool ArchEventPointLoader = null;
        /// <summary>
        /// Each marker placed by UpdateEventLine, mapped to the data component holding its resting
        /// arc position and zoom. OnHover expects every child of UpdateAnchor to be a key here.
        /// </summary>
        private Dictionary<GameObject, ArchEventPointData> ArchPointsMapping = new Dictionary<GameObject, ArchEventPointData>();
        /// <summary>
        /// Match time of each marker, kept so markers can be placed again when the arc's total
        /// duration is extended.
        /// </summary>
        private Dictionary<GameObject, TimeSpan> ArchPointTimes = new Dictionary<GameObject, TimeSpan>();
        /// <summary>
        /// Initial span of the arc, and also the live elapsed time after which
        /// FixTotalDurationByTimeExecutor starts extending it.
        /// </summary>
        private TimeSpan defaultMatchDuration = TimeSpan.FromMinutes(90);

        public ArchLineEventHandler EventModule = null;
        /// <summary>
        /// Parent of all markers; Init finds the child named Anchor when none is assigned.
        /// </summary>
        public GameObject UpdateAnchor = null;

        /// <summary>
        /// Set by each OnHover call and cleared by OnPointerExit; while it is set, Update leaves
        /// markers where hover put them.
        /// </summary>
        public bool OnGazeHoverWindow = false;
        /// <summary>
        /// Seconds between hover passes, derived from UpdateFrame.
        /// </summary>
        private float frameTime;
        /// <summary>
        /// Time gathered since the last hover pass; reset to zero after each pass.
        /// </summary>
        private float timeOfFrames = 0;
        /// <summary>
        /// Marker most recently hit by the gaze ray; cleared on pointer exit.
        /// </summary>
        private GameObject CurrentSelect = null;

        /// <summary>
        /// True once every marker is back at its arc position and unit scale, so Update stops
        /// easing until the next exit.
        /// </summary>
        private bool isIdle = false;

        /// <summary>
        /// Sets the side before the shared Init so that the matching dispatcher is chosen.
        /// </summary>
        public void Init(ArchLineEventHandler handler, ArchLineTypeEnum type)
        {
            ArchLineType = type;
            Init(handler);
        }

        public void Init(ArchLineEventHandler handler)
        {
            // Falls back to the pool on RootController when none is assigned; the pool must be
            // ready here, because SyncEventPointData at the end of this method can already add
            // markers.
            if (!ArchEventPointLoader)
                ArchEventPointLoader = RootController.gameObject.GetComponent<ArchEventPointPool>();

            if (!UpdateAnchor)
                UpdateAnchor = transform.Find("Anchor").gameObject;

            EventModule = handler;

            // Listeners are added before the replay below, so pushes arriving after this point are
            // drawn as well.
            if (ArchLineType == ArchLineTypeEnum.Host)
            {
                EventModule.HostEventDispatcher.AddListener(EventModule.RefreePath, OnUpdateRefreeData);
                EventModule.HostEventDispatcher.AddListener(EventModule.ScorePath, OnUpdateGameScore);
            }
            else if (ArchLineType == ArchLineTypeEnum.Vistor)
            {
                EventModule.VistorEventDispatcher.AddListener(EventModule.RefreePath, OnUpdateRefreeData);
                EventModule.VistorEventDispatcher.AddListener(EventModule.ScorePath, OnUpdateGameScore);
            }

            // The calculator gets the default span before SyncEventPointData places markers,
            // because UpdateEventLine uses it for every position.
            ArchSliderCalc = this.GetComponent<ArchSliderCalculator>();
            ArchSliderCalc.OnInit(defaultMatchDuration, 0);
            ArchSliderCalc.TotalDuation = defaultMatchDuration;

            frameTime = 1f / UpdateFrame;

            // Draws events that arrived before this window existed.
            SyncEventPointData();
        }

        /// <summary>
        /// Feeds only this side's recorded pushes to the same handlers the dispatcher would call.
        /// CheckHost treats a Team equal to the first name in TeamsName as host and anything else
        /// as visitor, and the path stored with each push picks referee or score handling.
        /// </summary>
        private void SyncEventPointData()
        {
            foreach (KeyValuePair<PushInfo, string> pair in EventModule.EventList)
            {
                if (EventModule.CheckHost(pair.Key.Team) && ArchLineType == ArchLineTypeEnum.Host)
                {
                    if (pair.Value == EventModule.RefreePath)
                        OnUpdateRefreeData(pair.Key);
                    else if (pair.Value == EventModule.ScorePath)
                        OnUpdateGameScore(pair.Key);
                }
                else if (!EventModule.CheckHost(pair.Key.Team) && ArchLineType == ArchLineTypeEnum.Vistor)
                {
                    if (pair.Value == EventModule.RefreePath)
                        OnUpdateRefreeData(pair.Key);
                    else if (pair.Value == EventModule.ScorePath)
                        OnUpdateGameScore(pair.Key);
                }
            }
        }

        /// <summary>
        /// Removes the listeners from the dispatcher chosen in Init, so a destroyed window gets no
        /// more pushes; skipped when EventModule is unset.
        /// </summary>
        private void OnDestroy()
        {
            if (EventModule)
            {
                if (ArchLineType == ArchLineTypeEnum.Host)
                {
                    EventModule.HostEventDispatcher.RemoveListner(EventModule.RefreePath, OnUpdateRefreeData);
                    EventModule.HostEventDispatcher.RemoveListner(EventModule.ScorePath, OnUpdateGameScore);
                }
                else if (ArchLineType == ArchLineTypeEnum.Vistor)
                {
                    EventModule.VistorEventDispatcher.RemoveListner(EventModule.RefreePath, OnUpdateRefreeData);
                    EventModule.VistorEventDispatcher.RemoveListner(EventModule.ScorePath, OnUpdateGameScore);
                }
            }
        }

        #region Procesor of Business Data
        /// <summary>
        /// Processor to  Update the data of refree data path
        /// </summary>
        private void OnUpdateRefreeData(PushInfo Message)
        {
            // Each message draws at most one marker. Penalty is checked before CardGiven and
            // CardGiven before PlayerExchange, so an Action with several of these keys draws only
            // the first in that order.
            if (Message != null)
            {
                RefereeInfo refreeInfo = Message as RefereeInfo;

                if (refreeInfo.Action != null)
                {
                    if (refreeInfo.Action.Keys.Contains("Penalty"))
                    {
                        ShowPenalty(refreeInfo);
                    }
                    else if (refreeInfo.Action.Keys.Contains("CardGiven"))
                    {
                        ShowCardGiven(refreeInfo);
                    }
                    else if (refreeInfo.Action.Keys.Contains("PlayerExchange"))
                    {
                        PlayerExchange(refreeInfo);
                    }
                }
            }
        }

        private void ShowPenalty(RefereeInfo info)
        {
            Debug.LogFormat("Receive Penalty Event {0}, data: {1}",info.Team , info.Action.ToString());

            // A penalty whose kind is in eventFliter, such as FreeKick, is logged but not drawn.
            // Otherwise the template name is the kind followed by EventPoint, so a kind X needs a
            // pool template named XEventPoint.
            if (!eventFliter.Contains(info.Action["Penalty"].ToString()))
            {
                var icon = ArchEventPointLoader.AddEventPoint(UpdateAnchor.transform, info.Action["Penalty"].ToString() + "EventPoint");
                SetupNormalPenalty(icon, info);
            }
        }

        private void ShowCardGiven(RefereeInfo info)
        {
            Debug.LogFormat("Receive CardGiven Event {0}, data: {1}",info.Team, info.Action.ToString());
            // Cards are not filtered. The template name is the CardGiven value followed by
            // CardEventPoint, so each card kind needs its own template in the pool.
            var icon = ArchEventPointLoader.AddEventPoint(UpdateAnchor.transform, info.Action["CardGiven"].ToString() + "CardEventPoint");
            SetupNormalPenalty(icon, info);
        }

        /// <summary>
        /// Fills the PlayerName and Time texts, searched at any depth, then places the marker;
        /// penalty and card markers both use it.
        /// </summary>
        private void SetupNormalPenalty(GameObject icon, RefereeInfo info)
        {
            var playerName = icon.transform.FindChildRecursively("PlayerName");
            var playerText = playerName.GetComponent<Text>();

            playerText.text = info.Player;

            var timeTrans = icon.transform.FindChildRecursively("Time");
            var timeText = timeTrans.GetComponent<Text>();

            timeText.text = info.MatchTime;

            UpdateEventLine(icon, info);
        }

        private void PlayerExchange(RefereeInfo info)
        {
            var icon = ArchEventPointLoader.AddEventPoint(UpdateAnchor.transform, "ExchangeEventPoint");
            // Exchange markers keep their texts under the first child and find them by direct
            // child name rather than a deep search. PlayerName1 gets the pushing player and
            // PlayerName2 the Player field inside the PlayerExchange action.
            var group = icon.transform.GetChild(0);
            var playerName_1 = group.Find("PlayerName1");
            var playerName_2 = group.Find("PlayerName2");

            var playerText_1 = playerName_1.GetComponent<Text>();
            var playerText_2 = playerName_2.GetComponent<Text>();

            playerText_1.text = info.Player;
            playerText_2.text = info.Action["PlayerExchange"]["Player"].ToString();

            var timeTrans = group.Find("Time");
            var timeText = timeTrans.GetComponent<Text>();

            timeText.text = info.MatchTime;
            UpdateEventLine(icon, info);
        }

        private void OnUpdateGameScore(PushInfo Message)
        {
            if (Message != null)
            {
                ScoreInfo scoreInfo = Message as ScoreInfo;
                // A score push without a Score value draws nothing.
                if (scoreInfo.Score != null)
                {
                    ShowGameScore(scoreInfo);
                }
            }
        }

        private void ShowGameScore(ScoreInfo info)
        {
            var icon = ArchEventPointLoader.AddEventPoint(UpdateAnchor.transform, "ScoreEventPoint");
            var playerName = icon.transform.FindChildRecursively("PlayerName");
            var playerText = playerName.GetComponent<Text>();

            playerText.text = info.Player;

            var timeTrans = icon.transform.FindChildRecursively("Time");
            var timeText = timeTrans.GetComponent<Text>();

            timeText.text = info.MatchTime;;

            var scoreHost = icon.transform.FindChildRecursively("ScoreHost");
            var scoreHostText = scoreHost.GetComponent<Text>();

            // Score is indexed by position: element 0 is shown as the host score and element 1 as
            // the visitor score.
            scoreHostText.text = info.Score[0].ToString();

            var scoreVistor = icon.transform.FindChildRecursively("ScoreVistor");
            var scoreVistorText = scoreVistor.GetComponent<Text>();

            scoreVistorText.text = info.Score[1].ToString();

            UpdateEventLine(icon, info);
        }

        private void OnUpdateGameState(string dataPath)
        {

        }

        private void HandleSecondHalf()
        {

        }

        #endregion

        /// <summary>
        /// Names, tags, places and registers a new marker. Its match time depends on status: in
        /// live play it is the time elapsed since MatchStartTime, in review it is the push's
        /// MatchTime text, and otherwise it is zero, the start of the arc.
        /// </summary>
        private void UpdateEventLine(GameObject pointObj, PushInfo info)
        {
            // Appends a running count so that markers cloned from the same template get distinct
            // names; the third marker gets the suffix 3.
            pointObj.name = pointObj.name + " " + (ArchPointsMapping.Count + 1);
            ArchSliderEventPoint ArchSliderPoint = pointObj.GetComponent<ArchSliderEventPoint>();
            ArchSliderPoint.type = ArchLineType;     

            TimeSpan realtime = TimeSpan.Zero;
            if (EventModule.LiveingStates == LivingStatus.Living)
            {
                // TimeProducer's value is taken as milliseconds; subtracting MatchStartTime gives
                // the elapsed match time.
                realtime = TimeSpan.FromMilliseconds(TimerExecutor.TimeProducer()) - EventModule.MatchStartTime;
            }
            else if (EventModule.LiveingStates == LivingStatus.Review)
            {
                if (!String.IsNullOrEmpty(info.MatchTime))
                {
                    // MatchTime is read as minutes:seconds, with the part before the colon going
                    // through FromMinutes despite the variable name. The text 45:30 gives 45 min
                    // 30 s.
                    var timeSplitIndex = info.MatchTime.IndexOf(":");

                    int Hours = int.Parse(info.MatchTime.Substring(0, timeSplitIndex));
                    int seconds = int.Parse(info.MatchTime.Substring(timeSplitIndex + 1, info.MatchTime.Length - timeSplitIndex - 1));

                    realtime = TimeSpan.FromMinutes(Hours) + TimeSpan.FromSeconds(seconds);

                    // An event past the current span stretches it to the event time plus one
                    // minute, so 95:10 gives 96 min 10 s and the new marker lands inside the arc
                    // rather than at its end.
                    if (realtime > ArchSliderCalc.TotalDuation)
                    {
                        ArchSliderCalc.TotalDuation = realtime + TimeSpan.FromMinutes(1);

                        // Markers already on the arc are placed again for the new duration.
                        foreach (KeyValuePair<GameObject, ArchEventPointData> pair in ArchPointsMapping)
                        {
                            pair.Value.ArchPosition = ArchSliderCalc.GetPositionFromCurrentTime(ArchPointTimes[pair.Key]);
                            pair.Key.transform.localPosition = pair.Value.ArchPosition;
                            ArchSliderCalc.SetAlignCircleTangent(pair.Key.transform);
                        }
                    }
                }
            }

            // The marker is placed only after the span may have grown, so it uses the same span as
            // the markers moved above; its time is stored for any later re-placement.
            ArchPointsMapping[pointObj] = AddArchEventPoint(realtime, pointObj);
            ArchPointTimes[pointObj] = realtime;
            pointObj.transform.localPosition = ArchPointsMapping[pointObj].ArchPosition;

            // Turns the marker to follow the arc's tangent at its position, then hands it this
            // window through init.
            ArchSliderCalc.SetAlignCircleTangent(pointObj.transform);
            ArchSliderPoint.init(this);

            Debug.LogFormat("New GameObject : {0}, located at {1} ", pointObj.name, pointObj.transform.localPosition);
        }

        /// <summary>
        /// Adds the data component to the marker itself so it stays with that object; its
        /// ArchPosition is the resting place that Update eases back to.
        /// </summary>
        private ArchEventPointData AddArchEventPoint(TimeSpan Time, GameObject eventPointObj)
        {
            var data = eventPointObj.AddComponent<ArchEventPointData>();
            data.ArchPosition = ArchSliderCalc.GetPositionFromCurrentTime(Time);
            return data;
        }

        /// <summary>
        /// Called while the gaze is over the window. A HadSelected value other than the zero vector
        /// replaces the gaze point as the zoom focus; the zero default means the gaze point is
        /// used.
        /// </summary>
        public void OnHover(PointerEventData eventData, Vector3 HadSelected = new Vector3())
        {
            var raycast = eventData.pointerCurrentRaycast;
            // Gaze point: the camera position plus its forward direction times the hit distance.
            var transformDirection = Camera.main.transform.position + Camera.main.transform.forward * raycast.distance;

            timeOfFrames += Time.smoothDeltaTime;
            // The work runs at most once per frameTime; calls in between only gather time.
            if (timeOfFrames >= frameTime)
            {
                for (int i = 0; i < UpdateAnchor.transform.childCount; i++)
                {
                    var pointObj = UpdateAnchor.transform.GetChild(i).gameObject;
                    // Throws if a child of the anchor was not added through UpdateEventLine.
                    ArchEventPointData archEventPoint = ArchPointsMapping[pointObj];

                    if (HadSelected != default(Vector3))
                    {
                        ArchSliderCalc.OnCalculatePointZoom(HadSelected, archEventPoint);
                    }
                    else
                    {
                        ArchSliderCalc.OnCalculatePointZoom(transformDirection, archEventPoint);
                    }

                    // The frame delta is guarded against zero because it is divided by below.
                    var smoothDeltaTime = Time.deltaTime != 0 ? Time.deltaTime : 0.01f;

                    // The lerp step grows with the time gathered since the last pass relative to
                    // one frame. With 0.016 s frames and 0.067 s gathered the factor is about 5 ×
                    // 0.067 ≈ 0.33, so less frequent passes take larger steps toward ZoomRatio.
                    pointObj.transform.localScale =
                        Vector3.Lerp(pointObj.transform.localScale, Vector3.one * archEventPoint.ZoomRatio, Time.smoothDeltaTime * 5 * timeOfFrames / smoothDeltaTime);

                    if (raycast.gameObject)
                    {
                        // A marker hit by the ray becomes the current selection and moves last
                        // among its siblings, so the UI draws it over the others.
                        if (UpdateAnchor.transform.GetChild(i).gameObject == raycast.gameObject)
                        {
                            CurrentSelect = UpdateAnchor.transform.GetChild(i).gameObject;
                            CurrentSelect.transform.SetAsLastSibling();
                        }
                    }
                }
                timeOfFrames = 0;
            }

            OnGazeHoverWindow = true;
        }

        /// <summary>
        /// Clears hover and idle so the next Update starts easing markers back.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            OnGazeHoverWindow = false;
            isIdle = false;

            CurrentSelect = null;
        }

        private void Update()
        {
            // Easing runs only when the window is not hovered and markers have not settled. isIdle
            // starts true for each pass and is combined with each marker's settled test, so after
            // the first unsettled marker the later ones are eased but not snapped. Passes repeat
            // each frame until one finds all markers settled; with no markers it settles at once.
            if (!OnGazeHoverWindow && !isIdle)
            {
                isIdle = true;

                foreach (KeyValuePair<GameObject, ArchEventPointData> pair in ArchPointsMapping)
                {
                    pair.Key.transform.localPosition = Vector3.Lerp(pair.Key.transform.localPosition, pair.Value.ArchPosition, Time.smoothDeltaTime * 5);
                    pair.Key.transform.localScale = Vector3.Lerp(pair.Key.transform.localScale, Vector3.one, Time.smoothDeltaTime * 5);
                    // Settled means a squared distance under 0.05 from the arc position and under
                    // 0.02 from unit scale.
                    isIdle = (pair.Key.transform.localPosition - pair.Value.ArchPosition).sqrMagnitude < 0.05f && (pair.Key.transform.localScale - Vector3.one).sqrMagnitude < 0.02f && isIdle;

                    if (isIdle)
                    {
                        pair.Key.transform.localPosition = pair.Value.ArchPosition;
                        pair.Key.transform.localScale = Vector3.one;
                    }
                }
            }

            // Only live play extends the span here; in review the span grows from event times in
            // UpdateEventLine.
            if (EventModule && EventModule.LiveingStates == LivingStatus.Living)
            {
                FixTotalDurationByTimeExecutor();
            }
        }

        /// <summary>
        /// Once live elapsed time passes 90 minutes, this extends the span to the elapsed time plus
        /// 100 ms whenever the clock has reached it. Markers already placed are not moved here,
        /// unlike the review path in UpdateEventLine.
        /// </summary>
        private void FixTotalDurationByTimeExecutor()
        {
            if (TimerExecutor.TimeProducer() - EventModule.MatchStartTime.TotalMilliseconds > defaultMatchDuration.TotalMilliseconds)
            {
                var realTimeExecutor = TimeSpan.FromMilliseconds(TimerExecutor.TimeProducer() - EventModule.MatchStartTime.TotalMilliseconds);
                if (realTimeExecutor > ArchSliderCalc.TotalDuation)
                {
                    ArchSliderCalc.TotalDuation = realTimeExecutor + TimeSpan.FromMilliseconds(100);
                }
            }
        }
    }
}
