// Stand-in for the DOTween tweening library: tweens, sequences and their settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object m_Id, m_Target;
        internal UnityEngine.Object m_Owner;
        internal float m_Duration, m_Elapsed;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Playing = true, m_Started, m_Complete, m_Killed, m_AutoKill = true;
        internal TweenCallback m_OnComplete;

        public bool IsPlaying() { return m_Playing && !m_Complete && !m_Killed; }
        public void Play() { m_Playing = true; }
        public void Pause() { m_Playing = false; }
        public void Kill() { m_Killed = true; }
        public CustomYieldInstruction WaitForCompletion() { return new WaitUntil(() => m_Complete || m_Killed); }

        internal void Update(float deltaTime)
        {
            if (!ReferenceEquals(m_Owner, null) && !m_Owner) { m_Killed = true; return; }
            try
            {
                m_Elapsed += deltaTime;
                if (!Goto(m_Elapsed)) return;
                m_Complete = true;
                if (m_OnComplete != null) m_OnComplete();
            }
            catch (Exception ex)
            {
                Debug.LogWarning("DOTween: a tween failed and was killed: " + ex.Message);
                m_Killed = true;
            }
            if (m_Complete && m_AutoKill) m_Killed = true;
        }

        /// Puts the value where it is the given time after the start; tells whether the last loop has ended.
        internal bool Goto(float elapsed)
        {
            bool done = m_Duration <= 0 || m_Loops >= 0 && elapsed >= m_Duration * Math.Max(m_Loops, 1);
            int loop = done ? Math.Max(m_Loops, 1) - 1 : (int)(elapsed / m_Duration);
            float position = done ? m_Duration : elapsed - loop * m_Duration;
            Apply(m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? m_Duration - position : position);
            return done;
        }

        internal abstract void Apply(float position);
    }

    public class Tweener : Tween
    {
        internal Action m_Startup, m_From;
        internal Action<float> m_Apply;

        /// Jumps to the end value now and tweens back to the current one.
        public Tweener From()
        {
            m_From();
            m_Started = true;
            return this;
        }

        internal override void Apply(float position)
        {
            if (!m_Started) { m_Started = true; m_Startup(); }
            float k = m_Duration > 0 ? position / m_Duration : 1f;
            switch (m_Ease)
            {
                case Ease.Linear: break;
                case Ease.InQuad: k = k * k; break;
                case Ease.InOutQuad: k = k < 0.5f ? 2f * k * k : 1f - 2f * (1f - k) * (1f - k); break;
                default: k = k * (2f - k); break;
            }
            m_Apply(k);
        }
    }

    /// <summary>
    /// This stub offers only Append, while DOTween's sequences also have Join, Insert, Prepend, and
    /// interval and callback steps.
    /// </summary>
    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> m_Items = new List<KeyValuePair<float, Tween>>();

        /// The tween leaves the driver and plays inside this sequence, after what is already there.
        public Sequence Append(Tween t)
        {
            DOTween.Remove(t);
            m_Items.Add(new KeyValuePair<float, Tween>(m_Duration, t));
            m_Duration += t.m_Duration * Math.Max(t.m_Loops, 1);
            return this;
        }

        /// <summary>
        /// A sequence's own ease is ignored here, so its timeline always runs linearly, whereas
        /// DOTween eases the whole timeline when SetEase is called on a sequence.
        /// </summary>
        internal override void Apply(float position)
        {
            foreach (var item in m_Items)
                if (item.Key <= position) item.Value.Goto(position - item.Key);
        }
    }

    /// <summary>
    /// DOTween also has settings this stub lacks, such as SetDelay, SetUpdate, OnStart, OnUpdate
    /// and OnKill.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.m_Id = id; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        /// -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }
    }
}
