/*
 * Drives scene changes as one coroutine per Goto: it tells listeners and the current scene object
 * to unload, loads the Unity scene asynchronously, finds the new scene object, runs its preload
 * and waits on it, then marks it loaded and tells listeners. IsLoading is true from the start of a
 * change until the new scene's wait ends or no scene object is found. The back button is hooked in
 * OnInitialize and unhooked in OnUninitialize, which also resets the static state.
 */
using System.Collections;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Goes from scene to scene: the current scene unloads ("on_unload"), the Unity scene loads,
    /// its scene object preloads, waits for its data and is loaded ("on_loaded"). The back button
    /// goes to the current scene.
    /// </summary>
    public class SceneManager : VRSingleton<SceneManager>
    {
        public static IScene CurScene { get; set; }

        public static bool IsLoading { get; private set; }

        public static MsgDispather<string> Events = new MsgDispather<string>("SceneManager");

        private string curSceneName;

        public override void OnInitialize()
        {
            if (VRManager.Controller != null)
                VRManager.Controller.OnBackButton += OnBackButton;
        }

        public override void OnUninitialize()
        {
            if (VRManager.Controller != null)
                VRManager.Controller.OnBackButton -= OnBackButton;
            CurScene = null;
            IsLoading = false;
            Events.ClearAll();
        }

        void OnBackButton()
        {
            if (CurScene)
                CurScene.SceneReturn();
        }

        public void Goto(string sceneName)
        {
            StartCoroutine(Load(sceneName));
        }

        IEnumerator Load(string sceneName)
        {
            IsLoading = true;
            if (CurScene)
            {
                // Listeners hear the old scene's name before its Unload runs.
                Events.DispathMsg("on_unload", curSceneName);
                CurScene.Unload();
                CurScene = null;
            }
            yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);

            IScene scene = FindObjectOfType<IScene>();
            // On a missing scene object, IsLoading is cleared and curSceneName keeps the previous
            // scene's name.
            if (scene == null)
            {
                Debug.LogErrorFormat("[SceneManager] No scene object in {0}", sceneName);
                IsLoading = false;
                yield break;
            }
            curSceneName = sceneName;
            scene.Preload();
            yield return scene.Wait();
            // Cleared before Loaded, so code run from Loaded sees loading as finished.
            IsLoading = false;
            scene.Loaded();
            Events.DispathMsg("on_loaded", sceneName);
        }
    }
}
