using System;
using System.IO;
using UnityEngine;

/// Each test starts from a clean engine and its own persistent folder.
public abstract class EngineTest : IDisposable
{
    protected readonly string PersistentPath = Path.Combine(Path.GetTempPath(), "vrcinema-test-" + Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PersistentPath);
        PlayerLoop.Reset();
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        try { Directory.Delete(PersistentPath, true); } catch (IOException) { }
    }
}
