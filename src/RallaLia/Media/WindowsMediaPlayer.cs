/*
 * Windows implementation of IMediaPlayer. Init only extends the process PATH with the project's
 * Assets/Plugins folders. The other player methods return true without further work. Update runs
 * on Unity's main thread and does two jobs. It drains a lock-guarded queue of actions that may be
 * added from any thread, and it turns the SeekComplate flag into one SeekComplete status message
 * for the plugin message center.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
namespace RallaLia.Media
{
    public class WindowsMediaPlayer : MonoBehaviour, IMediaPlayer
    {
        /// <summary>
        /// Signature that the native RegisterDebugCallback import expects for its callback
        /// argument.
        /// </summary>
        private delegate void DebugCallback(string message);

        private bool m_bIsFirstFrameReady;

        public string m_strFileName;

        public VrMediaPlayerCtrl playerCtrl;

        private int m_iCurrentSeekPosition;

        private int m_iWidth;

        private int m_iHeight;

        private IntPtr m_texPtr;

        /// <summary>
        /// Windows searches the process PATH when it loads a native library, so Init's PATH changes
        /// help these imports resolve.
        /// </summary>
        [DllImport("EasyMovieTexture")]
        private static extern void SetTextureFromUnity(IntPtr texture, int w, int h, byte[] data);

        [DllImport("EasyMovieTexture")]
        private static extern IntPtr GetRenderEventFunc();

        [DllImport("EasyMovieTexture")]
        private static extern void RegisterDebugCallback(DebugCallback callback);

        public GameObject[] m_TargetMaterial = null;

        private Texture2D m_VideoTexture = null;

        private Texture2D m_VideoTextureDummy = null;

        private float m_fVolume = 1f;

        private float m_fSpeed = 1f;

        /// <summary>
        /// Polled by Update; each time it is true, one SeekComplete message is posted and the flag
        /// is reset.
        /// </summary>
        private bool SeekComplate = false;

        public bool m_bFullScreen = false;

        public bool m_bSupportRockchip = true;

        public bool m_bLoop = false;

        public bool m_bAutoPlay = true;

        private bool m_bStop = false;

        public bool m_bInit = false;

        /// <summary>
        /// Actions waiting to run on the main thread; every read or write holds thisLock.
        /// </summary>
        private List<Action> unityMainThreadActionList = new List<Action>();

        /// <summary>
        /// Read by Update outside the lock only to decide whether it needs to take the lock and
        /// drain the queue.
        /// </summary>
        private bool checkNewActions = false;

        private object thisLock = new object();

        public bool CreateInstance(System.Object pluginPlayer)
        {
            return true;
        }

        public bool Init()
        {
            //以下代码需要win32应用程序支持，安装好各类视频编解码器
            string oldPath = Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process);
            // oldPath is read once, so all three checks test PATH as it was on entry. The check is
            // a substring test, so a PATH that already holds the x64 folder also counts as holding
            // the Plugins folder itself.
            string pluginPath = Environment.CurrentDirectory + Path.DirectorySeparatorChar + "Assets" + Path.DirectorySeparatorChar + "Plugins";
            if (!oldPath.Contains(pluginPath))
                Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process) + Path.PathSeparator + pluginPath, EnvironmentVariableTarget.Process);
            pluginPath = Environment.CurrentDirectory + Path.DirectorySeparatorChar + "Assets" + Path.DirectorySeparatorChar + "Plugins" + Path.DirectorySeparatorChar + "x64";
            if (!oldPath.Contains(pluginPath))
                Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process) + Path.PathSeparator + pluginPath, EnvironmentVariableTarget.Process);
            pluginPath = Environment.CurrentDirectory + Path.DirectorySeparatorChar + "Assets" + Path.DirectorySeparatorChar + "Plugins" + Path.DirectorySeparatorChar + "x86";
            if (!oldPath.Contains(pluginPath))
                Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Process) + Path.PathSeparator + pluginPath, EnvironmentVariableTarget.Process);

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

        public virtual Texture2D GetTexture()
        {
            return m_VideoTexture;
        }
        private void Update()
        {
            // Skips the lock on frames where nothing was queued.
            if (checkNewActions)
            {
                CheckThreading();
                checkNewActions = false;
            }
            if (SeekComplate)
            {
                // Joins the channel name and the status with '^'. "SeekComplete" is one of the
                // keys that VrMediaPlayerCtrl's EnterStatus handles.
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("VRPlayerStatus" + "^" + "SeekComplete");
                SeekComplate = false;
            }
        }
        /// <summary>
        /// Runs the queued actions in order while holding the lock, then empties the list. An
        /// action must not queue another action, because the list is still being enumerated. Other
        /// threads that call AddActionForUnityMainThread wait until every action has finished.
        /// </summary>
        private void CheckThreading()
        {
            lock (thisLock)
            {
                if (unityMainThreadActionList.Count > 0)
                {
                    foreach (Action action in unityMainThreadActionList)
                    {
                        action();
                    }
                    unityMainThreadActionList.Clear();
                }
            }
        }
        /// <summary>
        /// May be called from any thread; the flag is raised after the lock is released.
        /// </summary>
        private void AddActionForUnityMainThread(Action a)
        {
            lock (thisLock)
            {
                unityMainThreadActionList.Add(a);
            }
            checkNewActions = true;
        }
        /// <summary>
        /// Coroutine that waits one frame and then drains the queue, without using the
        /// checkNewActions flag.
        /// </summary>
        private IEnumerator DelayCheckThreading()
        {
            yield return null;
            CheckThreading();
        }
    }
}
