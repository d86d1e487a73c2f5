/*
 * Loads asset bundles and tracks the downloads in flight, all in static state shared by every
 * caller. Initialize starts the manifest download, and LoadAssetBundle starts or reuses a download
 * per bundle name. Each started operation goes into a list that Poll advances from Update and from
 * the query methods, dropping operations as they finish. ProcessFinishedOperation takes a finished
 * operation's bundle: it keeps the manifest's asset and stores other bundles by name until
 * UnloadAssetBundle or OnUninitialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// SoccerVR's asset bundles: this platform's manifest bundle first, then each bundle it names,
    /// loaded once and kept until unloaded.
    /// </summary>
    public class AssetBundleManager : VRSingleton<AssetBundleManager>
    {
        /// <summary>
        /// Null until the manifest operation finishes with a bundle; until then IsBundleInManifest
        /// answers false and GetAssetBundleHash cannot run.
        /// </summary>
        static AssetBundleManifest manifest;
        static readonly Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
        static readonly Dictionary<string, AssetBundleOperation> loadingOperations = new Dictionary<string, AssetBundleOperation>();
        static readonly List<AssetBundleOperation> inProgress = new List<AssetBundleOperation>();

        public static bool HasInitialized
        {
            get
            {
                Poll();
                return manifest != null;
            }
        }

        public static AssetBundleOperation Initialize()
        {
            return Track(new AssetBundleManifestOperation(AssetSetting.GetPlatformName()));
        }

        public static AssetBundleOperation LoadAssetBundle(string assetBundleName)
        {
            AssetBundleOperation operation;
            // A second request for a name that is still downloading gets the same operation, so a
            // bundle is never fetched twice at once.
            if (loadingOperations.TryGetValue(assetBundleName, out operation))
                return operation;
            // When the bundle is already loaded, a null operation carries the stored bundle, so
            // callers handle both cases alike.
            if (IsAssetBundleLoaded(assetBundleName))
                return new AssetBundleNullOperation() { result = loadedBundles[assetBundleName] };
            operation = new AssetBundleWWWOperation(assetBundleName);
            loadingOperations[assetBundleName] = operation;
            return Track(operation);
        }

        public static AssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;
            Poll();
            loadedBundles.TryGetValue(assetBundleName, out bundle);
            return bundle;
        }

        public static bool IsAssetBundleLoaded(string assetBundleName)
        {
            return GetLoadedAssetBundle(assetBundleName) != null;
        }

        public static bool IsBundleInManifest(string assetBundleName)
        {
            return manifest != null && Array.IndexOf(manifest.GetAllAssetBundles(), assetBundleName) >= 0;
        }

        public static Hash128 GetAssetBundleHash(string assetBundleName)
        {
            // Needs the manifest; before Initialize has finished, manifest is null and this
            // throws.
            return manifest.GetAssetBundleHash(assetBundleName);
        }

        public static string GetAssetBundleURL(string assetBundleName)
        {
            // The parts are joined as they are, with no separator between the base URL and the
            // platform name: base B, platform P and bundle n give BP/n.
            return AssetSetting.AssetBundleDownloadUrl + AssetSetting.GetPlatformName() + "/" + assetBundleName;
        }

        public static void ProcessFinishedOperation(AssetBundleOperation operation)
        {
            // Removed first, even when the load failed, so a later LoadAssetBundle call starts a
            // fresh download instead of returning this one.
            loadingOperations.Remove(operation.assetBundleName);
            AssetBundle bundle = operation.result;
            if (bundle == null)
                return;
            if (operation is AssetBundleManifestOperation)
            {
                manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                // Unload(false) frees the bundle but keeps the manifest asset already taken from
                // it.
                if (AssetBundleManifestOperation.NeedUnload)
                    bundle.Unload(false);
            }
            else
                loadedBundles[operation.assetBundleName] = bundle;
        }

        public static void UnloadAssetBundle(string assetBundleName)
        {
            AssetBundle bundle = GetLoadedAssetBundle(assetBundleName);
            if (bundle == null)
                return;
            bundle.Unload(false);
            loadedBundles.Remove(assetBundleName);
        }

        static AssetBundleOperation Track(AssetBundleOperation operation)
        {
            inProgress.Add(operation);
            if (!IsAppQuitting)
                Create();
            return operation;
        }

        // Runs from Update and before every answer, so a finished download counts as soon as it is done.
        static void Poll()
        {
            for (int i = 0; i < inProgress.Count; )
            {
                if (inProgress[i].Update())
                    i++;
                else
                    inProgress.RemoveAt(i);
            }
        }

        void Update()
        {
            Poll();
        }

        public override void OnUninitialize()
        {
            foreach (var bundle in loadedBundles.Values)
                bundle.Unload(false);
            loadedBundles.Clear();
            loadingOperations.Clear();
            inProgress.Clear();
            manifest = null;
        }
    }
}
