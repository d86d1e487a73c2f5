/*
 * Simulated clock. Awake builds a start time from the inspector fields and installs GetTimer as
 * TimerExecutor.TimeProducer. A coroutine then advances that time every half second of game time
 * and mirrors it into CurTime for display.
 */
using System;
using System.Collections;
using SoccerVR.LitJson;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Test Timer 为空间添加时间
    /// </summary>
    public class TestTimer : MonoBehaviour
    {
        protected DateTime now;
        public string CurTime;

        [Range(1970, 5000)] public int BeginYear = 1970;
        [Range(1, 12)] public int BeginMonth = 1;
        [Range(1, 30)] public int BeginDay = 1;
        [Range(0, 23)] public int BeginHour = 0;
        [Range(0, 59)] public int BeginMins = 0;
        [Range(0, 59)] public int BeginSecnods = 0;

        [Range(1, 50)] public int Speed = 1;

        protected DateTime Unix = new DateTime(1970, 1, 1, 0, 0, 0);


        // Use this for initialization
        void Awake()
        {
            // An impossible date, such as BeginMonth 2 with BeginDay 30, makes this constructor
            // throw, and then neither the timer nor the coroutine is set up.
            now = new DateTime(BeginYear, BeginMonth, BeginDay, BeginHour, BeginMins, BeginSecnods);
            TimerExecutor.TimeProducer = GetTimer;
            StartCoroutine(AddTime());
        }

        private long GetTimer()
        {
            // Milliseconds since 1970-01-01 00:00:00: a start of 1970-01-01 00:00:10 gives 10000.
            return (long) (now - Unix).TotalMilliseconds;
        }

        IEnumerator AddTime()
        {
            float sec = 0.5f;
            WaitForSeconds wait = new WaitForSeconds(sec);
            while (true)
            {
                // Each step adds 0.5 × Speed seconds, so Speed 4 adds 2 seconds per half-second
                // wait and the clock runs four times faster than game time.
                now = now.AddSeconds(sec * Speed);
                CurTime = now.ToString("yyyy-MM-dd hh：mm：ss");
                yield return wait;
            }
        }
    }
}
