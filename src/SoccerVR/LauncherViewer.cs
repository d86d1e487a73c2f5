/*
 * Sets up the VR viewer when the game is started from the launcher. The constructor marks the app
 * as in the launcher and shows the reticle. It also creates a persistent gaze event system, routes
 * the context manager's custom back to the launcher controller, and subscribes to the
 * back-to-manager notification. If the splash context carries "initData", it stores a
 * ChangeFirstScene delegate that parses the launch parameters and opens the Football scene for a
 * match, opens Welcome, or shows an error dialog. Scene unload and load listeners turn abrupt exit
 * off and back on around each scene change. Destroy reverses the constructor's registrations and
 * removes the event system.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using RallaLia.VR;
using RallaLia.UI;
using RallaLia;
using GlobalUIManageSystem = SoccerVR;

namespace SoccerVR
{
    public class LauncherViewer : IVRViewer
    {
        /// <summary>
        /// Error dialogs use this as their callback, so closing one returns to the Welcome scene.
        /// </summary>
        readonly Action gotoWelcome = () => { BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome"); };
        GameObject eventSystem;
        VRReticle reticle;
        #region IVRViewer implementation

        public void BackToLauncher()
        {
            // BackToLauncher and ForceQuit differ only in the final step. BackToLauncher clears
            // the custom back and then calls OnBack, so the context manager's own back handling
            // runs instead of being routed into the controller again.
            UnityEngine.SceneManagement.SceneManager.LoadScene("SoccerVR/Scenes/Loading");
            VRApplication.Destroysingleton();
            Singleton<RallaLia.UI.ContextManager>.Instance.OnCustomBack = null;
            Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        }

        public void ForceQuit()
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("SoccerVR/Scenes/Loading");
            VRApplication.Destroysingleton();
            Singleton<RallaLia.UI.ContextManager>.Instance.OnCustomBack = null;
        }

        public void Destroy()
        {
            // This undoes the constructor's subscription and custom back hook. The VRApplication
            // object is then reactivated.
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.UNITY_BACKTO_MANAGER, BackManagerCallback);
            Singleton<RallaLia.UI.ContextManager>.Instance.OnCustomBack = null;
            Singleton<VRApplication>.Instance.gameObject.SetActive(true);
            DestroyReticle();
        }

        #endregion

        #region MivetixIVRViewer implementation

        /// <summary>
        /// Eye texture sizes are the screen size truncated to int.
        /// </summary>
        public int EyeTextureHeight { get { return (int)VrInterface.ScreenSize().y; } }

        public int EyeTextureWidth { get { return (int)VrInterface.ScreenSize().x; } }

        public Transform Head { get { return VrInterface.GetHead().transform; } }

        public Camera Left { get { return VrInterface.GetLeftCamera(); } }

        public Camera Right { get { return VrInterface.GetRightCamera(); } }

        public void Recent()
        {
            VrInterface.Recenter();
        }

        #endregion

        public LauncherViewer()
        {

            VRApplication.isInLauncher = true;
            CreateReticle();
            Singleton<RallaLia.UI.ContextManager>.Instance.OnCustomBack = OnCustomBack;
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.UNITY_BACKTO_MANAGER, BackManagerCallback);
            // Debug mode is on if HTTP debug is set in the settings or a debug file exists.
            VRApplication.IsDebug = Singleton<ApplicationSetting>.Instance.HttpDebug || VRDebug.HasDebugFile();
            if (ContextDefine.scene_soccerVR_Splash.ExistBundle("initData"))
            {
                var parms = ContextDefine.scene_soccerVR_Splash.GetBundle("initData");
                // The bundle is read now, but it is parsed only when the app invokes
                // ChangeFirstScene.
                VRApplication.ChangeFirstScene = () =>
                {
                    var param = StartParams.CreateFromArray(parms);
                    // A null result goes to Welcome. This covers fewer than four entries, a failed
                    // prefix check and a mapping exception. An empty behaviour also goes to
                    // Welcome.
                    if (param == null || string.IsNullOrEmpty(param.behaviour))
                    {
                        BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
                        return;
                    }
                    var strArr = param.behaviour.Split('=');
                    if (strArr.Length == 2)
                    { //将被赛事信息时
                        int matchId = 0;
                        if (int.TryParse(strArr[1], out matchId))
                        {
                            // Review mode follows the replay prefix. The slot is looked up by name or number
                            // and defaults to "Public".
                            var match = new MatchInfo(matchId, param.IsReview, CameraSlotEnumHelper.GetCameraSlotByName(param.defaultSlot.ToString()),param.currentProgress);
                            BaseScene<SceneFootball, MatchInfo>.Goto("SoccerVR/Scenes/Football", match);
                        }
                        else
                        {
                            // The id text after '=' was not an integer, so an error dialog is
                            // shown whose callback goes to Welcome.
                            VRSingleton<GlobalUIManageSystem.GlobalUIManager>.Instance.Show(string.Format("{0}:数据格式", Localization.Get(R.Lang.DataError)), gotoWelcome, null, string.Empty, string.Empty, GlobalUIIcon.Error);
                        }

                    }
                    else
                        VRSingleton<GlobalUIManageSystem.GlobalUIManager>.Instance.Show(string.Format("{0}:MatchId为空", Localization.Get(R.Lang.DataError)), gotoWelcome, null, string.Empty, string.Empty, GlobalUIIcon.Error);
                };
            }
            else {
                VRApplication.ChangeFirstScene = null;
            }
            // Abrupt exit is turned off while a scene unloads and turned on again once the next
            // scene has loaded.
            SceneManager.Events.AddListener("on_unload", (string scene) =>
            {
                VRApplication.Instance.AllowAbruptExit(false);
            });
            SceneManager.Events.AddListener("on_loaded", (string scene) =>
            {
                VRApplication.Instance.AllowAbruptExit(true);
            });
        }

        /// <summary>
        /// This cast throws InvalidCastException if the active controller is not a
        /// LauncherController.
        /// </summary>
        void OnCustomBack()
        {
            ((LauncherController)VRManager.Controller).OnClickBack();
        }

        void BackManagerCallback(object o)
        {
            // The callback unsubscribes itself before quitting, so one subscription triggers at
            // most one forced quit.
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.UNITY_BACKTO_MANAGER, BackManagerCallback);
            VRApplication.ForceQuit();
        }


        void CreateReticle()
        {
            VRUtil.DisplayOrHideReticle(true);

            // The EventSystem with a GazeInputModule is kept across scene loads until
            // DestroyReticle destroys it.
            eventSystem = new GameObject("EventSsytem", typeof(EventSystem), typeof(RallaLia.VR.GazeInputModule));
            GameObject.DontDestroyOnLoad(eventSystem);
        }

        void DestroyReticle()
        {
            VRUtil.DisplayOrHideReticle(false);
            if (reticle)
            {
                GameObject.Destroy(reticle.gameObject);
                reticle = null;
            }
            GameObject.Destroy(eventSystem);
        }

        protected class StartParams
        {
            public const string PREFIX_LIVING = "live://live?MatchID=";
            public const string PREFIX_REVIEW = "replay://replay?MatchID=";
            public int matchId;
            public string behaviour = "";
            // The launcher sends the slot's number; a name is read as well.
            public LitJson.JsonData defaultSlot = Enum.GetName(typeof(VisualBackgroundType), VisualBackgroundType.Public);
            public int currentProgress;

            public bool IsReview
            {
                get
                {
                    return behaviour.StartsWith(PREFIX_REVIEW);
                }
            }
            /// <summary>
            /// The JSON is read from index 3 of a string array. The method returns null if the
            /// input is not a string array, has fewer than four entries, or fails CheckMsg. If
            /// mapping throws, it logs the error, shows an error dialog with no callback, and
            /// returns null.
            /// </summary>
            public static StartParams CreateFromArray(object param)
            {
                var parms = param as string[];
                try
                {
                    if (parms != null && parms.Length > 3)
                    {
                        if (!CheckMsg(parms[3])) return null;

                        var result = LitJson.JsonMapper.ToObject<StartParams>(parms[3]);
                        return result;
                    }
                    return null;

                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                    VRSingleton<GlobalUIManageSystem.GlobalUIManager>.Instance.Show(string.Format("{0}:{1}",Localization.Get(R.Lang.DataError), ex.Message), null, null, string.Empty, string.Empty, GlobalUIIcon.Error);
                    return null;
                }
            }

            protected static bool CheckMsg(string msgData)
            {
                // The message passes if either prefix appears anywhere in it, not only at the
                // start. The empty string also passes.
                return msgData.Contains(PREFIX_LIVING) || msgData.Contains(PREFIX_REVIEW) || string.IsNullOrEmpty(msgData) ;
            }
        }
    }
}
