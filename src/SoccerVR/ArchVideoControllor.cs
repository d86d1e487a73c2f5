using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VideoPlayer;

namespace SoccerVR
{
    /// <summary>
    /// Gaze-driven video control drawn on an arc. It keeps play and pause buttons, a fill bar and
    /// an indicator in step with the player, and seeks when the arc is clicked.
    /// </summary>
    public class ArchVideoControllor : UIWindow
    {
        /// <summary>
        /// The progress bar.
        /// </summary>
        [SerializeField]
        private Image ProgressBar;

        /// <summary>
        /// The indicator.
        /// </summary>
        [SerializeField]
        private RawImage Indicator;

        /// <summary>
        /// The video player.
        /// </summary>
        public VideoInterface VideoInstance;

        /// <summary>
        /// The UI event handler.
        /// </summary>
        public ArchLineHoverHandler UIEventHandler;

        /// <summary>
        /// The hover event condition.
        /// </summary>
        public ArchUIEventCondition HoverEventCondition;

        /// <summary>
        /// The click event condition.
        /// </summary>
        public ArchUIEventCondition ClickEventCondition;

        /// <summary>
        /// The exit condition.
        /// </summary>
        public ArchUIEventCondition ExitCondition;

        /// <summary>
        /// The calcuator.
        /// </summary>
        [SerializeField]
        private ArchSliderCalculator calcuator;
        /// <summary>
        /// The progress value.
        /// </summary>
        float progressValue = 0;

        /// <summary>
        /// The play.
        /// </summary>
        public Button Play;

        /// <summary>
        /// The pause.
        /// </summary>
        public Button Pause;

        /// <summary>
        /// The fill amount range.
        /// </summary>
        readonly Vector2 FillAmountRange = new Vector2(.395f, .605f);

        /// <summary>
        /// The Indicator rate range.
        /// </summary>
        readonly Vector2 IndicatorRateRange = new Vector2(.29f, .71f);

        /// <summary>
        /// The in capture handle.
        /// </summary>
        bool InCaptureHandle = false;

        /// <summary>
        /// The stop running.
        /// </summary>
        bool StopRunning = false;

        /// <summary>
        /// The pause running.
        /// </summary>
        bool PauseRunning = false;

        /// <summary>
        /// The Video circle radius.
        /// </summary>
        [SerializeField]
        float VideoCircleRadius = 10400f;

        /// <summary>
        /// The total duration.
        /// </summary>
        float TotalDuration = 1f;

        /// <summary>
        /// The time elaspe.
        /// </summary>
        float TimeElaspe = 0f;

        /// <summary>
        /// The low frency update.
        /// </summary>
        float LowFrencyUpdate = 0.8f;

        /// <summary>
        /// Flag that control video progress.
        /// </summary>
        private bool InControlProgress = false;

        /// <summary>
        /// Create the specified _videoInterface.
        /// </summary>
        /// <param name="_videoInterface">The video interface.</param>
        public override void Create(object _videoInterface)
        {
            VideoInstance = _videoInterface as VideoInterface;
        }

        /// <summary>
        /// Init the specified backgroundHover and root.
        /// </summary>
        /// <param name="backgroundHover">The background hover.</param>
        /// <param name="root">The root.</param>
        public void Init(ArchLineHoverHandler backgroundHover, GameObject root)
        {
            // Reparents under the slider root and takes the same sibling slot as the hover
            // background's parent, so it draws in that layer.
            transform.parent = root.transform;
            this.UIEventHandler = backgroundHover;
            transform.SetSiblingIndex(backgroundHover.transform.parent.GetSiblingIndex());

            // The three conditions share the 0.2 to 0.8 diameter band, so hover, click and exit
            // are judged on the same part of the arc.
            this.HoverEventCondition = new ArchUIEventCondition() { eventId = ArchLineHoverHandler.ON_HOVER, maxDiameterPoint = 0.8f, minDiameterPoint = 0.2f };
            this.ClickEventCondition = new ArchUIEventCondition() { eventId = ArchLineHoverHandler.ON_CLICK, maxDiameterPoint = 0.8f, minDiameterPoint = 0.2f };
            this.ExitCondition = new ArchUIEventCondition() { eventId = ArchLineHoverHandler.ON_EXIT, maxDiameterPoint = 0.8f, minDiameterPoint = 0.2f };
            RegisterUIEvents();
            RegisterVideoEvents();
            // Starts in the idle state, with only Play showing, until the first frame or a resume
            // arrives.
            IdleUISetUp();

            Pause.onClick.AddListener(() =>
            {
                VideoInstance.VideopPlayer.Pause();
                this.IdleUISetUp();
            });

            Play.onClick.AddListener(() =>
            {
                VideoInstance.VideopPlayer.Resume();
                this.PlayingUISetup();
            });
        }

