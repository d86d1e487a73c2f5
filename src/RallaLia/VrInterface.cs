/*
 * Static helpers that reach the GvrViewer singleton for the reticle, head, cameras, head pose,
 * stereo scale and recentering. They read MivetixInputManager's input mode to choose the event
 * camera. Apart from Recenter, none of them checks for a missing viewer first.
 */
using UnityEngine;

namespace RallaLia
{
    public class VrInterface
    {

        public static GameObject GetReticle()
        {
            GvrViewer sdk = GvrViewer.Instance;
            // Passing true includes inactive children, so the reticle is found even while it is
            // hidden.
            return sdk.GetComponentInChildren<RallaLia.VR.GazeReticle>(true).gameObject;
        }
        public static GameObject GetMain()
        {
            GvrViewer sdk = GvrViewer.Instance;
            return sdk.transform.gameObject;
        }
        public static GameObject GetHead()
        {
            // Goes through GvrViewer.Controller rather than the Instance used by the other
            // getters.
            return GvrViewer.Controller.Head.gameObject;
        }

        public static Quaternion GetHeadRotation()
        {
            GvrViewer sdk = GvrViewer.Instance;
            return sdk.HeadPose.Orientation;
        }


        //设置双视口的比例
        public static void SetStereoScale(float scale)
        {
            GvrViewer.Instance.StereoScreenScale = scale;
        }
        public static Camera GetLeftCamera()
        {
            // Cameras are found by child name under the head, so renaming those objects breaks
            // these getters.
            return GvrViewer.Controller.Head.FindChild("Main Camera Left", true).GetComponent<Camera>();
        }
        public static Camera GetRightCamera()
        {
            return GvrViewer.Controller.Head.FindChild("Main Camera Right", true).GetComponent<Camera>();
        }
        public static Camera GetMainCamera() //注意非双目模式返回的相机
        {
            // Uses the one-argument FindChild overload, unlike the left and right camera getters.
            return GvrViewer.Controller.Head.FindChild("Main Camera").GetComponent<Camera>();
        }


        //能量饼训练中，头还需恢复到0度面向正前
        public static void Recenter()
        {
            GvrViewer sdk = GvrViewer.Instance;
            Debug.Log("sdk = " + sdk);
            // The only helper here that tolerates a missing viewer; it logs and does nothing
            // instead.
            if (null != sdk)
            {
                sdk.Recenter();
            }
        }

        public static Vector2 ScreenSize()
        {
            return new Vector2(Screen.width, Screen.height);
        }

        public static void DoExitToLauncher()
        {
        }

        public static bool IsControllerConnected()
        {
            return false;
        }

        // 注视还是手柄 -----
        public static bool IsGazeControl()
        {
            // True only in Gaze mode; any other mode, such as Laser, returns false.
            return (Singleton<MivetixInputManager>.Instance.InputMode == MivetixInputManager.MivetixInputMode.Gaze);
        }
        public static Camera ActiveEventCamera()
        {
            // In Laser mode the event camera is the one on the laser object, or null when there is
            // no laser. Every other mode uses Camera.main.
            if (Singleton<MivetixInputManager>.Instance.InputMode == MivetixInputManager.MivetixInputMode.Laser)
            {
                // Uses Unity's object-to-bool test, so a destroyed laser also counts as missing.
                if (Singleton<MivetixInputManager>.Instance.laser)
                    return Singleton<MivetixInputManager>.Instance.laser.GetComponent<Camera>();
                else
                    return null;
            }
            else
            {
                return Camera.main;
            }
        }

    }
}
