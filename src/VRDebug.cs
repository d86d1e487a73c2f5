using System.IO;
using UnityEngine;

/// <summary>
/// Debug switches and logging of the VR app.
/// </summary>
public static class VRDebug
{
    /// <summary>
    /// True when a file named "debug" lies in the persistent data folder.
    /// </summary>
    public static bool HasDebugFile()
    {
        return File.Exists(Path.Combine(Application.persistentDataPath, "debug"));
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }
}
