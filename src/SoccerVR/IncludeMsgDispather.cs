/*
 * Dispatcher variant that delivers a message to every registered key for which Contains(msg) is
 * true rather than to one exact key, so one message can reach several listeners; keys whose
 * callback is null are skipped.
 */
using System;
using System.Linq;
using UnityEngine;

namespace SoccerVR
{
    public class IncludeMsgDispather<T> : MsgDispather<T>
    {
        public IncludeMsgDispather(string tag = "") : base(tag)
        {
        }

        public override void DispathMsg(string msg, T context)
        {
            if (listeners.Count > 0)
            {
                foreach (var listener in listeners.Keys)
                {
                    if (listener.Contains(msg) && (listeners[listener] != null))
                    {
                        listeners[listener].Invoke(context);
                    }
                }
            }
        }
    }
}
