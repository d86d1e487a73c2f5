/*
 * Maps the VR controller interface onto the headset runtime. Clicks, touch and position come from
 * IODevice, gaze state and the event camera come from VrInterface, and head control comes from
 * MivetixInputManager. Each click property combines the left mouse button with the device click
 * button. The touchpad also counts as a click only when IODevice.AllowClickFromTouch returns true.
 * OnBackButton is raised from OnClickBack, which LauncherViewer connects to the context manager's
 * custom back.
 */
using System;
using UnityEngine;
using RallaLia;
using RallaLia.UI;
using RallaLia.VR;

namespace SoccerVR
{
    public class LauncherController : IVRController
    {

        #region 监听返回按键
        public void OnClickBack()
        {
            if (OnBackButton != null)
            {
                OnBackButton();
             }
        }

        #endregion

        #region IVRController implementation
		public event Action OnBackButton;

		public bool ClickOnce()
        {
            // A single click is reported when the special HMD button is released.
            return IODevice.SpecialHMDButtonUp();
        }

		public bool IsTouching
        {
            get
            {
				return IODevice.TouchDown();
            }
        }

		public Vector2 TouchPos
        {
            get
            {
                // The pixel position is scaled by the scroll sensitivity, so pixel (100, 50) with
                // sensitivity 2 gives (200, 100).
                return IODevice.GetPixelPos() * IODevice.GetScrollSensitivity();
            }
        }

        public bool AutoGazeClick{
            get { return VrInterface.IsGazeControl();}
        }

        public Camera EventCamera
        {
			get
			{
                return VrInterface.ActiveEventCamera();
			}
        }

        public bool IsHeadControll{
            // Head control is reported only when the input manager is in Gaze mode.
            get { return Singleton<MivetixInputManager>.Instance.InputMode == MivetixInputManager.MivetixInputMode.Gaze; }
        }

        #endregion

        #region IController Event

        public bool ClickBtnDown
        {
            get
            {
                // The press edge uses TouchPressed for the touchpad. The held and release
                // properties below use TouchDown and TouchUp.
                if (IODevice.AllowClickFromTouch())
                    return Input.GetMouseButtonDown(0) || IODevice.ClickButtonDown() || IODevice.TouchPressed();
                return Input.GetMouseButtonDown(0) || IODevice.ClickButtonDown() ;
            }
        }

        public bool ClickBtn
        {
            get
            {
                if (IODevice.AllowClickFromTouch())
                    return Input.GetMouseButton (0) || IODevice.ClickButtonDown () || IODevice.TouchDown ();
				return Input.GetMouseButton(0) || IODevice.ClickButtonDown();
            }
        }

        public bool ClickBtnUp
        {
			get
			{
				if(IODevice.AllowClickFromTouch())
					return Input.GetMouseButtonUp(0) || IODevice.ClickButtonUp() || IODevice.TouchUp();
				return Input.GetMouseButtonUp(0) || IODevice.ClickButtonUp();
			}
        }
        #endregion
    }
}
