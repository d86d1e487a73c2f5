/*
 * Keeps a list of timers and, each frame, reads one time from TimeProducer and hands it to every
 * timer's Tick. TimeProducer can be replaced, and setting it to null pauses all ticking.
 */
using System;
using System.Collections.Generic;

namespace SoccerVR
{
    /// <summary>
    /// Ticks the started timers every frame with the time of TimeProducer, in Unix milliseconds.
    /// </summary>
    public class TimerExecutor : VRSingleton<TimerExecutor>
    {
        public static Func<long> TimeProducer = GetNowLocalUnixTime;

        private static readonly DateTime Unix = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly List<ITimer> timers = new List<ITimer>();

        public static long GetNowLocalUnixTime()
        {
            // Counted from UtcNow, so the value does not depend on the time zone; UnixToLocalTime
            // converts it back to local time.
            return (long)(DateTime.UtcNow - Unix).TotalMilliseconds;
        }

        public static DateTime UnixToLocalTime(long time)
        {
            return Unix.AddMilliseconds(time).ToLocalTime();
        }

        public void AddTimer(ITimer timer)
        {
            if (!timers.Contains(timer))
                timers.Add(timer);
        }

        public void RemoveTimer(ITimer timer)
        {
            timers.Remove(timer);
        }

        void Update()
        {
            if (TimeProducer == null)
                return;
            long now = TimeProducer();
            // Backward, so a timer that removes itself during Tick does not make the loop skip the
            // next one.
            for (int i = timers.Count - 1; i >= 0; --i)
                timers[i].Tick(now);
        }
    }
}
