/*
 * Creates the asset bundle and asset manager singletons on Awake and destroys them on OnDestroy.
 * Start initializes the bundle manager, then the asset manager, with a frame between them, and
 * then unloads the "config" bundle.
 */
using System.Collections;
using UnityEngine;
namespace SoccerVR
{
    public class TestAssetBundle : MonoBehaviour
    {
        void Awake()
        {
            VRSingleton<AssetBundleManager>.Create();
            VRSingleton<AssetManager>.Create();
        }

        void OnDestroy()
        {
            VRSingleton<AssetBundleManager>.Destroy();
            VRSingleton<AssetManager>.Destroy();
        }


        IEnumerator Start()
        {
            yield return AssetBundleManager.Initialize();
            yield return 1;

            // The asset manager is initialized only after the bundle manager has finished.
            yield return AssetManager.Initialize();

            yield return 1;

            AssetBundleManager.UnloadAssetBundle("config");

        }
    }
}
