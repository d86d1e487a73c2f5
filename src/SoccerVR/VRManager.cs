using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// The headset: the launcher's controller and plugin on the device or the editor's controller
    /// on a desktop, the viewer, and the user's reset and return buttons.
    /// </summary>
    public class VRManager : VRSingleton<VRManager>
    {
        public static IVRViewer Viewer { get; private set; }

        public static IVRController Controller { get; private set; }

        public static VRUserCtrl UserCtrl { get; private set; }

        public static VRPlatform Platform
        {
            get { return Application.platform == RuntimePlatform.Android ? VRPlatform.Launcher : VRPlatform.Editor; }
        }

        public override void OnInitialize()
        {
            UserCtrl = gameObject.AddComponent<VRUserCtrl>();
            if (Platform == VRPlatform.Launcher)
            {
                Controller = new LauncherController();
                Viewer = new LauncherViewer();
                PluginManager.Plugin = new LauncherPlugin();
                PluginManager.Plugin.Init();
            }
            else
                Controller = new EditorVRController();
        }

        public override void OnUninitialize()
        {
            if (Viewer != null)
                Viewer.Destroy();
            Viewer = null;
            Controller = null;
            if (PluginManager.Plugin != null)
                PluginManager.Plugin.Destroy();
            PluginManager.Plugin = null;
            UserCtrl = null;
        }
    }
}
