/*
 * Loads an asset bundle through the AssetBundleOperation interface, using one of two paths chosen
 * by VRApplication.isInLauncher. Inside the launcher it reads the manifest and loaded bundles kept
 * by the RallaLia AssetBundleManager. Otherwise the constructor starts its own UnityWebRequest
 * download. Every property re-checks the same flag, so www is only non-null if the flag was false
 * at construction.
 */
using UnityEngine;
using RallaLia;
using UnityEngine.Networking;

namespace SoccerVR
{
    public class AssetBundleManifestOperation : AssetBundleOperation
	{
        protected UnityWebRequest www;
        private string errorString;
        private string bundleUrl;

		public AssetBundleManifestOperation (string assetBundleName) : base(assetBundleName)
		{
            // The URL is resolved in both modes because the launcher path has no request to ask
            // and reports it from the url property.
            bundleUrl = AssetBundleManager.GetAssetBundleURL(assetBundleName);
            if (!VRApplication.isInLauncher)
            {
                // The request is sent right away so that callers can poll isDone without a
                // separate start call.
                www = UnityWebRequest.GetAssetBundle(bundleUrl);
                www.Send();
            }

		}


        /// <summary>
        /// This is true only when this operation owns its own download rather than sharing the
        /// launcher's bundles.
        /// </summary>
        public static bool NeedUnload
        {
            get { return !VRApplication.isInLauncher; }
        }

        public override bool isDone
        {
            get
            {
                if (VRApplication.isInLauncher)
                {
                    // In launcher mode the operation counts as done as soon as the shared manifest
                    // object exists.
                    return RallaLia.AssetBundles.AssetBundleManager.AssetBundleManifestObject != null;
                }
                else
                {
                    return www.isDone;
                }
            }
        }

        public override AssetBundle result
        {

            get
            {
                if (VRApplication.isInLauncher)
                {
                    // errorString is only filled here through the out parameter, so error stays
                    // null in launcher mode until result has been read.
                    return RallaLia.AssetBundles.AssetBundleManager.GetLoadedAssetBundle(assetBundleName, out errorString).m_AssetBundle;
                }
                else
                {
                    return DownloadHandlerAssetBundle.GetContent(www);
                }
            }
        }

        public override string error
        {
            get
            {
                if (VRApplication.isInLauncher)
                {
                    return errorString;
                }
                else
                {
                    return www.error;
                }
            }
        }

        public override string url
        {
            get
            {
                if (VRApplication.isInLauncher)
                {
                    return bundleUrl;
                }
                else
                {
                    return www.url;
                }
            }
        }
    }
}
