namespace SoccerVR
{
    /// <summary>
    /// Ticked by TimerExecutor with the match clock while started.
    /// </summary>
    public abstract class ITimer
    {
        public abstract void Tick(long time);

        public void StartTick()
        {
            VRSingleton<TimerExecutor>.Instance.AddTimer(this);
        }

        public void StopTick()
        {
            if (!TimerExecutor.IsAppQuitting)
                VRSingleton<TimerExecutor>.Instance.RemoveTimer(this);
        }
    }
}
