/*
 * Unity entry component that brings the app up in Awake. It adds VRApplicationPlatform, then
 * creates managers in a fixed order: resources, settings and the plugin first, then tasks and
 * HTTP, log, network dispatcher and finally textures and UI context. Update polls two debug keys,
 * re-masks the stereo cameras when the device orientation changes in the movie scene, and turns
 * the return button into a GLOBAL_ONBACK notification that InitOthers routes to
 * ContextManager.OnBack. The viewer's back button only leaves the app after AllowAbruptExit(true).
 * The static members create, destroy and enter the SoccerVR module.
 */
using System;
using UnityEngine;

using RallaLia.UI;
using RallaLia;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;

namespace RallaLia
{
    /// <summary>
    /// 整个程序的入口
    /// </summary>
    public class VRApplication : Singleton<VRApplication>
    {
        /// <summary>
        /// VR插件对象
        /// </summary>
        private GameObject vrObject;

        /// <summary>
        /// Invoked from OnApplicationQuit when set.
        /// </summary>
        public Action actionQuit;

        /// <summary>
        /// 确认回调
        /// </summary>
        private static FunCanleAndConfirm funConfirm;
        /// <summary>
        /// 取消回调
        /// </summary>
        private static Action<object> funCancle;
        /// <summary>
        /// 进入应用回调
        /// </summary>
        private Action enterAction = null;

        /// <summary>
        /// Return presses counted by QuitAfterComfirm, cleared 3 seconds after the first press.
        /// </summary>
        private int mBtnReturnCounter = 0;

        /// <summary>
        /// Gates enterAction. It is false until AllowAbruptExit(true), so until then the viewer
        /// back button does nothing.
        /// </summary>
        private bool abruptExitEnable = false;

        /// <summary>
        /// Starts as Unknown, so on the first movie-scene frame a real orientation differs and the
        /// masks get applied.
        /// </summary>
        private DeviceOrientation m_curOrientation = DeviceOrientation.Unknown;

        /// <summary>
        /// SoccerVR: true once it runs inside this launcher.
        /// </summary>
        public static bool isInLauncher = false;

        public static bool IsDebug = false;

        /// <summary>
        /// SoccerVR's first scene when set; Welcome otherwise.
        /// </summary>
        public static Action ChangeFirstScene;

        /// <summary>
        /// SoccerVR: its managers come up; the viewer made for this platform sets the first scene.
        /// </summary>
        public static void Start()
        {
            // Only brings up the SoccerVR managers. The scene is chosen later through
            // GotoFirstScene.
            CreateSingleton();
        }

        public static void CreateSingleton()
        {
            SoccerVR.VRSingleton<SoccerVR.VRManager>.Create();
            SoccerVR.VRSingleton<SoccerVR.SceneManager>.Create();
            SoccerVR.VRSingleton<SoccerVR.TimerExecutor>.Create();
            SoccerVR.VRSingleton<SoccerVR.NetworkManager>.Create();
            SoccerVR.VRSingleton<SoccerVR.VRData>.Create();
        }

        /// <summary>
        /// Tears down in the reverse of CreateSingleton's order, so VRManager, created first, is
        /// destroyed last.
        /// </summary>
        public static void Destroysingleton()
        {
            SoccerVR.VRSingleton<SoccerVR.VRData>.Destroy();
            SoccerVR.VRSingleton<SoccerVR.NetworkManager>.Destroy();
            SoccerVR.VRSingleton<SoccerVR.TimerExecutor>.Destroy();
            SoccerVR.VRSingleton<SoccerVR.SceneManager>.Destroy();
            SoccerVR.VRSingleton<SoccerVR.VRManager>.Destroy();
        }

        public static void GotoFirstScene()
        {
            // A handler assigned to ChangeFirstScene replaces the default Welcome scene.
            if (ChangeFirstScene != null)
                ChangeFirstScene();
            else
                SoccerVR.BaseScene<SoccerVR.SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
        }

        public static void BackToLauncher()
        {
            SoccerVR.VRManager.Viewer.BackToLauncher();
        }

        public static void ForceQuit()
        {
            SoccerVR.VRManager.Viewer.ForceQuit();
        }

        public static string SystemName
        {
            get
            {
                return "Android";
            }

        }

