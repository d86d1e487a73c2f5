/*
 * A control panel placed in front of the viewer. Other code assigns the UnityAction callbacks, and
 * each enable binds the assigned ones to the click events of their trigger objects. The first
 * enable also sets up a video progress window when the football scene is in review status. Each
 * show turns the panel to face along the head's forward direction, 10 units from the world origin.
 * The ShowControlPannel message shows the panel only when it is inactive and no WindowsOpen object
 * is active; otherwise it hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UIController;
using UnityEngine.Events;
namespace SoccerVR
{
    public class PolyControlPanel : UIWindow
    {
        [HideInInspector]
        public UnityAction Recenter;
        [HideInInspector]
        public UnityAction Return;
        [HideInInspector]
        public UnityAction ShowScene;
        [HideInInspector]
        public UnityAction ShowDetailPanel;
        [HideInInspector]
        public UnityAction ShowVirtualScreen;

        [SerializeField]
        private GameObject RecenterTrigger;
        [SerializeField]
        private GameObject ReturnTriger;
        [SerializeField]
        private GameObject ShowSceneTrigger;
        [SerializeField]
        private GameObject ShowDetailPanelTrigger;
        [SerializeField]
        private GameObject ShowVirtualScreenTrigger;
        public GameObject WindowsOpen = null;
        bool isInit = false;
        public VideoProgressWindow MovieProgressPanel = null;
        /// <summary>
        /// Listeners are removed and added again on every enable, so repeated enables fire each
        /// callback once per click.
        /// </summary>
        private void OnEnable()
        {
            // The flag limits the progress window setup to the first enable.
            if (!isInit)
            {
                isInit = true;
                SetUpMovieSlider();
            }
            // Only callbacks assigned before this enable are bound; one assigned later is bound on
            // the next enable.
            if (Recenter != null)
            {
                UIHandler<UIClickHandler>.Get(RecenterTrigger).OnClick.RemoveListener(Recenter);
                UIHandler<UIClickHandler>.Get(RecenterTrigger).OnClick.AddListener(Recenter);
            }
            if (Return != null)
            {
                UIHandler<UIClickHandler>.Get(ReturnTriger).OnClick.RemoveListener(Return);
                UIHandler<UIClickHandler>.Get(ReturnTriger).OnClick.AddListener(Return);
            }
            if (ShowScene != null)
            {
                UIHandler<UIClickHandler>.Get(ShowSceneTrigger).OnClick.RemoveListener(ShowScene);
                UIHandler<UIClickHandler>.Get(ShowSceneTrigger).OnClick.AddListener(ShowScene);
            }
            if(ShowDetailPanel != null)
            {
                UIHandler<UIClickHandler>.Get(ShowDetailPanelTrigger).OnClick.RemoveListener(ShowDetailPanel);
                UIHandler<UIClickHandler>.Get(ShowDetailPanelTrigger).OnClick.AddListener(ShowDetailPanel);
            }
            if (ShowVirtualScreen != null)
            {
                UIHandler<UIClickHandler>.Get(ShowVirtualScreenTrigger).OnClick.RemoveListener(ShowVirtualScreen);
                UIHandler<UIClickHandler>.Get(ShowVirtualScreenTrigger).OnClick.AddListener(ShowVirtualScreen);
            }
        }

        private void OnDestroy()
        {
        }

        protected override void OnHide()
        {
        }

        public void ShowVirtualButton(bool show)
        {
            ShowVirtualScreenTrigger.gameObject.SetActive(show);
        }

        protected override void OnShow()
        {
            Reset();
        }
        void SetUpMovieSlider()
        {
            // The cast throws if the current scene is not a SceneFootball.
            SceneFootball sceneFootball = (SceneFootball)SceneManager.CurScene;
            if (sceneFootball.Status == LivingStatus.Review)
            {
                // An assigned progress window is reused instead of creating a new one.
                if (!MovieProgressPanel)
                    MovieProgressPanel = sceneFootball.UIRoot.CreateWindow<VideoProgressWindow>();
                // The video source is set before OnStart and Show.
                MovieProgressPanel.VideoInstance = sceneFootball.Player.VideoInterface;
                MovieProgressPanel.OnStart();
                MovieProgressPanel.Show();
            }
        }

        public void Reset()
        {
            Vector3 direction = VRManager.Viewer.Head.forward;
            transform.forward = direction;
            // The position is the direction scaled, not offset from the head: a forward of (0,0,1)
            // puts the panel at (0,0,10).
            transform.position = direction * 10.0f;
        }
        public override void ReceiveMessage(int msg, object param)
        {
            bool newVersionWindowOpen = false;
            if (WindowsOpen != null)
            {
                newVersionWindowOpen = WindowsOpen.activeInHierarchy;
            }

            switch (msg)
            {
                case (int)MessageDef.ShowControlPannel:
                    {
                        // An open WindowsOpen object forces the hide branch, even when the panel
                        // itself is hidden.
                        if (!this.gameObject.activeInHierarchy && !newVersionWindowOpen)
                        {
                            Show();

                        }
                        else
                        {
                            Hide();
                        }
                        break;
                    }
            }
        }
    }
}
