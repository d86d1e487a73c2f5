/*
 * Acts on director commands pushed on the real-time director path, but only while the scene is
 * live. Each push is read from VRData, parsed as JSON, and checked for the ChangeStream and
 * ChangeCameraSlot keys. ChangeStream hands its value to HandleChangeStream, and ChangeCameraSlot
 * resets the camera slots to the public view and refreshes the initial data. HandleSwitchScene and
 * HandleShutdown parse their own JSON for a slot name or a shutdown flag.
 */
using SoccerVR.LitJson;
using System;
using UnityEngine;

namespace SoccerVR
{
    ///<summary>
    ///导播切换视角，消息提示
    ///</summary>
    public class FootballDirector : ISceneWidget<SceneFootball>
    {
        protected static readonly string RegPath = "Data/GameInformation/RealTime/Push/Director";

        public override void OnAttach()
        {
            VRSingleton<VRData>.Instance.RegisterListener(RegPath, HandleDirectorAction);
        }

        public override void OnDetach()
        {
            VRSingleton<VRData>.Instance.UnregisterListener(RegPath, HandleDirectorAction);
        }

        #region
        /// <summary>
        /// 处理切换场景
        /// </summary>
        /// <param name="sceneNameJson"></param>
        private void HandleSwitchScene(string sceneNameJson)
        {
            JsonData data = JsonMapper.ToObject(sceneNameJson);
            if (data["SwitchScene"] != null)
            {
                // Looks the slot up by name and switches to its background type; an unknown name
                // is only logged.
                CameraSlot slot = CurScene.CameraSlot.GetSlotByName(data["SwitchScene"].ToString());
                if (slot != null)
                {
                    CurScene.CameraSlot.SwithSlot(slot.VisualBackgroundType);
                }
                else
                {
                    Debug.LogErrorFormat("Slot {0} is not exist!!", data["SwitchScene"].ToString());
                }
            }
            else
            {
                Debug.LogError("camera slot data is not correct");
            }
        }

        private void HandleChangeCameraSlot()
        {
            CurScene.CameraSlot.RefreshCameraSlots();
        }

        private void HandleBlackout()
        {
        }

        private void HandleShutdown(string sceneNameJson)
        {
            JsonData data = JsonMapper.ToObject(sceneNameJson);
            if (data["Shutdown"] != null)
            {
                // The match ignores case, and any value other than true does nothing.
                if ("true".Equals(data["Shutdown"].ToString().ToLower()))
                {
                    // Shows an end-of-match dialog whose confirm callback goes back to the Welcome
                    // scene.
                    VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.EndMatch),
                        () =>
                        {
                            BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome");
                        },
                        null, string.Empty,
                        string.Empty,
                        GlobalUIIcon.Error);
                }
            }
        }

        private void HandleChangeStream(JsonData prams)
        {
        }

        private void HandleDirectorAction(string DirectorAction)
        {
            // Pushes are ignored unless the scene status is Living.
            if (CurScene.Status != LivingStatus.Living) return;
            // The callback receives the data path, so the payload is fetched from that path.
            var director = VRSingleton<VRData>.Instance.GetResultWithPath(DirectorAction).ToString();
            JsonData data = JsonMapper.ToObject(director);
            // Each key is checked on its own, so a push that holds both runs both handlers.
            if (data.Keys.Contains("ChangeStream"))
            {
                HandleChangeStream(data["ChangeStream"]);
            }
            if (data.Keys.Contains("ChangeCameraSlot"))
            {
                HandleChangeCameraSlot();
            }
        }
        #endregion
    }
}
