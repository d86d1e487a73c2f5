// Stand-in for EasyMovieTexture: the MediaPlayerCtrl component, as a plain stand-in for the device's decoder: the file set in the Inspector plays for a fixed duration into a blank texture; nothing is decoded.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY = 0,
        READY = 1,
        END = 2,
        PLAYING = 3,
        PAUSED = 4,
        STOPPED = 5,
        ERROR = 6
    }

    public string m_strFileName;
    public bool m_bAutoPlay = true;

    const float m_fDuration = 60f;
    MEDIAPLAYER_STATE m_CurrentState = MEDIAPLAYER_STATE.NOT_READY;
    Texture2D m_VideoTexture = null;
    float m_fPosition;

    void Start()
    {
        if (string.IsNullOrEmpty(m_strFileName))
            return;
        m_VideoTexture = new Texture2D(1280, 720, TextureFormat.RGBA32, false);
        m_CurrentState = m_bAutoPlay ? MEDIAPLAYER_STATE.PLAYING : MEDIAPLAYER_STATE.READY;
    }

    void Update()
    {
        if (m_CurrentState != MEDIAPLAYER_STATE.PLAYING)
            return;
        m_fPosition += Time.deltaTime;
        if (m_fPosition >= m_fDuration)
        {
            m_fPosition = m_fDuration;
            m_CurrentState = MEDIAPLAYER_STATE.END;
        }
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return m_CurrentState;
    }

    public Texture2D GetVideoTexture()
    {
        return m_VideoTexture;
    }
}
