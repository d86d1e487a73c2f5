using UnityEngine;

namespace RallaLia.AssetBundles
{
    public class Utility
    {
        /// <summary>
        /// The folder of the bundle server that holds this platform's bundles, and the name of its
        /// manifest bundle.
        /// </summary>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.OSXEditor:
                    return "OSX";
                default:
                    return null;
            }
        }
    }
}