        /// <summary>
        /// Registers the UI events.
        /// </summary>
        private void RegisterUIEvents()
        {
            if (UIEventHandler && UIEventHandler.EventSender != null)
            {
                UIEventHandler.EventSender.AddListener(HoverEventCondition, OnHover);
                UIEventHandler.EventSender.AddListener(ClickEventCondition, OnPointerClick);
                UIEventHandler.EventSender.AddListener(ExitCondition, OnPointerExit);
            }
        }

        /// <summary>
        /// UnRegister the UI events.
        /// </summary>
        private void UnRegisterUIEvents()
        {
            if (UIEventHandler && UIEventHandler.EventSender != null)
            {
                UIEventHandler.EventSender.RemoveListner(HoverEventCondition, OnHover);
                UIEventHandler.EventSender.RemoveListner(ClickEventCondition, OnPointerClick);
                UIEventHandler.EventSender.RemoveListner(ExitCondition, OnPointerExit);
            }
        }

        /// <summary>
        /// Registers the video events.
        /// </summary>
        void RegisterVideoEvents()
        {
            // VideoInstance must be set by Create before Init, because it is dereferenced without
            // a check.
            var player = VideoInstance.VideopPlayer;
            player.Events.AddListener("EVENT_FIRSTFRAME", firstFrameEvent);
            player.Events.AddListener("EVENT_END", EndEvent);
            player.Events.AddListener("EVENT_SEEKCOMPLETE", OnPlayerSeekComplate);
            player.Events.AddListener("EVENT_PAUSE", PauseEvent);
            player.Events.AddListener("EVENT_RESUME", ResumeEvent);
        }

        /// <summary>
        /// UnRegister the video events.
        /// </summary>
        void UnRegisterVideoEvents()
        {
            var player = VideoInstance.VideopPlayer;
            if (player == null)
                return;
            player.Events.RemoveListner("EVENT_FIRSTFRAME", firstFrameEvent);
            player.Events.RemoveListner("EVENT_END", EndEvent);
            player.Events.RemoveListner("EVENT_SEEKCOMPLETE", OnPlayerSeekComplate);
            player.Events.RemoveListner("EVENT_PAUSE", PauseEvent);
            player.Events.RemoveListner("EVENT_RESUME", ResumeEvent);
        }

        /// <summary>
        /// Sets up play ui.
        /// </summary>
        void PlayingUISetup()
        {
            this.Pause.gameObject.SetActive(true);
            this.Play.gameObject.SetActive(false);
        }

