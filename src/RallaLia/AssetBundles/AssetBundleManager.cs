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
        /// The server URL comes from the text asset Resources/AssetBundleServerURL.
        /// </summary>
        public static void SetDevelopmentAssetBundleServer()
        {
            TextAsset urlFile = Resources.Load("AssetBundleServerURL") as TextAsset;
            string url = (urlFile != null) ? urlFile.text.Trim() : null;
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
