using UnityEngine;

namespace RallaLia
{
    public class IODevice
    {
        //鼠标事件
        public static bool TouchPressed()
        {
            return Input.GetMouseButtonDown(0);
        }
        public static bool TouchDown()
        {
            return (!Input.GetMouseButtonDown(0) && Input.GetMouseButton(0));
        }
        public static bool TouchUp()
        {
            return !Input.GetMouseButton(0);
        }
        public static Vector2 GetPixelPos()
        {
            return Input.mousePosition;
        }
        public static bool ClickButtonUp()
        {
            return APPMessageOperate.getInstace().HotClickUp;
        }
        public static bool ClickButtonDown()
        {
            return APPMessageOperate.getInstace().HotClickDown;
        }
        public static bool HaveHardwareReturnBtn()
        {
            return false;
        }
        public static bool SpecialHMDButtonUp()
        {
            return false;
        }

        public static bool AllowClickFromTouch()
        {
            return false;
        }

        public static float GetScrollSensitivity()
        {
#if PLATFORM_MOBILE
            return 5.0f;
#else
            return 0.3f;
#endif
        }

        public static bool ClickL2ButtonDown()
        {
            return false;
        }

        public static bool ClickLeftArrowButtonDown()
        {
            return false;
        }


        public static bool ClickRightArrowButtonDown()
        {
            return false;
        }


        public static bool ClickR2ButtonDown()
        {
            return false;
        }

        public static bool ClickReturnButtonDown()
        {
            return Input.GetKeyDown(KeyCode.Escape);
        }

        public static bool ClickXButtonDown()
        {
            return false;

        }

        public static bool ClickUpArrowButtonDown()
        {
            return false;

        }

        public static bool ClickDownArrowButtonDown()
        {
            return false;

        }
    }
}
