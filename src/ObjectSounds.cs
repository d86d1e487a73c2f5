/*
 * Gives one GameObject its own AudioSource, set up in Start from inspector fields, and plays it in
 * one of three ways chosen by _audioType: looping from the start, only on OnPlaySound or
 * AnimationSoundPlay, or as a cross loop where AudioManager's PlaySoundCrossLoop keeps picking
 * random clips from _audioClips. The source sits on the object itself or, for a non-zero
 * _audioOffset, on a child named _DrivedAuSource at that offset, and AnimationSoundPlay can later
 * move or create that child and point Source at it. Cross mode keeps the returned Task in
 * SoundPlayTask and starts muted, so ToggleCrossPlaySounds has to be called to hear it.
 */
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;

public class ObjectSounds : MonoBehaviour {

    //为对象设置声音类型
    public enum SoundType
    {
        AutoPlay = 0,
        TriggerByOther = 1,
        /// <summary>
        /// Needs at least two clips; with fewer, CrossLoopSetting switches the object to AutoPlay.
        /// </summary>
        PlayCross = 2,
    }

    [SerializeField]
    SoundType _audioType;

    //声音片段
    [SerializeField]
    private AudioClip[] _audioClips;

    [SerializeField]
    private AudioMixerGroup _mixerGroup;

    /// <summary>
    /// Custom rolloff curve, applied only when it has at least one key.
    /// </summary>
    [SerializeField]
    private AnimationCurve _curve;

    /// <summary>
    /// AnimationSoundPlay can replace this with a source on an offset child, after which every
    /// method acts on that child source.
    /// </summary>
    private AudioSource Source;

    //音量大小
    [SerializeField]
    float _volume = 1f;

    //延迟播放
    [SerializeField]
    float _delay = 0f;

    //偏移量
    [SerializeField]
    Vector3 _audioOffset = Vector3.zero;

    //声音范围
    [SerializeField]
    Vector2 _audioRange = Vector2.up;


    /// <summary>
    /// Set only in PlayCross mode once AudioManager has started the loop; ToggleCrossPlaySounds and
    /// CrossPlayNext do nothing while it is null.
    /// </summary>
    private Task SoundPlayTask = null;

    private void Start()
    {
        // Any non-zero offset moves the source to a child, whereas AnimationSoundPlay only does so
        // above 0.05.
        if(_audioOffset.magnitude > 0f)
        {
            Transform _sourceTr = new GameObject().transform;
            // AnimationSoundPlay finds this child again by this exact name.
            _sourceTr.name = "_DrivedAuSource";
            _sourceTr.parent = transform;
            _sourceTr.localPosition = _audioOffset;
            Source = _sourceTr.gameObject.AddComponent<AudioSource>();
        }
        else
        {
                        try
            {
                Source = gameObject.AddComponent<AudioSource>();
            }
            finally
            {
                // If AddComponent left Source null, a second attempt is made.
                if (null == Source) { // 如果Source 对象仍然为空重新添加
                    Source = gameObject.AddComponent<AudioSource>();
                }
            }
        }


        //检测声音片段
        if(_audioType != SoundType.PlayCross && _audioClips.Length == 0)
        {
            // Only PlayCross may start without clips; other modes disable the source and skip the
            // rest of setup.
            Debug.LogWarning("Clip Is missing");
            Source.enabled = false;
            return;
        }

        Source.spatialize = false;
        // Fully 3D, so the listener's distance and the range set below decide loudness.
        Source.spatialBlend = 1f;
        //设置AudioSource
        if (_audioClips.Length > 0) Source.clip = _audioClips[0];
        Source.volume = _volume;
        // _audioRange.x becomes the min distance and .y the max; the default Vector2.up gives 0
        // and 1.
        Source.minDistance = _audioRange.x;
        Source.maxDistance = _audioRange.y;

        switch (_audioType)
        {
            case SoundType.TriggerByOther:
                ManualPlaySetting();
                break;
            case SoundType.AutoPlay:
                AutoPlaySetting();
                break;
            case SoundType.PlayCross:
                CrossLoopSetting();
                break;
            default:
                AutoPlaySetting();
                break;
        }
        
        if (null != _mixerGroup)
            Source.outputAudioMixerGroup = _mixerGroup;
        
        if(_curve.keys.Length > 0)
        {
            Source.SetCustomCurve(AudioSourceCurveType.CustomRolloff, _curve);
            // Custom mode makes the curve above replace the built-in falloff between min and max
            // distance.
            Source.rolloffMode = AudioRolloffMode.Custom;

        }

    }

