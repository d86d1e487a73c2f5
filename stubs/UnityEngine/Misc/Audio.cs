// Stand-in for the Unity engine: AudioSource and AudioClip, keeping play state against the game clock. Nothing is heard.
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSourceCurveType { CustomRolloff }

    public sealed class AudioClip : Object
    {
        int m_Samples, m_Frequency = 44100, m_Channels = 1;

        AudioClip() { }

        public float length { get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; } }
        public int samples { get { return m_Samples; } }
        public int frequency { get { return m_Frequency; } }
        public int channels { get { return m_Channels; } }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_StartTime;
        bool m_Playing;
        float m_OneShotEnd = float.MinValue;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public bool spatialize { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        AnimationCurve m_RolloffCurve;

        float Length(AudioClip c) { return c == null ? 0f : c.length / Mathf.Max(Mathf.Abs(pitch), 0.01f); }

        /// Playing from Play() until the clip's length has passed in game time (never ending while looping), or a one-shot is sounding.
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                bool main = m_Playing && clip != null && (loop || Time.time - m_StartTime < Length(clip));
                return main || Time.time < m_OneShotEnd;
            }
        }

        public void Play() { m_StartTime = Time.time; m_Playing = true; }
        public void Stop() { m_Playing = false; m_OneShotEnd = float.MinValue; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + Length(clip));
        }
        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) { m_RolloffCurve = curve; }

        protected override void OnEnableInternal() { if (playOnAwake && clip != null && !m_Playing) Play(); }
        protected override void OnDisableInternal() { m_Playing = false; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup() { }
    }
}
