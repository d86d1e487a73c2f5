/*
 * Defines yield instructions that keep a coroutine suspended until isDone is set. They can also
 * carry an error string, a progress value and a typed result.
 */
using UnityEngine;

namespace SoccerVR
{
    public class YieldResult : CustomYieldInstruction
    {
        public virtual string error { get; set; }
        public virtual bool isDone { get; set; }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }
    }

    public class YieldResultWithProgress : YieldResult
    {
        public virtual float progress { get; set; }
    }

    public class YieldResult<T> : YieldResult
    {
        public virtual T result { get; set; }
    }

    /// <summary>
    /// This derives from the non-generic YieldResultWithProgress, not from YieldResult&lt;T&gt;, so
    /// it cannot be used where a YieldResult&lt;T&gt; is expected.
    /// </summary>
    public class YieldResultWithProgress<T> : YieldResultWithProgress
    {
        public virtual T result { get; set; }
    }
}
