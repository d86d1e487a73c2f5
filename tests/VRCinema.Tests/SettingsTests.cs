/*
 * Waits up to 5 s after the splash for ApplicationSetting to have its manifest URL. It then checks
 * the settings it read (revision 1, HTTP debug off), the scene URL CinemaSceneManager took, and
 * that a log_*.txt file under the persistent data path records that URL.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : EngineTest
{
    [Fact]
    public void SettingsComeFromTheShippedFileThenTheDownloadHost()
    {
        TestStart.Splash();
        ApplicationSetting setting = Singleton<ApplicationSetting>.Instance;

        Assert.True(PlayerLoop.RunUntil(() => setting.IsAndroidManifestUrlGet, 5f));
        Assert.Equal(1, setting.Revision);
        Assert.False(setting.HttpDebug);
        Assert.Equal("http://res.mediahost.example/scene/", CinemaSceneManager.URL);
        string[] logFiles = Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Log"), "log_*.txt");
        Assert.Contains(logFiles, f => File.ReadAllText(f).Contains("URL = http://res.mediahost.example/scene/"));
    }
}
