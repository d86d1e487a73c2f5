using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// The launcher's native side as SoccerVR's plugin: its messages ("Name^data", through
    /// PluginInterface's message centre) go on to PluginManager.Dispather by name; screen, volume
    /// and the persistent connection go to the launcher. Brightness and volume are levels 0 to 10
    /// (SettingWindow's steps), scaled to the launcher's 0-255 brightness and 0-max volume as
    /// CustomStepSlider scales them.
    /// </summary>
    public class LauncherPlugin : IPlugin
    {
        static readonly string[] Messages = { "PersistConnectionOnReceive", "PersistConnectionGetAccountId", "SettingWindow_ReceiveNativeMessage" };

        public void Init()
        {
            for (int i = 0; i < Messages.Length; i++)
                NotificationCenter.GetInstance().AddObsever(Messages[i].GetHashCode(), Relay);
        }

        public void Destroy()
        {
            for (int i = 0; i < Messages.Length; i++)
                NotificationCenter.GetInstance().RemoveObsever(Messages[i].GetHashCode(), Relay);
        }

        void Relay(object param)
        {
            string[] data = (string[])param;
            PluginManager.Dispather.DispathMsg(data[0], data.Length > 1 ? string.Join("^", data, 1, data.Length - 1) : string.Empty);
        }

        public void BackToLauncher()
        {
            PluginInterface.CloseApplication();
        }

        public void ApplicationQuit()
        {
            Application.Quit();
        }

        public void SetScreenBrightness(int luminance)
        {
            PluginInterface.setBrightness(Mathf.RoundToInt(luminance / 10f * 255));
        }

        public bool GetBrightnessPercent(ref float percent)
        {
            percent = PluginInterface.getScreenBrightness() / 255f * 10;
            return true;
        }

        public void SetCurrentVolume(int level)
        {
            PluginInterface.setVolumn(Mathf.RoundToInt(level / 10f * PluginInterface.getMaxVolume()), false);
        }

        public bool GetCurrentVolumePercent(ref int level)
        {
            int max = PluginInterface.getMaxVolume();
            if (max <= 0)
                return false;
            level = Mathf.RoundToInt(PluginInterface.getCurrentVolume() * 10f / max);
            return true;
        }

        public void StartPersistenConnection()
        {
            PluginInterface.SendMessageToPlugin("StartPersistConnection", "", "");
        }

        public void StopPersistenConnection()
        {
            PluginInterface.SendMessageToPlugin("StopPersistConnection", "", "");
        }
    }
}
