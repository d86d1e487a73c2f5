using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// Each test starts from a clean engine and its own persistent folder.
public abstract class EngineTest : IDisposable
{
    protected readonly string PersistentPath = Path.Combine(Path.GetTempPath(), "vrcinema-test-" + Guid.NewGuid().ToString("N"));

    /// The program's static fields as a fresh start has them (NotificationCenter, managers, flags).
    static Dictionary<FieldInfo, object[]> s_Statics;
    static string s_StaticsPath;

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", PersistentPath);
        PlayerLoop.Reset();
        RestoreStatics(PersistentPath);
    }

    static void RestoreStatics(string persistentPath)
    {
        if (s_Statics == null)
        {
            s_Statics = new Dictionary<FieldInfo, object[]>();
            s_StaticsPath = persistentPath;
            foreach (Type t in typeof(AppInit).Assembly.GetTypes())
                if (!t.ContainsGenericParameters)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral)
                            try { object v = f.GetValue(null); s_Statics[f] = new[] { v, Contents(v) }; } catch (TypeInitializationException) { }
        }
        foreach (var kv in s_Statics)
        {
            // A path made from the persistent folder is made from this test's folder.
            if (!kv.Key.IsInitOnly) kv.Key.SetValue(null, kv.Value[0] is string path ? path.Replace(s_StaticsPath, persistentPath) : kv.Value[0]);
            if (kv.Value[0] is IList list && !list.IsFixedSize) { list.Clear(); foreach (object o in (object[])kv.Value[1]) list.Add(o); }
            else if (kv.Value[0] is IDictionary dict && !dict.IsReadOnly) { dict.Clear(); foreach (DictionaryEntry e in (DictionaryEntry[])kv.Value[1]) dict.Add(e.Key, e.Value); }
        }
        // Managers made when first used (SynSingleton) are made anew, after the NotificationCenter they observe.
        foreach (Type t in typeof(AppInit).Assembly.GetTypes())
            if (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SynSingleton<>))
                t.BaseType.GetField("mSingleton", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Activator.CreateInstance(t, true));
    }

    /// Lists and dictionaries are kept by their contents too.
    static object Contents(object value)
    {
        if (value is IList list && !list.IsFixedSize) { var items = new object[list.Count]; list.CopyTo(items, 0); return items; }
        if (value is IDictionary dict) { var entries = new DictionaryEntry[dict.Count]; dict.CopyTo(entries, 0); return entries; }
        return null;
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
        RestoreStatics(PersistentPath);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
        try { Directory.Delete(PersistentPath, true); } catch (IOException) { }
    }
}
