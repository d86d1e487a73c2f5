/*
 * Routes Unity's log messages into one text file per session. LogDebug, a singleton component, on
 * Awake creates a Log folder under persistentDataPath and a file named by the start minute, builds
 * one ILog writer per LogType, and subscribes to Application.logMessageReceived. Each message must
 * pass a level mask and an optional prefix filter; it then goes to the on-screen LogUI if one
 * exists and to its writer, which appends a timestamped line. The Error and Exception writers also
 * append the stack trace.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;

public abstract class ILog
{
    protected readonly string logPath;
    protected ILog(string path)
    {
        logPath = path;
    }
    public abstract void Log(string text, string stackTrace);
}

public class LogDebug : Singleton<LogDebug> {
    [Flags]
    protected enum LogLevel {
        None        = 0x0000,
        Info        = 0x0001,
        Warning     = 0x0002,
        Error       = 0x0004,
        Exception   = 0x0008,
        Assert      = 0x0010,
        Verbose     = 0x001f,
    }

    public static bool ToScreen = false;
    /// <summary>
    /// The default mask clears Info and Warning, so plain logs and warnings are dropped while
    /// Error, Exception and Assert pass; Verbose (0x1f) would allow all five.
    /// </summary>
    protected static LogLevel logLevels = ~(LogLevel.Info | LogLevel.Warning);
    public static string PrefixFilter = string.Empty;

    protected static LogUI logUIHandler;
    protected static string logPath = "";
    protected static Dictionary<LogType, ILog> logHandlers = new Dictionary<LogType, ILog>();
    
    public LogDebug()
    {
    }

    void Awake()
    {
        InitPathSet();
        InitHandlers();
        Application.logMessageReceived += RegisterHandlerLog;
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= RegisterHandlerLog;
    }

    /// <summary>
    /// Replaces the whole file content with the given lines; call it only after Awake has set
    /// logPath.
    /// </summary>
    public static void PreLog(params string[] logs)
    {
        File.WriteAllLines(logPath, logs);
    }
    private static void InitPathSet()
    {
        var parent = Application.persistentDataPath + "/Log";
        if (!Directory.Exists(parent))
        {
            Directory.CreateDirectory(parent);
        }

        // The name has minute resolution, so two sessions started in the same minute share one
        // file and append to it.
        logPath = string.Format("{0}/log_{1}.txt", parent, DateTime.Now.ToString("yyyyMMdd_HHmm"));
        if (!File.Exists(logPath))
        {
            FileStream s = null;
            try
            {
                // Creates the file empty so the writers can append to it.
                s = File.Create(logPath);
                s.Close();
            }
            finally
            {
                if (s != null)
                    s.Close();
            }
        }
    }

    private static void InitHandlers()
    {
        logHandlers[LogType.Error] = new LogError(logPath);
        logHandlers[LogType.Exception] = new LogException(logPath);
        logHandlers[LogType.Log] = new LogInfo(logPath);
        logHandlers[LogType.Warning] = new LogWarning(logPath);
        // Assert messages reuse the error writer, so they are labeled Error in the file.
        logHandlers[LogType.Assert] = new LogError(logPath);
        // ToScreen must be set before Awake runs; setting it later does not create the overlay.
        if (ToScreen)
            logUIHandler = new LogUI();
    }

    private static ILog GetHandler(LogType type)
    {
        return logHandlers[type];
    }

    /// <summary>
    /// Runs for every Unity log call while subscribed; filtering comes first, so rejected messages
    /// reach neither the overlay nor the file.
    /// </summary>
    private static void RegisterHandlerLog(string strLog, string strStackTrace, LogType type)
    {
        if (!AllowLog(type, logLevels) || !Grep(strLog))
            return;

        if (logUIHandler != null)
            logUIHandler.Log(type, strLog, strStackTrace);

        var handler = GetHandler(type);
        if (handler != null)
            handler.Log(strLog, strStackTrace);
    }

    private static bool Grep(string strLog)
    {
        // An empty filter passes everything; with PrefixFilter "[Net]", only messages starting
        // with "[Net]" are kept.
        return string.IsNullOrEmpty(PrefixFilter) || strLog.StartsWith(PrefixFilter);
    }

    private static bool AllowLog(LogType type, LogLevel level)
    {
        switch (type)
        {
            case LogType.Log:
                // Each case tests one flag bit; with the default mask, LogType.Log gives (level &
                // Info) == 0, so it returns false.
                return (level & LogLevel.Info) == LogLevel.Info;
            case LogType.Warning:
                return (level & LogLevel.Warning) == LogLevel.Warning;
            case LogType.Exception:
                return (level & LogLevel.Exception) == LogLevel.Exception;
            case LogType.Assert:
                return (level & LogLevel.Assert) == LogLevel.Assert;
            case LogType.Error:
                return (level & LogLevel.Error) == LogLevel.Error;
        }
        return false;
    }
}

public class LogInfo : ILog
{
    public LogInfo(string path) : base(path)
    {
    }

    /// <summary>
    /// The stack trace is ignored for info and warning lines.
    /// </summary>
    public override void Log(string text, string stackTrace)
    {
        File.AppendAllText(logPath, string.Format("{0} Info: {1}\n", System.DateTime.Now, text), Encoding.UTF8);
    }
}

public class LogWarning : ILog
{
    public LogWarning(string path) : base(path)
    {
    }
    public override void Log(string text, string stackTrace)
    {
        File.AppendAllText(logPath, string.Format("{0} Warning: {1}\n", System.DateTime.Now, text), Encoding.UTF8);
    }
}


public class LogError : ILog
{
    public LogError(string path) : base(path)
    {

    }
    public override void Log(string text, string stackTrace)
    {
        File.AppendAllText(logPath, string.Format("{0} Error: {1} {2}\n", System.DateTime.Now, text, stackTrace), Encoding.UTF8);
    }
}

public class LogException : ILog
{
    public LogException(string path) : base(path)
    {

    }
    
    public override void Log(string text, string stackTrace)
    {
        File.AppendAllText(logPath, string.Format("{0} Exception: {1} {2}\n", System.DateTime.Now, text, stackTrace), Encoding.UTF8);
    }
}
