// Stand-in for the Unity engine: AudioSource and AudioClip, keeping play state against the game clock. Nothing is heard; each source lists what it sounded.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSourceCurveType { CustomRolloff }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        /// A clip's sound data is an engine asset: the placeholder clips hold none.
        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_StartTime;
        bool m_Playing;
        float m_OneShotEnd = float.MinValue;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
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

        /// Stands in for the speaker: each clip this source started, with the volume it sounded at (0 when muted).
        public readonly List<KeyValuePair<AudioClip, float>> Sounded = new List<KeyValuePair<AudioClip, float>>();

        /// Playing from Play() until the clip's length has passed in game time (never ending while looping), or a one-shot is sounding.
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                bool main = m_Playing && clip != null && (loop || Time.time - m_StartTime < clip.length);
                return main || Time.time < m_OneShotEnd;
            }
        }

        public void Play() { Play(0); }
        /// The delay is in samples at 44.1 kHz.
        public void Play(ulong delay) { m_StartTime = Time.time + delay / 44100f; m_Playing = true; Sounded.Add(new KeyValuePair<AudioClip, float>(clip, mute ? 0f : volume)); }
        public void PlayDelayed(float delay) { Play((ulong)(delay * 44100f)); }
        public void Stop() { m_Playing = false; m_OneShotEnd = float.MinValue; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null || !isActiveAndEnabled) return;
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + clip.length);
            Sounded.Add(new KeyValuePair<AudioClip, float>(clip, mute ? 0f : volume));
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