        public void OnApplicationQuit()
        {
            // Detaches the handler added in InitSettingAndPlugin before running the quit callback.
            GvrViewer.Instance.OnBackButton -= enterAction;
            if (null != actionQuit)
                actionQuit();
        }

        public static string SystemVer
        {
            get
            {
                return "1.0";
            }

        }

        public static string PersistDataPath
        {
            get
            {   
                // In the Windows editor this is the folder above Assets (dataPath + "/../").
                // Elsewhere it is Unity's persistent data folder.
                if(Application.platform == RuntimePlatform.WindowsEditor)
                    return Application.dataPath + "/../";
                else
                    return Application.persistentDataPath;
            }

        }

        public static string AppVersionName
        {
            get
            {
                return "Alpha";
            }
        }

        public static string AppVer
        {
            get
            {
                return "2.5.5";
            }
        }

        public static string AppName
        {
            get
            {
                return "RallaLia";
            }

        }

        public static string VersionCode
        {
            get
            {
                // Read from the Unity player settings, unlike the fixed AppVer.
                return Application.version;
            }

        }

        public static string SystemBuildName
        {
            get
            {
                return "Android_Launcher";
            }

        }

        public void OnDestroy()
        {
            SynSingleton<ActivityLogMgr>.Instance.OnDestroy();
        }

        void Awake()
        {
            // Added before any manager is initialised.
            gameObject.AddComponent<VRApplicationPlatform>();

            // ApplicationSetting is created here, before HttpUrlDef.Instance can be read.
            // InitOthers registers the GLOBAL_ONBACK observer before the first Update can post it.
            InitSettingAndPlugin();
            InitOthers();
            InitLog();
            InitNet();
            InitData();
            InitAudio();
            InitUI();
        }

        private void ResetButtonReturnCounter()
        {
            mBtnReturnCounter = 0;
        }

        public void AllowAbruptExit(bool enable)
        {
            abruptExitEnable = enable;
        }

        /// <summary>
        /// Double-press exit. The first press sets the counter to 1, schedules a reset in 3 s and
        /// shows a 3 s "press again" tip. A second press inside that window raises the counter to
        /// 2, which is above 1, so the app quits.
        /// </summary>
        public void QuitAfterComfirm()
        {
            if ((++mBtnReturnCounter) > 1)
            {
                Application.Quit();
            }
            else
            {
                Invoke("ResetButtonReturnCounter", 3f);
                Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(
                    showType.Nor_ThreeTipDisappearWindow,
                    "再按一次返回",
                    3);
            }
        }

        public void Update()
        {
            // Key B simulates a login from elsewhere: a confirm window whose confirm action goes
            // back through ContextManager.OnBack.
            if (Input.GetKeyDown(KeyCode.B))//异地登录
            {
                Singleton<PayMediaWarningManager>.Instance.ConfirmWindow(
                        showType.Nor_ConfirmWindow, 
                        "账号在其他地方登录", 
                        () =>
                        {
                            Singleton<ContextManager>.Instance.OnBack();
                        });
            }
            // Key A feeds a hard-coded '^'-separated startPlayer message into the plugin message
            // center, as if it came from the native side.
            if (Input.GetKeyDown(KeyCode.A))//test Pay
            {
                string purl = MovieResource.EditorMovieURL;
                string str = 
                    "StartScene^startPlayer^MediaInfo^{'contentType':'','isChargeable':0,'duration':309700,'movieFormat':'2D'," +
                    "'movieMode':'SPHERE','movieQuality':'SDA','movieSource':'ONLIVE','path':[{'bittype':'SDA','renderType':'360_2D_OCTAHEDRAL','url':'C:/Users/Administrator/Desktop/ed_1024_512kb.mp4'}" +
                    ",{'bittype':'SDB','renderType':'360_2D_OCTAHEDRAL','url':'C:/Users/Administrator/Desktop/ed_1024_512kb.mp4'}],'playCount':0,'progress':0.015637714," +
                    "'sid':'ee22eb0b792a4e508444a19ca82fd7a4','title':'JHH视频2222222222222222（勿动!!!）','videoTag':'','videoType':'VR','videoFormat':'vr'}";
                Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin(str);
            }

            CheckOrientation();

            if (IODevice.ClickReturnButtonDown())
            {
                // Handled by the observer registered in InitOthers.
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.GLOBAL_ONBACK, null);
            }
            // TimeManager has no loop of its own here and is ticked from this frame update.
            SynSingleton<TimeManager>.Instance.Update();
        }

