/*
 * Static asset-bundle settings that either defer to the RallaLia utilities when running in the
 * launcher or fall back to values derived from the Unity runtime. Simulation is fixed off, the
 * download URL always comes from the RallaLia manager, and the log mode is a mutable static shared
 * by all callers.
 */
using UnityEngine;
using RallaLia;

namespace SoccerVR
{
    public class AssetSetting
    {
        public enum LogMode
        {
            All,
            JustErrors,
        }
        public enum LogType
        {
            Info,
            Warning,
            Error,
        }
        public AssetSetting()
        {
        }

        /// <summary>
        /// This always reads false, and the setter discards whatever is assigned, so simulation
        /// can't be switched on.
        /// </summary>
        public static bool SimulateAssetBundleInEditor
        {
            get { return false; }
            set { }
        }

        public static string GetPlatformName()
        {
            // In the launcher, platform naming is left to the RallaLia utility so both sides build
            // matching bundle paths.
            if (VRApplication.isInLauncher)
            {
                return RallaLia.AssetBundles.Utility.GetPlatformName();
            }
            else
            {
                // Editor and player on the same OS map to one name, so the editor loads the same
                // bundles as the built player.
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return "Android";
                    case RuntimePlatform.WindowsPlayer:
                    case RuntimePlatform.WindowsEditor:
                        return "Windows";
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.OSXDashboardPlayer:
                        return "OSX";
                    case RuntimePlatform.IPhonePlayer:
                        return "iOS";
                    case RuntimePlatform.WebGLPlayer:
                        return "WebGL";
                }

                // Platforms not listed here get null, and any path built from that name would then
                // be invalid.
                return null;
            }
        }

        public static string AssetBundleDownloadUrl
        {
            get
            {
                return RallaLia.AssetBundles.AssetBundleManager.BaseDownloadingURL;
            }
        }

        /// <summary>
        /// Logging starts in All mode until a caller changes it.
        /// </summary>
        static LogMode m_LogMode = LogMode.All;

        public static LogMode logMode
        {
            get { return m_LogMode; }
            set { m_LogMode = value; }
        }
    }

}