    #region 提供给外部使用的API
    /// <summary>
    /// 动画系统声音添加
    /// </summary>
    public void AnimationSoundPlay(AudioClip clip, Vector3 offset, float delay = 0f, bool loop = false)
    {
        Source.Stop();

        // Offsets of 0.05 or less leave the current source where it is.
        if (offset.magnitude > 0.05f)
        {
            Transform tr = null;
            // Reuses the child made in Start or by an earlier call and only moves it.
            if (null != (tr = transform.FindChild("_DrivedAuSource")))
            {
                tr.localPosition = offset;
            }
            else
            {//原有声音源关闭
                // The old source is disabled and replaced with one that copies the inspector
                // settings but sets spatialize to true, unlike Start; the mode settings from Start
                // are not reapplied.
                Source.enabled = false;
                tr = new GameObject().transform;
                tr.parent = transform;
                tr.localPosition = offset;
                tr.name = "_DrivedAuSource";
                Source = tr.gameObject.AddComponent<AudioSource>();
                Source.spatialize = true;
                Source.spatialBlend = 1f;
                Source.volume = _volume;
                Source.minDistance = _audioRange.x * 1f;
                Source.maxDistance = _audioRange.y * 1f;
                if (null != _mixerGroup)
                    Source.outputAudioMixerGroup = _mixerGroup;
                if (_curve.keys.Length > 0)
                {
                    Source.SetCustomCurve(AudioSourceCurveType.CustomRolloff, _curve);
                    Source.rolloffMode = AudioRolloffMode.Custom;
                }
            }
            
        }
        Source.loop = loop;
        // A null clip replays whatever clip Source already holds.
        if(null != clip) Source.clip = clip;
        // The clip starts after the given delay in seconds; 0 plays at once.
        Source.PlayDelayed(delay);
    }

    /// <summary>
    /// 关闭或者开启对象的声音源
    /// </summary>
    public void ToggleCrossPlaySounds()
    {
        // Cross mode begins muted, so the first toggle makes it audible.
        if(_audioType == SoundType.PlayCross && null != SoundPlayTask)
            Source.mute = !Source.mute;
    }

    /// <summary>
    /// 播放下一个对象
    /// </summary>
    public void CrossPlayNext()
    {
        if (_audioType == SoundType.PlayCross && null != SoundPlayTask)
        {
            // The running loop is stopped before a new one is started with seed 20, and the new
            // Task replaces the stored one.
            SoundPlayTask.Stop();
            Source.Stop();
            SoundPlayTask = Singleton<AudioManager>.Instance.PlaySoundCrossLoop(_audioClips, this, 20f );
        }
    }

    public void OnPlaySound()
    {
        // In cross mode the Task picks and plays the clips, so this call does nothing there.
        if (_audioType != SoundType.PlayCross)
            Source.Play();

    }

    public void OnStopSound()
    {
        Source.Stop();
    }

    private void ManualPlaySetting()
    {
        Source.playOnAwake = false;
        Source.loop = false;
    }

    private void AutoPlaySetting()
    {
        Source.playOnAwake = true;
        Source.loop = true;
        // A component's name is its GameObject's name, so the two are equal and playback starts at
        // once.
        if(gameObject.name == name)
        Source.Play();

    }


    private void CrossLoopSetting()
    {
        Source.playOnAwake = false;
        Source.loop = false;

        // Stays muted until ToggleCrossPlaySounds; the random playback still runs.
        Source.mute = true;
        if(_audioClips.Length < 2)
        {
            _audioType = SoundType.AutoPlay;
            // With the type now AutoPlay, running Start again sets up a looping first clip, or
            // reaches the missing clip branch when the array is empty.
            Start();
            return;
        }
        if(!Singleton<AudioManager>.Instance)
        {
            Debug.Log("Audio Manager 还没初始化");
            // Without the manager no loop starts and SoundPlayTask stays null, so the toggle and
            // next calls have no effect.
            return;
        }
        SoundPlayTask = Singleton<AudioManager>.Instance.PlaySoundCrossLoop(_audioClips, this, 20f);
    }
    #endregion
}
