using System;
using UnityEngine;

namespace RallaLia.AssetBundles
{
    /// <summary>
    /// Waits while the bundle downloads, reporting progress and bytes so far, then loads the asset
    /// from it. On a failed download the asset is null.
    /// </summary>
    public class AssetBundleLoadAssetOperation : CustomYieldInstruction
    {
        string assetBundleName;
        string assetName;
        Type type;
        Func<float, ulong, float> progress;
        WWW download;
        UnityEngine.Object asset;
        bool isDone;

        public AssetBundleLoadAssetOperation(string assetBundleName, string assetName, Type type, Func<float, ulong, float> progress)
        {
            this.assetBundleName = assetBundleName;
            this.assetName = assetName;
            this.type = type;
            this.progress = progress;
            AssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle(assetBundleName);
            // A bundle already in memory or on disk loads at once, so download stays null and the
            // first poll returns false.
            if (bundle != null)
                Finish(bundle);
            else
                download = new WWW(AssetBundleManager.BaseDownloadingURL + assetBundleName);
        }

        public override bool keepWaiting
        {
            get
            {
                // After isDone is set, later polls skip this block. AddDownloadedBundle writes a
                // successful download to the disk cache, so later operations for the same name
                // take the cached path.
                if (!isDone && download.isDone)
                {
                    if (!string.IsNullOrEmpty(download.error))
                    {
                        Debug.LogError("Failed downloading bundle " + assetBundleName + ": " + download.error);
                        isDone = true;
                    }
                    else
                        Finish(AssetBundleManager.AddDownloadedBundle(assetBundleName, download.bytes));
                }
                // The float returned by the progress callback is discarded.
                if (progress != null && download != null)
                    progress(download.progress, (ulong)download.bytesDownloaded);
                return !isDone;
            }
        }

        void Finish(AssetBundle bundle)
        {
            asset = bundle.LoadAsset(assetName, type);
            isDone = true;
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            return asset as T;
        }
    }
}
