using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Stubs.Server;
using UnityEngine;
using Xunit;

public class AnalyticsTests : EngineTest
{
    [Fact]
    public void EventsAreWrittenThenUploadedAtTheNextStart()
    {
        // ActivityLogMgr is internal to the program: it is reached by reflection, and made anew as in a
        // new run of the program, since it keeps the persistent folder of the run that made it.
        Type type = typeof(AppInit).Assembly.GetType("ActivityLogMgr");
        Type single = typeof(SynSingleton<>).MakeGenericType(type);
        single.GetField("mSingleton", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(type, true));
        object logs = single.GetProperty("Instance").GetValue(null);
        Action<string, object[]> call = (name, args) => type.GetMethod(name).Invoke(logs, args);
        TestStart.Splash();
        string file = Path.Combine(Application.persistentDataPath, "Ashes", "gaga.dat");

        // Logs are kept only for online playback; before any play the mode is offline.
        MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode = SourceMode.SM_ONLINE;
        call("SingleClickLog", new object[] { "onClick_home" });
        call("BuildAll", new object[0]);
        Assert.True(PlayerLoop.RunUntil(() => File.Exists(file) && new FileInfo(file).Length > 0, 5f));
        string written = File.ReadAllText(file);
        Assert.Contains("onClick_home", written);

        int before = TestStart.Server.Received.Count(r => r.Path == "/vrapplog");
        call("Init", new object[0]);
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Received.Count(r => r.Path == "/vrapplog") > before, 5f));
        StubRequest upload = TestStart.Server.Received.Last(r => r.Path == "/vrapplog");
        Assert.Equal("POST", upload.Method);
        Assert.Contains("onClick_home", upload.BodyText);
    }
}
