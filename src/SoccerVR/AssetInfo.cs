/*
 * Serializable record tying one asset's type to its path inside a bundle, its Resources path and
 * its bundle name.
 */
using UnityEngine;

namespace SoccerVR
{
    [System.Serializable]
    public struct AssetInfo
    {
        public AssetType AssetType;
        public string AssetPath;
        public string ResourcePath;
        public string AssetBundleName;

        public static AssetInfo Create( AssetType type, string resPath, string abName, string assetPath )
        {
            return new AssetInfo() { AssetType = type, ResourcePath = resPath, AssetBundleName = abName, AssetPath = assetPath };
        }

        public override string ToString()
        {
            // Prints the fields quoted and comma-separated as type, asset path, resource path,
            // bundle name, which differs from Create's argument order.
            return string.Format( "\"{0}\", \"{1}\", \"{2}\", \"{3}\"", AssetType, AssetPath, ResourcePath, AssetBundleName );
        }
    }
}