        private void CheckOrientation()
        {
            // Orientation only matters while the movie scene is active.
            if (ContextManager.Instance.ActiveScene != ContextDefine.scene_movie)
                return;

            // Masks are reset only when the orientation changes and otherwise stay as last set.
            if (m_curOrientation != Input.deviceOrientation)
            {
                m_curOrientation = Input.deviceOrientation;
                switch (m_curOrientation)
                {
                    case DeviceOrientation.LandscapeLeft: // display left, watch right
                        {
                            Camera c = VrInterface.GetLeftCamera();
                            if (c != null)
                            {
                                // ~(1 << layer) shows every layer except ScreenLeft. If
                                // NameToLayer returns -1, C# masks the shift count to 31, so layer
                                // 31 is hidden instead.
                                c.cullingMask = ~(1 << LayerMask.NameToLayer("ScreenLeft"));
                            }
                            Camera c2 = VrInterface.GetRightCamera();
                            if (c2 != null)
                            {
                                c2.cullingMask = ~(1 << LayerMask.NameToLayer("ScreenRight"));
                            }
                        }break;
                    // Swaps which screen layer each eye hides compared with LandscapeLeft.
                    case DeviceOrientation.LandscapeRight: // display right, watch left
                        {
                            Camera c = VrInterface.GetLeftCamera();
                            if (c != null)
                            {
                                c.cullingMask = ~(1 << LayerMask.NameToLayer("ScreenRight"));
                            }
                            Camera c2 = VrInterface.GetRightCamera();
                            if (c2 != null)
                            {
                                c2.cullingMask = ~(1 << LayerMask.NameToLayer("ScreenLeft"));
                            }
                        }break;
                    // Portrait, face up/down and Unknown all use the LandscapeLeft masks.
                    default:
                        {
                            Camera c = VrInterface.GetLeftCamera();
                            if (c != null)
                            {
                                c.cullingMask = ~(1 << LayerMask.NameToLayer("ScreenLeft"));
                            }
                            Camera c2 = VrInterface.GetRightCamera();
                            if (c2 != null)
                            {
                                c2.cullingMask = ~(1 << LayerMask.NameToLayer("ScreenRight"));
                            }
                        }break;
                }
            }
        }

        private void InitSettingAndPlugin()
        {
            //开始加载插件
            Singleton<VRResourceManager>.Create();
            Singleton<ApplicationSetting>.Create();
            Singleton<PluginInterface>.Create();

            // The loaded plugin object is kept across scene loads.
            vrObject = Singleton<VRResourceManager>.Instance.Load(ResourceDefine.VRPlugin) as GameObject;
            DontDestroyOnLoad(vrObject);

            // Runs on the viewer back button. When abrupt exit is allowed, it notifies listeners,
            // returns the UI to the splash screen, then closes the application.
            enterAction = () =>
            {
                if (!abruptExitEnable)
                    return;
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.UNITY_BACKTO_MANAGER, null);
                Singleton<ContextManager>.Instance.BackToSplash();
                PluginInterface.CloseApplication();
            };

            // Attached only if the viewer exists at this moment, and there is no later retry.
            if (GvrViewer.Instance)
            {
                GvrViewer.Instance.OnBackButton += enterAction;
            }
        }

        private void InitLog()
        {
            Singleton<LogDebug>.Create();//日志系统的初始化
        }

        private void InitOthers()
        {
            Singleton<TaskManager>.Create();
            Singleton<HttpRequester>.Create();

            // Warms every shader once at startup.
            Shader.WarmupAllShaders();

            // Routes every GLOBAL_ONBACK, such as from the return button in Update, to
            // ContextManager.OnBack.
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.GLOBAL_ONBACK, o =>
            {
                Singleton<ContextManager>.Instance.OnBack();
            });
        }

        private void InitUI()
        {
            // TextureManager is created before the UI context.
            Singleton<TextureManager>.Create();
            Singleton<UI.ContextManager>.Create();
        }

        private void InitNet()
        {
            Singleton<HttpDispatcher>.Create();
        }

        private void InitAudio()
        {
        }

        private void InitData()
        {
        }
    }
}
