/*
 * Toggles a window between its navigation and exit controls from UI messages, and repositions it
 * on every camera-slot switch. The layout comes from scene config under a key built from the
 * slot's view type and the window name.
 */
using UnityEngine;

namespace SoccerVR
{
    public class NavigationWindow : UIWindow
    {
        [SerializeField]
        GameObject navigation;

        [SerializeField]
        GameObject exit;

        string windowName = "NavigationWindow";

        /// <summary>
        /// Welcome shows navigation and hides exit; Live does the reverse; any other message
        /// changes nothing.
        /// </summary>
        public override void ReceiveMessage(int msg, object param)
        {
            if((int)UIMessage.Welcome == msg)
            {
                navigation.SetActive(true);
                exit.SetActive(false);
            }
            else if ((int)UIMessage.Live == msg)
            {
                exit.SetActive(true);
                navigation.SetActive(false);
            }
        }

        public void Exit()
        {
            BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
        }

        override public void Create()
        {
            // Subscribes to the current scene's slot-switch event.
            SceneManager.CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSwitch);
        }

        /// <summary>
        /// Shows the window before validating the argument, so it becomes visible even when the
        /// event carries no slot.
        /// </summary>
        void OnSwitch(object msg)
        {
            Show();
            Event_OnSwitchArgs arg = msg as Event_OnSwitchArgs;
            if (arg == null || arg.cur == null)
                return;

            UIConfig cfg = GetWindowConfigBySlot(scene, arg.cur, windowName);

            AppliedFrom(cfg);
        }

        override protected void OnHide()
        {
            
        }

        override protected void OnShow()
        {
           
        }

        /// <summary>
        /// Builds key "{prefix}_{windowName}": Public uses "Public360Camera" when the stream's
        /// first video is Sphere360, else "Public"; Spidercam and SlideCamera use their enum names;
        /// arm and alternative slots use "MovingCam", e.g. "MovingCam_NavigationWindow". A null
        /// scene or empty name returns the zero-scale default.
        /// </summary>
        public static UIConfig GetWindowConfigBySlot(IScene scene, CameraSlot slot, string windowName)
        {
            UIConfig cfg = new UIConfig { LocalPos = Vector3.zero, LocalEuler = Vector3.zero, LocalScale = Vector3.zero };
            if (scene != null)
            {
                // The stream is looked up through SceneManager.CurScene, not through the scene
                // parameter.
                VideoStream s = SceneManager.CurScene.Get<FootballPlayer>().GetStreamByCameraSlot(slot);
                string fix = "";
                switch(slot.VisualBackgroundType)
                {
                    case VisualBackgroundType.Public:
                        if (s.Videos[0].Type == "Sphere360")
                        {
                            fix = "Public360Camera";
                        }
                        else
                            fix = System.Enum.GetName(typeof(VisualBackgroundType), slot.VisualBackgroundType);
                        break;
                    case VisualBackgroundType.Spidercam:
                    case VisualBackgroundType.SlideCamera:
                        fix = System.Enum.GetName(typeof(VisualBackgroundType), slot.VisualBackgroundType);
                        break;
                    case VisualBackgroundType.ArmLeft:
                    case VisualBackgroundType.ArmRight:
                    case VisualBackgroundType.AlternativeLeft:
                    case VisualBackgroundType.AlternativeRight:
                        fix = "MovingCam";
                        break;
                }

		        if (!string.IsNullOrEmpty(windowName)){
					cfg = scene.Config.GetWindowConfig(string.Format("{0}_{1}",fix,windowName));
				}else{
					Debug.Log("WindowName is Null !");
				}
            }
            return cfg;
        }
    }
}