        /// <summary>
        /// Idles the set up.
        /// </summary>
        void IdleUISetUp()
        {
            this.Pause.gameObject.SetActive(false);
            this.Play.gameObject.SetActive(true);
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        void OnDestroy()
        {
            UnRegisterVideoEvents();
            UnRegisterUIEvents();
        }

        /// <summary>
        /// events when first frame called.
        /// </summary>
        /// <param name="v">The v.</param>
        void firstFrameEvent(IVideoPlayer v)
        {
            this.PlayingUISetup();
            // The duration is taken at the first frame. Until then it stays 1, so progress would
            // equal the raw position.
            this.TotalDuration = v.TotalDuration;
            this.OnStartRunning();
            this.progressValue = 0;
        }

        /// <summary>
        /// Call when Video End.
        /// </summary>
        /// <param name="v">The v.</param>
        void EndEvent(IVideoPlayer v)
        {
            this.IdleUISetUp();
            this.progressValue = 0f;
        }

        /// <summary>
        /// Call when View is Initialized
        /// </summary>
        void OnStartRunning()
        {
            StopRunning = false;
        }

        /// <summary>
        /// Call When View is destroied.
        /// </summary>
        void OnStopRunning()
        {
            StopRunning = true;
        }

        /// <summary>
        /// Call to Change to Pause UI.
        /// </summary>
        /// <param name="v">The v.</param>
        void PauseEvent(IVideoPlayer v)
        {
            this.IdleUISetUp();
        }

        /// <summary>
        /// Call when Seek to position Complate.
        /// </summary>
        /// <param name="v">The v.</param>
        public void OnPlayerSeekComplate(IVideoPlayer v)
        {
            this.InControlProgress = false;
        }

        /// <summary>
        /// Call To Change to Playing U.I
        /// </summary>
        /// <param name="v">The v.</param>
        void ResumeEvent(IVideoPlayer v)
        {
            this.PlayingUISetup();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        void Update()
        {
            if (!StopRunning)
            {
                if (PauseRunning)
                {
                    return;
                }
                // TimeElaspe wraps at LowFrencyUpdate but is not used to throttle anything; the
                // slider still updates every frame.
                if (this.TimeElaspe >= LowFrencyUpdate)
                {
                    TimeElaspe = 0;
                }
                this.TimeElaspe += Time.deltaTime;

                // While a seek is pending, polling is skipped so the bar does not jump back to the
                // old position.
                if (!InControlProgress)
                {
                    this.OnUpdateSliderValue();
                }
            }
        }

        /// <summary>
        /// Called To Update Slice.
        /// </summary>
        void OnUpdateSliderValue()
        {
            if (this.VideoInstance.VideopPlayer != null &&
                this.VideoInstance.VideopPlayer.CurState() == PlayState.PLAYING)
            {
                // Position divided by duration gives 0..1, and the setters then map that into
                // their own ranges.
                var progress = this.VideoInstance.VideopPlayer.CurPos() / TotalDuration;
                this.progressValue = progress;
                this.setFillAmount(this.progressValue);
                this.SetIndicator(this.progressValue);
            }
        }
        
        /// <summary>
        /// Call when On Hover.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void OnHover(PointerEventData eventData)
        {
            if (eventData.pointerCurrentRaycast.gameObject != null)
            {
                OnGazing(eventData.position);
                Debug.DrawLine(Camera.main.transform.position, eventData.position, Color.red);
            }
            else
            {
                // A hover with no raycast target counts as leaving the handle.
                this.InCaptureHandle = false;
            }
        }

        /// <summary>
        /// Indicator follow Gaze.
        /// </summary>
        /// <param name="pointerposition">The pointerposition.</param>
        private void OnGazing(Vector3 pointerposition)
        {
            var hitPointOnArch = pointerposition;
            var playerGazePosRate = ArchSliderCalculator.CalculateRateFromPoint(hitPointOnArch);
            SetIndicator(playerGazePosRate);
            this.InCaptureHandle = true;
        }

        /// <summary>
        /// call When Pointer exit.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void OnPointerExit(PointerEventData eventData)
        {
            this.InCaptureHandle = false;
        }

        /// <summary>
        /// call when PointerCLick.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.pointerPress != null)
            {
                // Set before seeking so Update does not overwrite the bar until the seek
                // completes.
                InControlProgress = true;
                var hitPointOnArch = eventData.position;
                var playerGazePosRate = ArchSliderCalculator.CalculateRateFromPoint(hitPointOnArch);
                this.OnControlProgress(eventData.position);
                setFillAmount(playerGazePosRate);
                SetIndicator(playerGazePosRate);
            }
        }

        /// <summary>
        /// Calls to control progress manully.
        /// </summary>
        /// <param name="value">The value.</param>
        public void OnControlProgress(Vector3 value)
        {
            if (VideoInstance != null &&
                VideoInstance.VideopPlayer != null)
            {
                this.progressValue = GetVideoSeekFromGaze(value);
                var time = (long)((float)VideoInstance.VideopPlayer.TotalDuration * progressValue);
                VideoInstance.VideopPlayer.SeekPos(time);
            }
        }

        /// <summary>
        /// Sets the fill amount.
        /// </summary>
        /// <param name="value">The value.</param>
        private void setFillAmount(float value)
        {
            var TotalFill = RangeCalculate(value, this.FillAmountRange);
            // Maps 0..1 into 0.395..0.605 of the image fill, then clamps, so out-of-range input
            // stops at the ends. For example, 0.5 gives 0.5.
            ProgressBar.fillAmount = Mathf.Clamp(TotalFill, FillAmountRange.x, FillAmountRange.y);
        }

        /// <summary>
        /// Sets the indicator.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetIndicator(float value)
        {
            // Maps 0..1 into 0.29..0.71 of a half turn, which is 52.2° to 127.8°.
            float totalTeat = RangeCalculate(value, this.IndicatorRateRange) * 180f;
            var pos = Quaternion.AngleAxis(totalTeat, Vector3.forward) * Vector3.left * VideoCircleRadius;
            // y is flipped so the indicator swings along the lower half of the circle.
            Indicator.transform.localPosition = new Vector3(pos.x, -pos.y, pos.z);
            calcuator.SetAlignCircleTangent(Indicator.transform, 90);
        }

        /// <summary>
        /// Maps a value of 0 to 1 into the given range.
        /// </summary>
        /// <returns>The value mapped into the range.</returns>
        /// <param name="value">Value.</param>
        /// <param name="range">Range.</param>
        float RangeCalculate(float value, Vector2 range)
        {
            return value * (range.y - range.x) + range.x;
        }

        /// <summary>
        /// Gets the video seek from gaze.
        /// </summary>
        /// <returns>The video seek from gaze.</returns>
        /// <param name="value">Value.</param>
        float GetVideoSeekFromGaze(Vector3 value)
        {
            var playerGazePosRate = ArchSliderCalculator.CalculateRateFromPoint(value);
            // The inverse of the indicator mapping: a gaze rate of 0.5 gives 0.5, and 0.29 or less
            // gives 0.
            playerGazePosRate = Mathf.Clamp01((playerGazePosRate - IndicatorRateRange.x) / (IndicatorRateRange.y - IndicatorRateRange.x));
            return playerGazePosRate;
        }

        protected override void OnHide() { }
        protected override void OnShow() { }
    }

}
