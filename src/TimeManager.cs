/*
 * Schedules callbacks frame by frame using three lists of TimeStruct. One list holds one-shot
 * callbacks due at a Time.time value, one holds callbacks run every third frame, and one holds
 * click-throttle entries keyed by a flag that expire at a time. Update processes all three at most
 * once per frame. Adding, detaching and running entries on the one-shot and recurring lists share
 * one lock per list, while the click list takes no lock.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;

/// <summary>
/// 时间管理类
/// </summary>
public class TimeManager : SynSingleton<TimeManager>
{
    /// <summary>
    /// 需要执行一次的容器
    /// </summary>
    List<TimeStruct> TimeOneInvokes = new List<TimeStruct>();
    /// <summary>
    /// 需要循环执行的容器
    /// </summary>
    List<TimeStruct> TimeRecyecleInvokes = new List<TimeStruct>();
    /// <summary>
    /// 时间间隔时间控制
    /// </summary>
    List<TimeStruct> TimeDelayClick = new List<TimeStruct>();

    /// <summary>
    /// 一次的锁
    /// </summary>
    object lockerOne = new object();
    /// <summary>
    /// 更新的锁
    /// </summary>
    object lockerRecyle = new object();

    /// <summary>
    /// The frame last processed. The starting value of -1 matches no frame, so the first Update
    /// call always runs.
    /// </summary>
    int steppedFrame = -1;

    public void Update()
    {
        if (steppedFrame == Time.frameCount) return;
        steppedFrame = Time.frameCount;
        UpdateOneInvoke();
        ControlClickDelay();
        //每三帧执行一次
        if (Time.frameCount % 3 == 0)
        {
            // Runs on frames whose count is divisible by 3, for example 3, 6 and 9.
            UpdateRecyecleInvoke();
        }
    }
    void UpdateOneInvoke()
    {
        lock (lockerOne)
        {
            if (TimeOneInvokes.Count >= 1)
            {
                // Iterating backwards keeps removals from shifting unvisited entries. A callback
                // may itself add or detach entries, since the lock is re-entrant on the same
                // thread, so the index is rechecked before removal.
                for (int i = TimeOneInvokes.Count - 1; i >= 0; i--)
                {
                    if ((TimeOneInvokes[i] != null) && (TimeOneInvokes[i].time <= Time.time))
                    {
                        TimeStruct task = TimeOneInvokes[i];
                        try
                        {
                            TimeOneInvokes[i].fun();
                            if (i < TimeOneInvokes.Count && i >= 0)
                            {
                                // Remove compares references, because TimeStruct is a class, so it
                                // removes this exact entry.
                                TimeOneInvokes.Remove(TimeOneInvokes[i]);
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.LogWarning("e == " + e);
                            // A throwing callback is logged and removed, so it is not retried.
                            TimeOneInvokes.Remove(task);
                        }
                    }
                }
            }
        }

    }

    void UpdateRecyecleInvoke()
    {
        lock (lockerRecyle)
        {
            for (int i = 0; i < TimeRecyecleInvokes.Count; i++)
            {
                // Every recurring entry runs on each third frame, regardless of its time field.
                if (TimeRecyecleInvokes[i] != null)
                    TimeRecyecleInvokes[i].fun();
            }
        }
    }
    void ControlClickDelay()
    {
        for (int i = TimeDelayClick.Count - 1; i >= 0; i--)
        {
            if ((TimeDelayClick[i] != null) && (TimeDelayClick[i].time <= Time.time))
            {
                TimeDelayClick.Remove(TimeDelayClick[i]);
            }
        }
    }
    /// <summary>
    /// 设置只执行一次的 时间方法
    /// </summary>
    /// <param name="mTime">延迟的秒数</param>
    /// <param name="mfun">方法委托体</param>
    public void SetTime(float mTime, FunCanleAndConfirm mfun)
    {
        lock (lockerOne)
        {
            TimeStruct mTimeTask = new TimeStruct();
            // The due time is absolute. For example, a call at 10.0 s with 2.5 gives 12.5, and the
            // callback runs on the first frame where Time.time >= 12.5. A zero or negative delay
            // runs on the next Update.
            mTimeTask.time = Time.time + mTime;
            mTimeTask.fun = mfun;
            mTimeTask.IsInvoke = false;
            TimeOneInvokes.Add(mTimeTask);
        }
    }
    /// <summary>
    ///  设置每三帧执行一次的方法
    /// </summary>
    /// <param name="mfun">方法委托句柄</param>
    public void UpdateSetTime(FunCanleAndConfirm mfun)
    {
        lock (lockerRecyle)
        {
            TimeStruct mTimeTask = new TimeStruct();
            mTimeTask.fun = mfun;
            TimeRecyecleInvokes.Add(mTimeTask);
        }
    }

    /// <summary>
    /// 每次操作延长
    /// </summary>
    /// <param name="flag">操作按钮名</param>
    /// <param name="mTime">时间</param>
    public void SetClickDelay(string flag,float mTime)
    {
        // Duplicate flags are allowed, and each entry expires independently.
        TimeStruct mTimeTask = new TimeStruct();
        mTimeTask.time = Time.time + mTime;
        mTimeTask.clickFlag = flag;
        mTimeTask.IsInvoke = false;
        TimeDelayClick.Add(mTimeTask);
    }

    /// <summary>
    /// Returns true while any unexpired entry with the flag remains; expired entries are purged at
    /// the start of each Update.
    /// </summary>
    public bool GetClickDelay(string flag)
    {
        bool mClick = false;
        for (int i = TimeDelayClick.Count - 1; i >= 0; i--)
        {
            if ((null!= TimeDelayClick[i])&&(TimeDelayClick[i].clickFlag.Equals(flag)))
            {
                mClick = true;
                return mClick;
            }
        }
        return mClick;
    }
    /// <summary>
    /// 清除循环的方法
    /// </summary>
    public void DetachUpdateFun(FunCanleAndConfirm mfun)
    {
        lock (lockerRecyle)
        {
            for (int i = 0; i < TimeRecyecleInvokes.Count; i++)
            {
                // Delegate equality compares target and method, so a new delegate for the same
                // method matches. i-- rechecks the entry shifted into the removed slot.
                if ((TimeRecyecleInvokes[i]!=null)&&(TimeRecyecleInvokes[i].fun == mfun))
                {
                    TimeRecyecleInvokes.Remove(TimeRecyecleInvokes[i]);
                    i--;
                }
            }
        }
    }
    /// <summary>
    /// 清除只执行一次的方法
    /// </summary>
    public void DetachOneFun(FunCanleAndConfirm mfun)
    {
        lock (lockerOne)
        {
            for (int i = 0; i < TimeOneInvokes.Count; i++)
            {
                if ((TimeOneInvokes[i] != null) && (TimeOneInvokes[i].fun == mfun))
                {
                    TimeOneInvokes.Remove(TimeOneInvokes[i]);
                    i--;
                }
            }
        }
    }

}
/// <summary>
/// 时间结构体
/// </summary>
class TimeStruct
{
    /// <summary>
    /// The absolute due time in Time.time seconds; it is left at 0 for recurring entries.
    /// </summary>
    public float time;
    public FunCanleAndConfirm fun;
    public string clickFlag;
    public bool IsInvoke;
}
