/*
 * Wraps an AVPro Video MediaPlayer component behind the IMediaPlayer interface and the same Call_*
 * method set that AndroidMediaPlayer exposes; Init adds that component to this GameObject. The
 * IMediaPlayer lifecycle methods only return true, and the real work happens in the Call_*
 * methods. Until Init has created the component, each Call_* method does nothing or returns a
 * default. Call_Load opens a file paused, Call_Play starts it, and each call to
 * Call_UpdateVideoTexture copies the player's current texture onto the target renderers. Player
 * events are forwarded as "VRPlayerStatus^..." strings to the plugin message center.
 */
using UnityEngine;
using System;

using RenderHeads.Media.AVProVideo;
using RallaLia.Media;

public class NewWindowsMediaPlayer : MonoBehaviour, RallaLia.Media.IMediaPlayer
{
    public string m_strFileName;
    /// <summary>
    /// GameObjects whose MeshRenderer main texture is set to the video texture; null entries and
    /// objects without a MeshRenderer are skipped.
    /// </summary>
    public GameObject[] m_TargetMaterial = null;
    /// <summary>
    /// Texture handed to the targets: Call_Play creates it, and Call_UpdateVideoTexture replaces it
    /// with the player's own texture once one exists.
    /// </summary>
    Texture2D m_VideoTexture = null;
    public bool m_bFullScreen = false;
    public bool m_bSupportRockchip = true;
    public bool m_bLoop = false;
    public bool m_bAutoPlay = true;
    public bool m_bInit = false;
    public VrMediaPlayerCtrl playerCtrl;

    MediaPlayer avProPlayer;

    int m_iWidth;
    int m_iHeight;

    public bool CreateInstance(object pluginPlayer)
    {
        return true;
    }
    /// <summary>
    /// Adds the component only once, so repeated calls reuse it. Auto-start and looping are
    /// switched off, so playback starts only through Call_Play and loops only through
    /// Call_SetLooping.
    /// </summary>
    public bool Init()
    {
        if (avProPlayer == null)
        {
            avProPlayer = this.gameObject.AddComponent<MediaPlayer>();
            avProPlayer.m_AutoStart = false;
            avProPlayer.m_Loop = false;
            avProPlayer.Events.AddListener(OnMediaPlayerEvent);
            avProPlayer.DisplayDebugGUI = false;
        }
        return true;
    }
    public bool Destroy()
    {

        return true;
    }
    public bool Play(string urlToPlay)
    {
        return true;
    }
    public bool Stop()
    {
        return true;
    }
    public bool Pause()
    {
        return true;
    }
    public bool Resume()
    {
        return true;
    }
    public bool SeekTo(int iSeek)
    {
        return true;
    }
    /// <summary>
    /// Returns the player's first texture, or null when there is no player or texture producer yet,
    /// or when that texture is not a Texture2D.
    /// </summary>
    public virtual Texture2D GetTexture()
    {
        if(avProPlayer!=null&& avProPlayer.TextureProducer !=null)
            return avProPlayer.TextureProducer.GetTexture(0) as Texture2D;
        return null;
    }

    /// <summary>
    /// ReadyToPlay becomes Ready, FinishedPlaying becomes Completion, and Stalled and Unstalled
    /// become Buffering and BufferingOff. Started, MetaDataReady and any unlisted event send
    /// nothing.
    /// </summary>
    public void OnMediaPlayerEvent(MediaPlayer mp, MediaPlayerEvent.EventType et, ErrorCode errorcode)
    {
        switch (et)
        {
            case MediaPlayerEvent.EventType.ReadyToPlay:
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^Ready");
                break;
            case MediaPlayerEvent.EventType.Started:
                break;
            case MediaPlayerEvent.EventType.FirstFrameReady:
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^FirstFrameReady");
                break;
            case MediaPlayerEvent.EventType.MetaDataReady:
                break;
            case MediaPlayerEvent.EventType.FinishedPlaying:
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^Completion");
                break;
            case MediaPlayerEvent.EventType.Error:
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^Error");
                break;
            case MediaPlayerEvent.EventType.Stalled:
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^Buffering");
                break;
            case MediaPlayerEvent.EventType.Unstalled:
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^BufferingOff");
                break;
        }
    }

    void Update()
    {

    }

    delegate void DebugCallback(String message);

