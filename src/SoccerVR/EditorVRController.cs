/*
 * Provides mouse and keyboard input for the editor through the VR controller interface. The left
 * mouse button drives the click properties, the mouse position is the touch position, and Escape
 * raises the back event. The controller is not a component, so the constructor adds a nested
 * MonoBehaviour to VRManager's game object, and its Update polls Escape every frame.
 * VRManager.Instance must already exist when the controller is constructed.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using RallaLia.VR;
using RallaLia.UI;

namespace SoccerVR
{
	public class EditorVRController : IVRController
	{
        public class UpdateHandler : MonoBehaviour{
            /// <summary>
            /// The backing event stays private, so other code can only subscribe and unsubscribe
            /// through UpdateEvent.
            /// </summary>
            private event Action updateEvent;
            public event Action UpdateEvent{
                add{
                    this.updateEvent += value;
                }
                remove{
                    this.updateEvent -= value;
                }
            }
            void Update()
            {
                if (this.updateEvent != null)
                    this.updateEvent();
            }
        }
        public EditorVRController()
        {
            // Each construction adds a separate component, so every instance gets its own
            // per-frame Escape check on the same game object.
            UpdateHandler handler = VRManager.Instance.gameObject.AddComponent<UpdateHandler>();
            handler.UpdateEvent += () =>
            {
                if (Input.GetKeyUp(KeyCode.Escape))
                {
                    if (OnBackButton != null)
                        OnBackButton();
                }
            };
        }

        #region IVRController implementation

        public event Action OnBackButton;

        public bool ClickBtnDown
        {
            get { return Input.GetMouseButtonDown(0) ; }
        }

        public bool ClickBtn
        {
            get { return Input.GetMouseButton(0) ; }
        }

        public bool ClickBtnUp
        {
            get { return Input.GetMouseButtonUp(0) ; }
        }

        public void OnClickBack(){
            if (OnBackButton != null)
                OnBackButton();
        }

        /// <summary>
        /// ClickOnce is always false in the editor.
        /// </summary>
        public bool ClickOnce()
        {
            return false;
        }

        public bool IsTouching
        {
            get {
				// Holding Left Alt while the mouse is pressed stops the press from counting as a
				// touch, so the mouse can be held down without touching.
				return Input.GetMouseButton (0) && !Input.GetKey (KeyCode.LeftAlt);
			}
        }

        public Vector2 TouchPos
        {
            get { return Input.mousePosition; }
        }

        public bool AutoGazeClick
        {
            get { return false; }
        }

        public Camera EventCamera
        {
            get { return Camera.main; }
        }

        public bool IsHeadControll
        {
            get { return true; }
        }
    
        #endregion
    }
}
