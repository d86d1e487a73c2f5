/*
 * Drives an Android Java video player object and exposes its frames as a Texture2D; when Unity
 * renders on a separate thread, a native render library is involved too. Init must come first,
 * because it gets a manager ID from the Java side. That ID is folded into every
 * GL.IssuePluginEvent code, so load, window size, texture update, unload and destroy run on the
 * render thread instead of as direct Java calls. Call_Play allocates a texture at the video's size
 * and passes its native handle to the Java side. Call_UpdateVideoTexture then refreshes that
 * texture whenever a new frame is reported and points the target renderers at it.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using RallaLia.Media;

namespace RallaLia.Media
{
    public class AndroidMediaPlayer : BaseMediaPlayer
    {
        /// <summary>
        /// Called from Init only when graphics are multi-threaded, before the manager ID is
        /// requested.
        /// </summary>
        [DllImport("BlueDoveMediaRender")]
        private static extern void InitNDK();

        /// <summary>
        /// Holds the texture that the last Call_Play replaced, until the next reported frame or the
        /// next Call_Play destroys it.
        /// </summary>
        private Texture2D m_VideoTextureDummy = null;

        Texture2D m_VideoTexture = null;

        public GameObject[] m_TargetMaterial = null;
        AndroidJavaObject javaObj = null;
        /// <summary>
        /// ID returned by InitNative. Each plugin event code is 7000 + ID × 10 + an operation
        /// number from 0 to 5.
        /// </summary>
        private int m_iAndroidMgrID = 0;

        private IntPtr m_texPtr;

        private int m_iWidth = 0;
        private int m_iHeight = 0;

        public VrMediaPlayerCtrl playerCtrl;

        /// <summary>
        /// Reset by Call_Play, so FirstFrameReady is sent once per play.
        /// </summary>
        private bool m_bIsFirstFrameReady = false;

        /// <summary>
        /// When the app data path contains ".obb", the split-OBB setting is turned on with that
        /// path; otherwise it is turned off with a null name.
        /// </summary>
        public override bool Init()
        {
            if (SystemInfo.graphicsMultiThreaded)
                InitNDK();

            m_iAndroidMgrID = Call_InitNDK();
            if (Application.dataPath.Contains(".obb"))
            {
                Call_SetSplitOBB(true, Application.dataPath);
            }
            else
            {
                Call_SetSplitOBB(false, null);
            }

            return true;
        }

        public override bool Destroy()
        {
            return true;
        }
        public override bool Play(string urlToPlay)
        {
            return true;
        }
        public override bool Stop()
        {
            return true;
        }
        public override bool Pause()
        {
            return true;
        }
        public override bool Resume()
        {
            return true;
        }
        public override bool SeekTo(int iSeek)
        {
            return true;
        }
        public override Texture2D GetTexture()
        {
            return m_VideoTexture;
        }

        /// <summary>
        /// Creates the Java player object on first use and reuses it for every later call.
        /// </summary>
        AndroidJavaObject GetJavaObject()
        {
            if (javaObj == null)
            {
                javaObj = new AndroidJavaObject("com.EasyMovieTexture.EasyMovieTexture");
            }
            return javaObj;
        }
        /// <summary>
        /// Operation 5; with manager ID 2 the event code is 5 + 20 + 7000 = 7025.
        /// </summary>
        public void Call_Destroy()
        {
            if (SystemInfo.graphicsMultiThreaded)
                GL.IssuePluginEvent(5 + m_iAndroidMgrID * 10 + 7000);
            else
                GetJavaObject().Call("Destroy");
        }
        public void Call_UnLoad()
        {
            if (SystemInfo.graphicsMultiThreaded)
                GL.IssuePluginEvent(4 + m_iAndroidMgrID * 10 + 7000);
            else
                GetJavaObject().Call("UnLoad");
        }
        /// <summary>
        /// Both paths pass the file name to the Java side first. With multi-threaded rendering, the
        /// load is queued as operation 1 and the status is marked not ready, so true only means the
        /// request was queued. The direct path loads synchronously; on failure it sends the Error
        /// status and returns false.
        /// </summary>
        public bool Call_Load(string strFileName, int iSeek)
        {
            if (SystemInfo.graphicsMultiThreaded)
            {
                GetJavaObject().Call("NDK_SetFileName", strFileName);
                GL.IssuePluginEvent(1 + m_iAndroidMgrID * 10 + 7000);
                Call_SetNotReady();
                return true;
            }
            else
            {
                GetJavaObject().Call("NDK_SetFileName", strFileName);
                if (GetJavaObject().Call<bool>("Load"))
                    return true;
                else
                {
                    Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^Error");
                    return false;
                }
            }

        }
        /// <summary>
        /// Does nothing unless the Java side reports a new frame. The texture parked by Call_Play
        /// is destroyed first. Operation 3, or the direct Java call, then updates the frame, and
        /// any renderer not already showing m_VideoTexture is pointed at it.
        /// </summary>
        public void Call_UpdateVideoTexture()
        {
            if (Call_IsUpdateFrame() == false)
                return;
            if (m_VideoTextureDummy != null)
            {
                UnityEngine.Object.Destroy(m_VideoTextureDummy);
                m_VideoTextureDummy = null;
            }

            if (SystemInfo.graphicsMultiThreaded)
                GL.IssuePluginEvent(3 + m_iAndroidMgrID * 10 + 7000);
            else
                GetJavaObject().Call("UpdateVideoTexture");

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

            if (!m_bIsFirstFrameReady)
            {
                m_bIsFirstFrameReady = true;
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus^FirstFrameReady");
            }


        }

        /// <summary>
        /// Volume is not applied on this player.
        /// </summary>
        public void Call_SetVolume(float fVolume)
        {
        }

        public void Call_SetSeekPosition(int iSeek)
        {
            GetJavaObject().Call("SetSeekPosition", iSeek);
        }

        public int Call_GetSeekPosition()
        {
            return GetJavaObject().Call<int>("GetSeekPosition");
        }

        /// <summary>
        /// Returns early while width or height is not positive, leaving the current texture and
        /// first-frame flag unchanged. Otherwise it destroys any already parked texture and parks
        /// the current one. It then creates a new RGBA32 texture at the video size and passes its
        /// native handle to the Java side. The window size is set before Play starts at iSeek.
        /// </summary>
        public void Call_Play(int iSeek)
        {
            if (Call_GetVideoWidth() <= 0 || Call_GetVideoHeight() <= 0)
                return;
            m_iWidth = Call_GetVideoWidth();
            m_iHeight = Call_GetVideoHeight();
            m_bIsFirstFrameReady = false;
            if (m_VideoTexture != null)
            {
                if (m_VideoTextureDummy != null)
                {
                    UnityEngine.Object.Destroy(m_VideoTextureDummy);
                    m_VideoTextureDummy = null;
                }
                m_VideoTextureDummy = m_VideoTexture;
                m_VideoTexture = null;
            }
            m_VideoTexture = new Texture2D(Call_GetVideoWidth(), Call_GetVideoHeight(), TextureFormat.RGBA32, false);
            m_VideoTexture.filterMode = FilterMode.Trilinear;
            m_VideoTexture.wrapMode = TextureWrapMode.Clamp;
            m_texPtr = m_VideoTexture.GetNativeTexturePtr();

            Call_SetUnityTexture((int)m_VideoTexture.GetNativeTexturePtr());
            Call_SetWindowSize();
            GetJavaObject().Call("Play", iSeek);

        }
        public void Call_Reset()
        {
            GetJavaObject().Call("Reset");
        }

        public void Call_Stop()
        {
            GetJavaObject().Call("Stop");
        }

        public void Call_RePlay()
        {
            GetJavaObject().Call("RePlay");
        }

        public void Call_Pause()
        {
            GetJavaObject().Call("Pause");
        }

        public int Call_InitNDK()
        {
            // Passes the Java object to its own InitNative and returns the manager ID that Init
            // stores.
            return GetJavaObject().Call<int>("InitNative", GetJavaObject());
        }

        public int Call_GetVideoWidth()
        {
            return GetJavaObject().Call<int>("GetVideoWidth");
        }


        public int Call_GetVideoHeight()
        {
            return GetJavaObject().Call<int>("GetVideoHeight");
        }

        public bool Call_IsUpdateFrame()
        {
            return GetJavaObject().Call<bool>("IsUpdateFrame");
        }

        public void Call_SetUnityTexture(int iTextureID)
        {
            GetJavaObject().Call("SetUnityTexture", iTextureID);
        }

        /// <summary>
        /// Operation 2 when rendering is multi-threaded.
        /// </summary>
        public void Call_SetWindowSize()
        {
            if (SystemInfo.graphicsMultiThreaded)
                GL.IssuePluginEvent(2 + m_iAndroidMgrID * 10 + 7000);
            else
                GetJavaObject().Call("SetWindowSize");
        }

        public void Call_SetLooping(bool bLoop)
        {
            GetJavaObject().Call("SetLooping", bLoop);
        }

        public void Call_SetRockchip(bool bValue)
        {
            GetJavaObject().Call("SetRockchip", bValue);
        }

        public long Call_GetDuration()
        {
            return GetJavaObject().Call<long>("GetDuration");
        }

        public int Call_GetCurrentSeekPercent()
        {
            return GetJavaObject().Call<int>("GetCurrentSeekPercent");
        }

        public int Call_GetError()
        {
            return GetJavaObject().Call<int>("GetError");
        }

        public void Call_SetSplitOBB(bool bValue, string strOBBName)
        {
            GetJavaObject().Call("SetSplitOBB", bValue, strOBBName);
        }

        public int Call_GetErrorExtra()
        {
            return GetJavaObject().Call<int>("GetErrorExtra");
        }

        /// <summary>
        /// Hands the current Unity activity from UnityPlayer to the Java player, then initialises
        /// the JNI manager. That step runs as operation 0 on the render thread or directly. Init
        /// must run first, because the event code uses the manager ID.
        /// </summary>
        public void Call_SetUnityActivity()
        {
            AndroidJavaClass _playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject _playerActivity = _playerClass.GetStatic<AndroidJavaObject>("currentActivity");

            GetJavaObject().Call("SetUnityActivity", _playerActivity);

            if (SystemInfo.graphicsMultiThreaded)
                GL.IssuePluginEvent(m_iAndroidMgrID * 10 + 7000);
            else
                Call_InitJniManager();
        }

        public void Call_SetNotReady()
        {
            GetJavaObject().Call("SetNotReady");
        }
        public void Call_InitJniManager()
        {
            GetJavaObject().Call("InitJniManager");
        }
        /// <summary>
        /// Speed is set only on API level 23 or newer; on older devices the call is ignored.
        /// </summary>
        public void Call_SetSpeed(float fSpeed)
        {
            using (AndroidJavaClass version = new AndroidJavaClass("android.os.Build$VERSION"))
            {
                int sdkLevel = version.GetStatic<int>("SDK_INT");
                if(sdkLevel >= 23)
                {
                    GetJavaObject().Call("SetSpeed", fSpeed);
                }
            }
        }

        /// <summary>
        /// The Java int is cast directly, so its values must match the MEDIAPLAYER_STATE enum.
        /// </summary>
        public MEDIAPLAYER_STATE Call_GetStatus()
        {
            return (MEDIAPLAYER_STATE)GetJavaObject().Call<int>("GetStatus");
        }

        public float GetVideoOutputFramesPerSecond()
        {
            return GetJavaObject().Call<float>("GetVideoOutputFramesPerSecond");
        }


    }
}