    /// <summary>
    /// Only closes the video, as Call_UnLoad does, so the component stays on the GameObject and can
    /// load again.
    /// </summary>
    public void Call_Destroy()
    {
        if (avProPlayer != null)
        {
            avProPlayer.CloseVideo();
        }
    }
    public void Call_UnLoad()
    {
        if (avProPlayer != null)
        {
            avProPlayer.CloseVideo();
        }
    }
    /// <summary>
    /// Opens the path as an absolute path or URL without auto-play, then seeks to iSeek. Positions
    /// are in milliseconds, matching what Call_GetSeekPosition returns. It returns true even when
    /// there is no player.
    /// </summary>
    public bool Call_Load(string strFileName, int iSeek)
    {
        if (avProPlayer != null)
        {
            m_strFileName = strFileName;
            avProPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.AbsolutePathOrURL, strFileName, false);
            if (avProPlayer.Control != null)
                avProPlayer.Control.SeekFast(iSeek);
        }
        return true;
    }

    /// <summary>
    /// Keeps the last non-null texture the producer reports, so if textures 0 and 1 are both set,
    /// texture 1 wins. Reading .material gives each renderer its own material instance, and the
    /// texture is reassigned only when it differs.
    /// </summary>
    public void Call_UpdateVideoTexture()
    {
        if (avProPlayer != null && avProPlayer.TextureProducer != null)
        {
            int textureCount = avProPlayer.TextureProducer.GetTextureCount();

            for (int i = 0; i < textureCount; i++)
            {
                Texture tex = avProPlayer.TextureProducer.GetTexture(i);
                if (tex != null)
                {
                    m_VideoTexture = tex as Texture2D;
                }
            }
        }

        if (m_TargetMaterial != null)
        {
            for (int i = 0; i < m_TargetMaterial.Length; ++i)
            {
                if (m_TargetMaterial[i] == null)
                {
                    continue;
                }

                if (m_TargetMaterial[i].GetComponent<MeshRenderer>() != null)
                {
                    if (m_TargetMaterial[i].GetComponent<MeshRenderer>().material.mainTexture != m_VideoTexture)
                    {
                        m_TargetMaterial[i].GetComponent<MeshRenderer>().material.mainTexture = m_VideoTexture;
                    }
                }
            }
        }


    }

    public void Call_SetVolume(float fVolume)
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.SetVolume(fVolume);
        }
    }
    /// <summary>
    /// Falls back to 30 when Init has not run.
    /// </summary>
    public float GetVideoOutputFramesPerSecond()
    {
        if (avProPlayer != null)
        {
            return avProPlayer.Info.GetVideoDisplayRate();
        }
        return 30;
    }
    public void Call_SetSeekPosition(int iSeek)
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.SeekFast(iSeek);
        }
    }
    public int Call_GetSeekPosition()
    {
        if (avProPlayer != null)
        {
            return (int)avProPlayer.Control.GetCurrentTimeMs();
        }
        return 0;
    }

    /// <summary>
    /// Builds an RGBA32 texture at the video's current size before seeking and playing. The next
    /// Call_UpdateVideoTexture swaps in the player's own texture.
    /// </summary>
    public void Call_Play(int iSeek)
    {
        if (avProPlayer != null)
        {
            m_VideoTexture = new Texture2D(Call_GetVideoWidth(), Call_GetVideoHeight(), TextureFormat.RGBA32, false);
            m_VideoTexture.filterMode = FilterMode.Trilinear;
            m_VideoTexture.wrapMode = TextureWrapMode.Clamp;
            avProPlayer.Control.SeekFast(iSeek);
            avProPlayer.Control.Play();

        }
    }

    public void Call_Reset()
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.Rewind();
        }
    }

    public void Call_Stop()
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.Stop();
        }
    }

    public void Call_RePlay()
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.Play();
        }
    }

    public void Call_Pause()
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.Pause();
        }
    }

    /// <summary>
    /// Without a player this returns m_iWidth, which keeps its default of 0 here.
    /// </summary>
    public int Call_GetVideoWidth()
    {
        if (avProPlayer != null)
        {
            return avProPlayer.Info.GetVideoWidth();
        }
        return m_iWidth;
    }


    public int Call_GetVideoHeight()
    {
        if (avProPlayer != null)
        {
            return avProPlayer.Info.GetVideoHeight();
        }
        return m_iHeight;
    }

    public void Call_SetLooping(bool bLoop)
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.SetLooping(bLoop);
        }
    }

    public void Call_SetUnityActivity()
    {
    }

    public int Call_GetError()
    {
        if (avProPlayer != null)
        {
            avProPlayer.Control.GetLastError();
        }
        return 0;
    }
    public int Call_GetErrorExtra()
    {
        return 0;
    }

    /// <summary>
    /// Duration in milliseconds, truncated to int.
    /// </summary>
    public int Call_GetDuration()
    {
        if (avProPlayer != null)
        {
            return (int)avProPlayer.Info.GetDurationMs();
        }
        return 0;
    }
    /// <summary>
    /// Returns -1 when there is no player or the duration is zero. Otherwise, 30000 ms played of
    /// 120000 ms gives 0.25 × 100 = 25.
    /// </summary>
    public int Call_GetCurrentSeekPercent()
    {
        if (avProPlayer != null)
        {
            if (avProPlayer.Info.GetDurationMs() != 0)
            {
                return (int)(avProPlayer.Control.GetCurrentTimeMs() / avProPlayer.Info.GetDurationMs() * 100);
            }
        }
        return -1;
    }


    /// <summary>
    /// Speed changes are not applied on this player.
    /// </summary>
    public void Call_SetSpeed(float fSpeed)
    {
    }
}
