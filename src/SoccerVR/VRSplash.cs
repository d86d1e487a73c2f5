/*
 * Runs the start-up chain of the splash scene: after VRApplication.Start, the asset-bundle
 * manifest, the asset manifest and the Lua scripts are initialised in that order. Each step runs
 * in its own coroutine, started by the step before it. When a manifest fails to initialise, the
 * global UI shows a localised error with two actions: retry that step or skip to the next one.
 */
using UnityEngine;
using RallaLia;
using System.Collections;
using System.Collections.Generic;

namespace SoccerVR
{
    public class VRSplash : MonoBehaviour
    {
        void Start()
        {
            VRApplication.Start();
            UpdateAssetBundleManifest();
        }

        void UpdateAssetBundleManifest()
        {
            Debug.Log("UpdateAssetBundleManifest");
            StartCoroutine(GetAssetBundleManifest());
        }

        IEnumerator GetAssetBundleManifest()
        {
            yield return AssetBundleManager.Initialize();
            if (AssetBundleManager.HasInitialized)
            {
                UpdateAssetManifest();
            }
            else
            {
                VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.UpdateAppError),
                   new System.Action(UpdateAssetBundleManifest),
                   new System.Action(UpdateAssetManifest)
                   );
            }
        }

        void UpdateAssetManifest()
        {
            Debug.Log("UpdateAssetManifest");
            StartCoroutine(GetAssetManifest());
        }

        IEnumerator GetAssetManifest()
        {
            yield return null;

            yield return AssetManager.Initialize();
            if (AssetManager.HasInitialized)
            {
                UpdateLuaScripts();
            }
            else
            {
                VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.UpdateAppError),
                   new System.Action(UpdateAssetManifest),
                   new System.Action(UpdateLuaScripts)
                   );
            }
        }

        void UpdateLuaScripts()
        {
            Debug.Log("UpdateLuaScripts");
            StartCoroutine(GetLuaScripts());
        }

        IEnumerator GetLuaScripts()
        {
            yield return null;

            yield return LuaManager.Initialize();

            // The first scene is loaded once LuaManager.Initialize has finished, whether or not it
            // succeeded; this step has no error prompt.
            VRApplication.GotoFirstScene();
        }
    }
}
