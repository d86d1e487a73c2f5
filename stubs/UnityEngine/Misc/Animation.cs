// Stand-in for the Unity engine: Animator (its parameters and current state) and AnimationCurve. Nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Keyframe
    {
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
        public float time { get; set; }
        public float value { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { m_Keys = (Keyframe[])keys.Clone(); }
        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = (Keyframe[])value.Clone(); } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) { return m_Name == name; }
    }

    /// With no controller asset, the state changes through Play, or through a trigger that the host
    /// gave a transition (TriggerTransitions); parameters are kept as set.
    public sealed class Animator : Behaviour
    {
        [NonSerialized] string m_State = "";
        [NonSerialized] Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public void Play(string stateName) { m_State = stateName; }
        public void SetTrigger(string name) { m_Parameters[name] = true; string state; if (TriggerTransitions.TryGetValue(name, out state)) m_State = state; }
        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State }; }

        /// The controller asset's transitions as the host sets them: a trigger goes to its state at once.
        public Dictionary<string, string> TriggerTransitions = new Dictionary<string, string>();
    }
}
