/*
 * Plays background music, voice lines and sound effects through AudioSource children it creates
 * under its own object, loading every clip through the VRResourceManager singleton. Music and
 * voice each use one source created on first need, while effects draw from a pool that Preload
 * grows to the largest PreloadCount and GetOrCreateFreeAudioObject extends when every pooled
 * source is busy. Volume and Mute live in fields and are pushed to every child source, and
 * CreateAudioObject copies them into each new source so later sources match. PlaySoundCrossLoop
 * instead puts a source on a caller's object and hands a random clip picker to a Task.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using RallaLia.ResourceManage;
using Random = UnityEngine.Random;
using DG.Tweening;
/// <summary>
/// 声音管理类
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    #region 成员变量
    //背景音乐，语音，音效播放器
    protected bool               mute;                          //静音
    /// <summary>
    /// Master volume, copied into each source CreateAudioObject makes and used as the target of
    /// PlayMusic's fade.
    /// </summary>
    protected float              volume             = 1;        //总音量 
    protected AudioSource musicPlayer       = null;     //背景音乐播放器
    protected AudioSource voicePlayer       = null;     //语音播放器
    /// <summary>
    /// Effect pool; a pooled source is handed out again once it is idle or has no clip assigned.
    /// </summary>
    protected List<AudioSource> soundPlayerList = new List<AudioSource>();    //音效播放器
    #endregion

    #region 属性访问器
    //总音量
    public float Volume
    {
        get
        {
            return volume;
        }
        set
        {
            volume = value;
            // Passing true also reaches sources on inactive children; sources on other objects,
            // such as those PlaySoundCrossLoop adds, keep their own volume.
            foreach (AudioSource player in GetComponentsInChildren<AudioSource>(true)) player.volume = volume;
        }
    }

    //静音
    public bool Mute
    {
        get
        {
            return mute;
        }
        set
        {
            mute = value;
            // Reaches the same set of sources as the Volume setter: only AudioSources under this
            // object.
            foreach (AudioSource player in GetComponentsInChildren<AudioSource>(true)) player.mute = mute;
        }
    }
    #endregion

    #region 对外接口
    public bool IsPlaying(AudioResource audio)
    {
            return true;
    }

    public void PlayMusic(AudioResource audio, float fadeTime = 0, bool loop = true)
    {
        if (null == musicPlayer)
        {
            musicPlayer = CreateAudioObject("Music");
        }
        musicPlayer.clip = (AudioClip) Singleton<VRResourceManager>.Instance.Load(audio);
        // DOFade tweens from the source's current volume to the master volume over fadeTime
        // seconds, so after StopMusic has faded it to 0 this brings it back up.
        musicPlayer.DOFade(volume, fadeTime);
        musicPlayer.loop = loop;
        musicPlayer.Play();
    }

    /// <summary>
    /// 暂停播放音乐
    /// </summary>
    public void StopMusic(float fadeTime = 0)
    {
        if (musicPlayer)
        {
            // Stop runs only when the fade completes, and the player is left at volume 0 until the
            // next PlayMusic.
            musicPlayer.DOFade(0, fadeTime).OnComplete(()=>
            {
                musicPlayer.Stop();
            });
        }
    }

    //循环播放音量随机音效
    public Task PlaySoundCrossLoop(AudioResource[] audio, MonoBehaviour _gameObject)
    {
        var tempAudio = new AudioClip[audio.Length];
        for(int i = 0; i < audio.Length; ++i)
        {
            tempAudio[i] = (AudioClip)Singleton<VRResourceManager>.Instance.Load(audio[i]);
        }
        // Loads each resource as an AudioClip in array order, then uses a fixed seed of 10.
        return PlaySoundCrossLoop(tempAudio, _gameObject,10f);
    }
    //循环播放音量随机音效
    public Task PlaySoundCrossLoop(AudioClip[] audio, MonoBehaviour _gameObject, float RandomSeed = 10f)
    {
        // Reuses an AudioSource already on the caller's object and adds one only if there is none.
        AudioSource tAudiosource = _gameObject.GetComponent<AudioSource>();
        
        if (null == tAudiosource)
        {
           tAudiosource =  _gameObject.gameObject.AddComponent<AudioSource>();
        }
        System.Func<float> crossPlay = () =>
        {
            // Example: with 3 clips, Range giving 2.5 and seed 10, (int)(2.5 * 10 * 2) = 50 and 50
            // % 3 = 2. Range is never negative, so Clamp only keeps the result inside the array.
            int Index = (int)(Random.Range(0f, 10f) * RandomSeed * (audio.Length -1 )) % audio.Length;
            Index = Mathf.Clamp(Index, 0, audio.Length - 1);

            var temp = audio[Index];
            tAudiosource.PlayOneShot(temp);
            // The clip length in seconds is what the Task gets back from each call.
            return temp.length;
            
        };
        Task _task = new Task(crossPlay, _gameObject, null, true, true);
        return _task;
    }

    //播放在主摄像头播放点的音效
    public void PlaySound(AudioResource audio)
    {
        // May create a new 2D pool source if every pooled one is busy.
        AudioSource player = GetOrCreateFreeAudioObject();
        player.PlayOneShot((AudioClip) Singleton<VRResourceManager>.Instance.Load(audio));

    }

    public void PlayVoice(AudioResource audio)
    {
        if (null == voicePlayer)
        {
            voicePlayer = CreateAudioObject("Voice");
        }
        voicePlayer.Stop();
        voicePlayer.PlayOneShot((AudioClip) Singleton<VRResourceManager>.Instance.Load(audio));

    }
    public void Preload(List<AudioResource> res)
    {
        // Starting at 1 keeps at least one pooled effect source even when res is empty or every
        // PreloadCount is lower.
        int soundCount = 1;
        for (int i = 0; i < res.Count; ++i)
        {
            //加载资源
            Singleton<VRResourceManager>.Instance.Load(res[i]);
            
            //计算需要在播放的声音最大数量
            if (soundCount < res[i].PreloadCount) soundCount = res[i].PreloadCount;
        }
        if (!musicPlayer) musicPlayer = CreateAudioObject("Music");
        if (!voicePlayer) voicePlayer = CreateAudioObject("Voice");
        if (soundPlayerList.Count < soundCount)
        {
            // Example: a pool of 1 and PreloadCounts 2 and 4 give soundCount 4, so 3 sources are
            // added; the pool never shrinks here.
            int addCount = soundCount - soundPlayerList.Count;
            for (int i = 0; i < addCount; ++i)
            {
                soundPlayerList.Add(CreateAudioObject("AudioObject"));
            }
        }
        
    }

    /// <summary>
    /// Clips are detached from all players before the resources are unloaded, so no source still
    /// holds one; musicPlayer and voicePlayer must already exist, as they do after Preload.
    /// </summary>
    public void Unload(List<AudioResource> res)
    {
        //停止并删除声音资源
        musicPlayer.clip = null;
        voicePlayer.clip = null;
        for (int i = 0; i < soundPlayerList.Count; ++i)
        {
            // Pool sources are stopped as well as cleared, while the music and voice players only
            // lose their clip.
            soundPlayerList[i].Stop();
            soundPlayerList[i].clip = null;
        }

        //卸载资源
        for (int i = 0; i < res.Count; ++i)
        {
            Singleton<VRResourceManager>.Instance.UnLoad(res[i]);
        }
    }
    #endregion

    #region 私有方法
    //创建AudioObject
    protected AudioSource CreateAudioObject(string name = "AudioObject")
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false the child keeps a zero local position, sitting at the
        // manager's own position.
        go.transform.SetParent(transform, false);
        AudioSource player = go.AddComponent<AudioSource>();
        // New sources stay silent until played and start with the current master volume and mute
        // state.
        player.playOnAwake = false;
        player.volume = volume;
        player.mute = mute;
        return player;
    }

    //获取一个空闲的AudioSource
    protected AudioSource GetOrCreateFreeAudioObject()
    {
        int i = 0;
        for (; i < soundPlayerList.Count; ++i)
        {
            // Search goes in pool order and returns the first source that is idle or has no clip.
            if (!soundPlayerList[i].isPlaying || soundPlayerList[i].clip == null)
                return soundPlayerList[i];
        }
        AudioSource player = CreateAudioObject("SoundPlayer");
        // spatialBlend 0 makes this source fully 2D.
        player.spatialBlend = 0;
        soundPlayerList.Add(player);
        return player;
    }

    #endregion
}
