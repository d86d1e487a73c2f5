/*
 * Polls mouse or touch input on each OnUpdate call and passes it, with one shared position array,
 * to registered callbacks. Handlers are picked by their index in registration order: 0 for press,
 * 1 for release and 2 for movement. Indexes 0 to 2 must be filled through AddOperationFunc before
 * matching input arrives. The single instance comes from getInstance. Windows player and editor
 * read the mouse, Android reads touches, and other platforms dispatch nothing.
 */
namespace VR_UI_SYSTEM
{
    using UnityEngine;
    using System.Collections.Generic;

    public class CameraOperation
    {
        private CameraOperation()
        {
            func_list = new List<Operation>(); 
            // Mouse input needs one slot; other platforms get eight, one per touch index.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
                points = new Vector3[1];
            else
                points = new Vector3[8];
        }
        //释放全部函数事件//清空事件列表
        public void ReleaseOperationFunc()
        {
            if (func_list != null)
                func_list.Clear(); 
        }
        //添加事件
        public void AddOperationFunc(Operation lpFunc)
        {
            if (func_list != null)
                func_list.Add(lpFunc); 
        }

        static CameraOperation hInstance = null;
        //单件模式
        public static CameraOperation getInstance()
        {//如果实例为空，初始化
            // The private constructor makes this the only way to obtain an instance.
            if (hInstance == null)
                hInstance = new CameraOperation();
            return hInstance;
        } 
        //取得按下的点
        public Vector3 CurrentPosition(int index)
        {
            // An index at or past the array length returns Vector3.zero. Slots keep their last
            // written value, so a lifted finger's point stays until it is overwritten.
            if (points != null && index < points.Length)
                return points[index];
            else
                return Vector3.zero;
        }
        //事件回掉函数
        public void OnUpdate()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.WindowsPlayer:
                    {
                        // Button carries state across frames: a press sets it to 1 for right or 0
                        // for left, a release sets it back to 2, and movement handlers receive it.
                        // So a drag with the left button held reports 0, and a plain hover reports
                        // 2.
                        points[0] = Input.mousePosition;

                        //事件处理
                        if (points != null)
                        {
                            int button = 0;

                            // Only one event is dispatched per call, checked in this order, so a
                            // right press in the same frame as a left press is reported alone.
                            if (Input.GetMouseButtonDown(1))
                            {
                                Operation lpFunc = func_list[0];
                                // The assignment chain sets both the local and the field to 1 and
                                // passes 1.
                                lpFunc(Button = button = 1, points);
                            }
                            else if (Input.GetMouseButtonDown(0))
                            {
                                Operation lpFunc = func_list[0];
                                lpFunc(Button = button = 0, points);
                            }
                            else if (Input.GetMouseButtonUp(1))
                            {
                                Operation lpFunc = func_list[1];
                                lpFunc(Button = button = 1, points);
                                Button = 2;
                            }
                            else if (Input.GetMouseButtonUp(0))
                            {
                                Operation lpFunc = func_list[1];
                                lpFunc(Button = button = 0, points);
                                Button = 2;
                            }
                            else if ((Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
                            {
                                Operation lpFunc = func_list[2];
                                lpFunc(Button, points);
                            }
                        }
                        break;
                    }
                case RuntimePlatform.Android:
                    {
                        // Each touch is stored at its own index, then the whole array is
                        // dispatched, so handlers see every point written so far. Every touch
                        // reports button 0, and on this platform Button is never reset to 2.
                        // Stationary and canceled touches dispatch nothing.
                        for (int i = 0; i < Input.touchCount; i++)
                        {
                            Touch single_touch = Input.GetTouch(i);

                            points[i] = single_touch.position;
                            //事件处理
                            if (points != null)
                            {
                                int button = 0;

                                if (single_touch.phase == TouchPhase.Began)
                                {
                                    Operation lpFunc = func_list[0];
                                    lpFunc(Button = button = 0, points);
                                }
                                else if (single_touch.phase == TouchPhase.Moved)
                                {
                                    Operation lpFunc = func_list[2];
                                    lpFunc(Button = button = 0, points);
                                }
                                else if (single_touch.phase == TouchPhase.Ended)
                                {
                                    Operation lpFunc = func_list[1];
                                    lpFunc(Button = button = 0, points);
                                }
                            }
                        }
                        break;
                    }
                // iOS, like any platform without a case here, dispatches nothing.
                case RuntimePlatform.IPhonePlayer:
                    break;
                // The editor branch repeats the Windows player branch step for step.
                case RuntimePlatform.WindowsEditor:
                    {
                        points[0] = Input.mousePosition;

                        //事件处理
                        if (points != null)
                        {
                            int button = 0;

                            if (Input.GetMouseButtonDown(1))
                            {
                                Operation lpFunc = func_list[0];
                                lpFunc(Button = button = 1, points);
                            }
                            else if (Input.GetMouseButtonDown(0))
                            {
                                Operation lpFunc = func_list[0];
                                lpFunc(Button = button = 0, points);
                            }
                            else if (Input.GetMouseButtonUp(1))
                            {
                                Operation lpFunc = func_list[1];
                                lpFunc(Button = button = 1, points);
                                Button = 2;
                            }
                            else if (Input.GetMouseButtonUp(0))
                            {
                                Operation lpFunc = func_list[1];
                                lpFunc(Button = button = 0, points);
                                Button = 2;
                            }
                            else if ((Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0))
                            {
                                Operation lpFunc = func_list[2];
                                lpFunc(Button, points);
                            }
                        }
                        break;
                    } 
            }
        }

        /// <summary>
        /// Starts at 2, the no-button value that holds between a release and the next press.
        /// </summary>
        int Button = 2;
        Vector3[] points = null;

        /// <summary>
        /// Callbacks receive the button code (0 left, 1 right, 2 none) and the shared points array
        /// itself.
        /// </summary>
        public delegate void Operation(int Button, Vector3[] point);
        List<Operation> func_list = null;
    }
}
