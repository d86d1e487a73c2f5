using UnityEngine;
using System.Collections;

/// <summary>
/// Runs coroutines that can be paused, unpaused and stopped, and tells when they finish.
/// </summary>
public class TaskManager : Singleton<TaskManager>
{
    public class TaskState
    {
        public bool Running
        {
            get { return running; }
        }

        public bool Paused
        {
            get { return paused; }
        }

        /// <summary>
        /// The argument is true when the task was stopped, false when the coroutine ran to its end.
        /// </summary>
        public event OnVoidHandler<bool> Finished;

        IEnumerator coroutine;
        bool running;
        bool paused;
        bool stopped;

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Unpause()
        {
            paused = false;
        }

        /// <summary>
        /// Runs on owner, or on the TaskManager when owner is null; unless instantly, the first
        /// step waits one frame.
        /// </summary>
        public void Start(MonoBehaviour owner, bool instantly)
        {
            running = true;
            MonoBehaviour host = owner != null ? owner : Instance;
            host.StartCoroutine(CallWrapper(instantly));
        }

        public void Stop()
        {
            stopped = true;
            running = false;
        }

        IEnumerator CallWrapper(bool instantly)
        {
            if (!instantly)
                yield return null;
            IEnumerator e = coroutine;
            while (running)
            {
                if (paused)
                    yield return null;
                else if (e != null && e.MoveNext())
                    yield return e.Current;
                else
                    running = false;
            }
            OnVoidHandler<bool> handler = Finished;
            if (handler != null) handler(stopped);
        }
    }

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        return new TaskState(coroutine);
    }
}
