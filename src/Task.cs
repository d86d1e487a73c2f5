/*
 * Wraps a TaskManager task running a coroutine, with start, stop, pause and a Finished event. One
 * constructor turns a delay-returning function into an endless repeating coroutine.
 */
using UnityEngine;
using System.Collections;

public class Task
{
    public bool Running
    {
        get
        {
            return task.Running;
        }
    }

    public bool Paused
    {
        get
        {
            return task.Paused;
        }
    }

    private TaskManager.TaskState task;

	/// <summary>
	/// Completion is reported only through handler, attached straight to the underlying task; this
	/// constructor does not wire the Finished event.
	/// </summary>
	public Task(System.Func<float> act, MonoBehaviour owner = null, OnVoidHandler<bool> handler = null, bool instantly = true, bool autoStart = true)
    {
        task = TaskManager.CreateTask(RunAsycCoroutine(act));
        if (handler != null) task.Finished += handler;
        if (autoStart) Start(owner, instantly);
    }

    public Task(IEnumerator c, bool instantly = false, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        task.Finished += TaskFinished;
        if (autoStart) Start(null, instantly);
    }

    public Task(MonoBehaviour owner, IEnumerator c, bool instantly = false, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c);
        task.Finished += TaskFinished;
        if (autoStart) Start(owner, instantly);
    }

    public event OnVoidHandler<bool> Finished;

    /// <summary>
    /// Loops until stopped, waiting for end of frame, calling act, then waiting its returned
    /// seconds; returning 0.5 gives roughly one call per half second plus a frame.
    /// </summary>
    System.Collections.IEnumerator RunAsycCoroutine(System.Func<float> act)
    {
		while (true)
		{
			yield return new WaitForEndOfFrame();
			var t=act();
			yield return new WaitForSeconds(t);
		}
    }

    public void Start(MonoBehaviour owner, bool instantly)
    {
        task.Start(owner, instantly);
    }

    public void Stop()
    {
        task.Stop();
    }

    public void Pause()
    {
        task.Pause();
    }

    public void Unpause()
    {
        task.Unpause();
    }

    void TaskFinished(bool manual)
    {
        // Copied to a local so an unsubscribe between the null check and the call cannot cause a
        // null call.
        OnVoidHandler<bool> handler = Finished;
        if(handler!=null)handler(manual);
    }
}
