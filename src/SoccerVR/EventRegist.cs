/*
 * Queues referee and score messages pushed by VRData and shows them one at a time on an animated
 * banner. One frame after Start, the banner prefab is added under the scene UI root and both data
 * paths are registered. SetInfo deserialises each push and queues it, holding back repeats of the
 * queue head. Update runs a small state machine: when the banner is invisible it dispatches the
 * next message and triggers the rise. While the banner is shown, further messages are dispatched 2
 * seconds apart, and once the queue is empty it waits 1 second and triggers the drop.
 */
using SoccerVR.LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace SoccerVR
{
    public class EventRegist : MonoBehaviour
    {
        #region
        //定义动画状态
        public enum AnimationState
        {
            rising,
            show,
            drop,
            invisible
        }
        #endregion

        #region 事件常量定义
        GameObject eventPrefab;        //事件信息的版式 预制体
        Queue<object> prefabInfoQueue;  //版式队列
        AnimationState state;
        Animator animator;
        #endregion


        /// <summary>
        /// False while a delayed update is pending; it stops a new dequeue while the banner is
        /// shown and also holds back the drop.
        /// </summary>
        private bool FinishDoAfterSec = true;
        /// <summary>
        /// Time since level load of the most recent enqueue, used for the one-second repeat window.
        /// </summary>
        float _Time = 0;

        void Start()
        {
            // The coroutine stops at its first yield before it does anything, so the queue created
            // on the next line exists before any listener can fire.
            StartCoroutine(RegisterEvent());
            prefabInfoQueue = new Queue<object>();
            state = AnimationState.invisible;
        }
        IEnumerator RegisterEvent()
        {
            // Yielding a number waits a single frame.
            yield return 4;
            eventPrefab = UITools.AddChild(SceneManager.CurScene.UIRoot.gameObject, AssetManager.Load<GameObject>("Prefabs\\SceneFootball\\EventPrefab"), Vector3.zero);
            animator = eventPrefab.GetComponentInChildren<Animator>();
            Debug.Log("OnShow Event");
            VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/Referee", SetInfo);
            VRSingleton<VRData>.Instance.RegisterListener("Data/GameInformation/RealTime/Push/GameScore", SetInfo);

        }
        void SetInfo(string path)
        {
            string info = VRSingleton<VRData>.Instance.GetResultWithPath(path) as string;
            object objInfo = null;
            // The path decides which type the payload is deserialised into; only these two paths
            // are registered.
            if (path == "Data/GameInformation/RealTime/Push/Referee")
            {
                objInfo = JsonMapper.ToObject<RefereeInfo>(info);
            }
            else if (path == "Data/GameInformation/RealTime/Push/GameScore")
            {
                objInfo = JsonMapper.ToObject<ScoreInfo>(info);
            }
            // A message equal to the queue head is queued only when more than 1 s has passed since
            // the last enqueue.
            if (prefabInfoQueue.Count > 0)
            {
                object peek = prefabInfoQueue.Peek();
                // Equals decides what counts as a repeat. For example, a duplicate that arrives
                // 0.4 s after the last enqueue is dropped, and one that arrives 1.5 s after is
                // queued.
                if (peek.Equals(objInfo))
                {
                    if (Time.timeSinceLevelLoad - _Time > 1)
                    {
                        prefabInfoQueue.Enqueue(objInfo);
                        _Time = Time.timeSinceLevelLoad;
                    }
                    return;
                }
            }
            prefabInfoQueue.Enqueue(objInfo);
            _Time = Time.timeSinceLevelLoad;
        }

        /// <summary>
        /// Score-only counterpart of SetInfo that checks the queue head and the one-second window
        /// before queuing.
        /// </summary>
        void SetGameScoreInfo(string path)
        {
            string info = VRSingleton<VRData>.Instance.GetResultWithPath(path) as string;
            ScoreInfo objInfo = JsonMapper.ToObject<ScoreInfo>(info);
            if (prefabInfoQueue.Count > 0)
            {
                ScoreInfo peek = (ScoreInfo)prefabInfoQueue.Peek();
                if (peek.Equals(objInfo))
                {
                    if (Time.timeSinceLevelLoad - _Time > 1)
                    {
                        prefabInfoQueue.Enqueue(objInfo);
                        _Time = Time.timeSinceLevelLoad;
                        return;
                    }
                }
            }
            prefabInfoQueue.Enqueue(objInfo);
            _Time = Time.timeSinceLevelLoad;
        }

        //Test
        public void TestSetRefereeInfo(string path,RefereeInfo s)
        {
            if (path == "Data/GameInformation/RealTime/Push/Referee")
            {
                prefabInfoQueue.Enqueue(s);
            }
            else if (path == "Data/GameInformation/RealTime/Push/GameScore")
            {
                prefabInfoQueue.Enqueue(s);
            }
        }

        void Update()
        {
            // Nothing runs until RegisterEvent has created the banner and found its Animator.
            if (!animator) return;
            //状态切换逻辑 ，只要队列里面有消息，就把状态切换成从上而下运动状态
            if (prefabInfoQueue.Count > 0)
            {
                //若状态为不可见，则显示该元素并更改状态为从上而下
                if (state == AnimationState.invisible)
                {
                    object p = prefabInfoQueue.Dequeue();
                    if (p is RefereeInfo)
                    {
                        SceneManager.CurScene.Events.DispathMsg(SceneFootball.Event_Push, p);
                    }
                    else if (p is ScoreInfo)
                    {
                        SceneManager.CurScene.Events.DispathMsg(SceneFootball.Event_Score, p);
                    }
                    // The state moves on to show once the Animator reports eventShow, which is
                    // checked below.
                    state = AnimationState.rising;
                    animator.SetTrigger("come");
                }
                else if (state == AnimationState.show)
                {
                    // Only one delayed update runs at a time; the dequeued message is dispatched 2
                    // seconds later.
                    if (FinishDoAfterSec)
                    {
                        //版式动画已经上去，更改版式信息
                        Debug.Log("已有版式在显示，3秒钟后改变参数消息");
                        FinishDoAfterSec = false;
                        StartCoroutine(DoAfterSec(2, prefabInfoQueue.Dequeue()));
                        Debug.Log("开始等待，开始更改已有版式的信息.队列中的未上版式数量 " + prefabInfoQueue.Count);
                    }
                }
            }
            else
            {
                //消息处理完毕之后，从上往下史版式消失
                if (FinishDoAfterSec && state == AnimationState.show)
                {
                    // Setting drop here keeps later frames from starting a second countdown.
                    state = AnimationState.drop;
                    StartCoroutine(CountDownAndDisappear(1));
                }
            }

            //检查动画状态
            if (state == AnimationState.rising)
            {
                // Polled every frame; the state moves on only once the named state is current on
                // Animator layer 0.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("eventShow"))
                {
                    state = AnimationState.show;
                }
            }
            else if (state == AnimationState.drop)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    state = AnimationState.invisible;
                }
            }
        }
        /// <summary>
        /// Dispatches the content through the same events a fresh message would use, then clears
        /// the pending flag so that Update can take the next message or start the drop.
        /// </summary>
        IEnumerator DoAfterSec(int sec, object content)
        {
            yield return new WaitForSeconds(sec);
            object msgContent = content;
            if (msgContent is RefereeInfo)
            {
                RefereeInfo info = msgContent as RefereeInfo;
                SceneManager.CurScene.Events.DispathMsg(SceneFootball.Event_Push, info);
            }
            else if (msgContent is ScoreInfo)
            {
                ScoreInfo s = msgContent as ScoreInfo;
                SceneManager.CurScene.Events.DispathMsg(SceneFootball.Event_Score, s);
            }
            FinishDoAfterSec = true;
        }
        /// <summary>
        /// Keeps the banner up for sec seconds before the go trigger; the state stays drop until
        /// the Animator is back at Idle.
        /// </summary>
        IEnumerator CountDownAndDisappear(int sec)
        {
            yield return new WaitForSeconds(sec);
            animator.SetTrigger("go");
        }
    }
}
