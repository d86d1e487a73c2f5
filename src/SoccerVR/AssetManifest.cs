/*
 * Maps resource paths to their bundle name and asset path by a linear search over assets, where
 * the first entry with a matching path wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Which bundle holds each resource path, and the bundles loaded at start.
    /// </summary>
    public class AssetManifest : ScriptableObject
    {
        public const string BundleName = "assetmanifest";
        public const string AssetName = "AssetManifest";

        public List<AssetInfo> assets = new List<AssetInfo>();
        public List<string> globalBundles = new List<string>();

        public bool TryGetAssetBundleName(string path, out string assetBundleName)
        {
            // Matching uses exact, case-sensitive string equality, so paths must be written
            // identically.
            int i = assets.FindIndex(a => a.ResourcePath == path);
            // An unknown path gives false and a null name.
            assetBundleName = i < 0 ? null : assets[i].AssetBundleName;
            return i >= 0;
        }

        public string GetAssetPath(string path)
        {
            int i = assets.FindIndex(a => a.ResourcePath == path);
            return i < 0 ? null : assets[i].AssetPath;
        }
    }
}
