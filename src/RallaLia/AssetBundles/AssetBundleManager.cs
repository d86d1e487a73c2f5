using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RallaLia.AssetBundles
{
    /// <summary>
    /// Unity's AssetBundleManager sample, as far as the resource managers use it: a bundle is
    /// downloaded once from BaseDownloadingURL into a cache folder under persistentDataPath, and
    /// loaded from there afterwards.
    /// </summary>
    public class AssetBundleManager
    {
        public static string BaseDownloadingURL = "";

        static Dictionary<string, AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// The server URL is the download head that ApplicationSetting got from the server.
        /// </summary>
        public static void SetDevelopmentAssetBundleServer()
        {
            string url = CinemaSceneManager.URL;
            if (string.IsNullOrEmpty(url))
                Debug.LogError("Development Server URL could not be found.");
            else
                BaseDownloadingURL = url.EndsWith("/") ? url : url + "/";
        }

        /// <summary>
        /// Bundles are loaded on their own, with no manifest to read first, so there is nothing to
        /// wait for.
        /// </summary>
        public static AssetBundleLoadAssetOperation Initialize()
        {
            return null;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type, Func<float, ulong, float> progress = null)
        {
            return new AssetBundleLoadAssetOperation(assetBundleName, assetName, type, progress);
        }

        public static bool IsCached(string assetBundleName)
        {
            return loadedBundles.ContainsKey(assetBundleName) || File.Exists(CachePath(assetBundleName));
        }

        internal static string CachePath(string assetBundleName)
        {
            return Path.Combine(Application.persistentDataPath, "AssetBundles", assetBundleName);
        }

        internal static AssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            AssetBundle bundle;
            if (!loadedBundles.TryGetValue(assetBundleName, out bundle) && File.Exists(CachePath(assetBundleName)))
            {
                bundle = AssetBundle.LoadFromFile(CachePath(assetBundleName));
                loadedBundles[assetBundleName] = bundle;
            }
            return bundle;
        }

        /// <summary>
        /// Read from this platform's manifest bundle once it is loaded; null before.
        /// </summary>
        public static AssetBundleManifest AssetBundleManifestObject
        {
            get
            {
                string error;
                LoadedAssetBundle loaded = GetLoadedAssetBundle(Utility.GetPlatformName(), out error);
                return loaded == null ? null : loaded.m_AssetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
            }
        }

        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            AssetBundle bundle = assetBundleName == null ? null : GetLoadedAssetBundle(assetBundleName);
            error = bundle == null ? "AssetBundle " + assetBundleName + " is not loaded." : null;
            return bundle == null ? null : new LoadedAssetBundle(bundle);
        }

        internal static AssetBundle AddDownloadedBundle(string assetBundleName, byte[] bytes)
        {
            string path = CachePath(assetBundleName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            AssetBundle bundle = AssetBundle.LoadFromMemory(bytes);
            loadedBundles[assetBundleName] = bundle;
            return bundle;
        }
    }
}
