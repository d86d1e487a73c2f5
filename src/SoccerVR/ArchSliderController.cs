/*
 * Lays out an arch slider's sub-windows by moving them between a shown and a hidden stage
 * transform. Init connects a shared ArchLineEventHandler to the score window and to the host and
 * visitor event lines. It then subscribes to background hover and exit events and to scene slot
 * switches. On hover, the event lines and video controls move to ShowStage and the score moves to
 * HiddenStage; exit reverses this, and both fire the ShowOther animator trigger. A slot switch
 * either hides the whole slider or shows it and applies a layout config named after the camera
 * type.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using VideoPlayer;

namespace SoccerVR
{
    /// <summary>
    /// ArchSliderController class. send event to Score Window and ArchEventLineWindow
    /// To Control score window and Eventline show state.
    /// </summary>
    public class ArchSliderController : UIWindow
    {
        /// <summary>
        /// The event windows.
        /// </summary>
        public GameObject EventWindows;

        /// <summary>
        /// The host event window.
        /// </summary>
        private ArchEventLineWindow HostEventWindow;

        /// <summary>
        /// The vistor event window.
        /// </summary>
        private ArchEventLineWindow VistorEventWindow;

        /// <summary>
        /// The score window.
        /// </summary>
        public ArchSliderScoreWindow ScoreWindow;

        /// <summary>
        /// The event handler.
        /// </summary>
        private ArchLineEventHandler EventHandler;

        /// <summary>
        /// The background hover.
        /// </summary>
        public ArchLineHoverHandler BackgroundHover;

        /// <summary>
        /// The video controller.
        /// </summary>
        public ArchVideoControllor VideoController;

        /// <summary>
        /// Cached from ScoreWindow during init; it stays null when no score window is assigned.
        /// </summary>
        private CanvasGroup ScoreWindowCG;

        private CanvasGroup VideoControllerCG;

        private CanvasGroup EventWindowsCG;

        /// <summary>
        /// The This Show stage
        /// </summary>
        [SerializeField]
        private Transform ShowStage;

        /// <summary>
        /// The This Hidden stage
        /// </summary>
        [SerializeField]
        private Transform HiddenStage;

        /// <summary>
        /// The stage controller.
        /// </summary>
        private Animator StageController;

        /// <summary>
        /// Makes the ShowOther trigger fire only on the first hover callback after an exit.
        /// OnPointerExit resets it.
        /// </summary>
        private bool InHover = false;

        /// <summary>
        /// Init The specified handler.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void Init(ArchLineEventHandler handler)
        {
            // A null handler is allowed, because init then takes the component on this GameObject.
            this.EventHandler = handler;
            init();
        }

        /// <summary>
        /// Init this instance.
        /// </summary>
        private void init()
        {
            // OnHover and OnPointerExit use StageController, so those callbacks need Init to have
            // run first.
            this.StageController = GetComponent<Animator>();

            // Only a handler found here gets its Init called; a handler passed to Init is used as
            // given.
            if (!EventHandler)
            {
                EventHandler = gameObject.GetComponent<ArchLineEventHandler>();
                EventHandler.Init();
            }

            if (ScoreWindow)
            {
                ScoreWindow.Init(EventHandler);
                ScoreWindowCG = ScoreWindow.GetComponent<CanvasGroup>();
            }

            if (EventWindows)
            {
                // Transform.Find looks for a direct child with this exact name. If it is missing,
                // the GetComponent call throws a NullReferenceException.
                this.HostEventWindow = EventWindows.transform.Find("HostArchEventLine").GetComponent<ArchEventLineWindow>();
                this.HostEventWindow.Init(EventHandler, ArchEventLineWindow.ArchLineTypeEnum.Host);
            }

            if (EventWindows)
            {
                this.VistorEventWindow = EventWindows.transform.Find("VistorArchEventLine").GetComponent<ArchEventLineWindow>();
                this.VistorEventWindow.Init(EventHandler, ArchEventLineWindow.ArchLineTypeEnum.Vistor);
            }

            // BackgroundHover must be assigned, because its hover and exit events drive the stage
            // swaps below.
            BackgroundHover.EventSender.AddListener(ArchUIEventCondition.DafaultHover(), this.OnHover);
            BackgroundHover.EventSender.AddListener(ArchUIEventCondition.DefaultOnExit(), this.OnPointerExit);
            SceneManager.CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSwitch);

            // Starting layout: event lines hidden, score shown. Here the score window's parent
            // moves to ShowStage, while hover and exit move the score window itself.
            if (EventWindows) EventWindows.transform.SetParent(HiddenStage);
            if (ScoreWindow) ScoreWindow.transform.parent.SetParent(ShowStage);
        }

        /// <summary>
        /// On Pointer Hover, shows the event lines and video control.
        /// </summary>
        void OnHover(PointerEventData data)
        {
            // Hover callbacks repeat while the pointer stays over the background, so the trigger
            // is guarded to fire once per hover.
            if (!InHover)
            {
                StageController.SetTrigger("ShowOther");
                InHover = true;
            }

            if (EventWindows) EventWindows.transform.SetParent(ShowStage);

            if (VideoController)
            {
                // The sibling order is set after reparenting, so it applies among ShowStage's
                // children.
                VideoController.SetParent(ShowStage);
                VideoController.Show();
                VideoController.SetAsFirstSibling();
            }
            if (ScoreWindow)
            {
                ScoreWindow.transform.SetParent(HiddenStage);
            }
        }

        /// <summary>
        /// On Pointer Exit.
        /// </summary>
        void OnPointerExit(PointerEventData data)
        {
            // Exit fires ShowOther unconditionally at the end, so clearing the flag lets the next
            // hover fire it again.
            InHover = false;
            if (EventWindows) EventWindows.transform.SetParent(HiddenStage);

            if (VideoController)
            {
                VideoController.SetParent(HiddenStage);
                VideoController.Hide();
            }

            if (ScoreWindow)
            {
                ScoreWindow.transform.SetParent(ShowStage);
            }

            StageController.SetTrigger("ShowOther");
        }

        /// <summary>
        /// Do the load video control.
        /// </summary>
        /// <param name="player">The player.</param>
        public void DoLoadVideoControl(VideoInterface player)
        {
            // The player is passed as the creation argument; ArchVideoControllor.Create stores it
            // as its VideoInstance.
            VideoController = scene.UIRoot.CreateWindow<ArchVideoControllor>(player);
            VideoController.SetParent(this.transform);
            VideoController.SetAsFirstSibling();
            // Init reparents the window under this GameObject and registers its own listeners on
            // BackgroundHover, so BackgroundHover must already be set.
            VideoController.Init(BackgroundHover, gameObject);
            VideoControllerCG = VideoController.GetComponent<CanvasGroup>();
            if (VideoController)
            {
                // The window ends up under HiddenStage and hidden until the first hover shows it.
                VideoController.SetParent(HiddenStage);
                VideoController.SetAsLastSibling();
            }
            VideoController.Hide();
        }

        private void OnSwitch(object msg)
        {
            // Messages that are not Event_OnSwitchArgs, or that carry no current slot, are
            // ignored.
            Event_OnSwitchArgs args = msg as Event_OnSwitchArgs;
            if (args == null ||
                args.cur == null)
                return;

            string windowType = "";
            switch (args.cur.VisualBackgroundType)
            {
                // A Public background hides the slider and returns before any config lookup.
                case VisualBackgroundType.Public:
                    Hide();
                    return;
                case VisualBackgroundType.SlideCamera:
                    // The enum member name becomes the key prefix; for example, SlideCamera gives
                    // SlideCamera_ArchSlider.
                    windowType = Enum.GetName(typeof(VisualBackgroundType), args.cur.VisualBackgroundType);
                    break;
                case VisualBackgroundType.Spidercam:
                    windowType = Enum.GetName(typeof(VisualBackgroundType), args.cur.VisualBackgroundType);
                    break;
                // Both arm cameras share one layout, looked up as MovingCam_ArchSlider.
                case VisualBackgroundType.ArmLeft:
                    windowType = "MovingCam";
                    break;
                case VisualBackgroundType.ArmRight:
                    windowType = "MovingCam";
                    break;
            }
            // Background types not listed above choose no name, but they are still shown and
            // configured.
            Show();
            var config = scene.Config.GetWindowConfig(string.Format("{0}_{1}", windowType, "ArchSlider"));
            AppliedFrom(config);
        }

        /// <summary>
        /// Empty overrides of the UIWindow show and hide hooks.
        /// </summary>
        protected override void OnHide() { }
        protected override void OnShow() { }
    }
}
