/*
 * Wraps an AssetBundle so that GetLoadedAssetBundle can return it alongside an error string.
 */
using UnityEngine;

namespace RallaLia.AssetBundles
{
    public class LoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;

        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
        }
    }
}
