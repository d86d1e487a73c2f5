/*
 * Loads serialized shaders from files and hands them out by file name through the notification
 * center. CreateShader reads the bytes of each path on a background thread into a locked pending
 * table. It then queues one main-thread pass that deserializes every pending entry into the shader
 * cache and calls the completion callback. The two GetShader overloads post from the cache when
 * they can, and otherwise load the missing files through CreateShader first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class ShaderLoadingUntility
{
    public NotificationCenter Notify = new NotificationCenter();
    /// <summary>
    /// Raw file bytes waiting to be deserialized, keyed by file name; filled on the background
    /// thread and drained on the main thread, always under a lock on itself.
    /// </summary>
    Dictionary<string, byte[]> DecryptedShaderStr = new Dictionary<string, byte[]>();
    /// <summary>
    /// Deserialized shaders keyed by file name only, so "a/x.shader" and "b/x.shader" share one
    /// entry.
    /// </summary>
    Dictionary<string, Shader> ShaderDict = new Dictionary<string, Shader>();

    public ShaderLoadingUntility()
    {
        // Replaces the instance created by the field initializer, so every loader posts through
        // the shared notification center.
        Notify = NotificationCenter.GetInstance();
    }

    public void CreateShader(string[] path,System.Action Finish)
    {
        LoomThreading.RunAsync(x =>
        {
            for (int i = 0; i < path.Length; i++)
            {
                if (File.Exists(path[i]))
                {
                    byte[] byData;
                    using (FileStream fs = new FileStream(path[i], FileMode.Open))
                    {
                        byData = new byte[fs.Length];
                        fs.Read(byData, 0, byData.Length);
                        fs.Close();
                    }
                    string name = Path.GetFileName(path[i]);
                    lock (DecryptedShaderStr)
                    {
                        // A name already pending is skipped, so the first of two same-named files
                        // wins; a name already in ShaderDict is read again and overwritten at
                        // deserialization.
                        if (byData!=null &&  byData.Length > 0 && !DecryptedShaderStr.ContainsKey(name))
                            DecryptedShaderStr.Add(name, byData);
                    }
                }
            }
            // Deserialization and Finish run on the main thread.
            LoomThreading.QueueOnMainThread(y =>
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                // The drain takes every pending entry, including entries queued by another
                // concurrent CreateShader call, so one call's Finish may see shaders another call
                // requested.
                lock (DecryptedShaderStr)
                {
                    // Keys are copied to an array because entries are removed inside the loop,
                    // which would break enumeration of the live key collection.
                    string[] strlist = DecryptedShaderStr.Keys.ToArray();
                    for (int i = 0; i < strlist.Length; i++)
                    {
                        // The BitArray round trip copies the stored bytes into a new array of the
                        // same length before deserializing.
                        BitArray nBitArray = new BitArray(DecryptedShaderStr[strlist[i]]);
                        byte[] nByte = new byte[DecryptedShaderStr[strlist[i]].Length];
                        nBitArray.CopyTo(nByte, 0);
                        MemoryStream nMemoryStream = new MemoryStream(nByte);
                        // If the deserialized object is not a Shader, "as" yields null and null is
                        // cached under that name.
                        Shader NewShader = binFormatter.Deserialize(nMemoryStream) as Shader;
                        ShaderDict[strlist[i]] = NewShader;
                        DecryptedShaderStr.Remove(strlist[i]);
                    }
                }
                Finish();
            });
        });
    }

    /// <summary>
    /// Posts a single Shader as the notification payload, loading the file first when its name is
    /// not cached.
    /// </summary>
    public void GetShader(string _Path)
    {
        string name = Path.GetFileName(_Path);
        if (ShaderDict.Count > 0 && ShaderDict.ContainsKey(name))
        {
            Notify.PostNotification(NotificationDefine.UNITY_SHADER, ShaderDict[name]);
        }
        else
        {
            CreateShader(new string[] { _Path }, delegate
            {
                Notify.PostNotification(NotificationDefine.UNITY_SHADER, ShaderDict[name]);
            });
        }
    }

    public void GetShader(string[] _Path)
    {
        // Set when at least one requested name is not cached yet.
        var found = false;
        var dict = new Dictionary<string,Shader>();
        var FileToMake = new List<string>();
        foreach (var item in _Path)
        {
            string name = Path.GetFileName(item);
            if (ShaderDict.ContainsKey(name))
            {
                dict[name] = ShaderDict[name];
            }
            else
            {
                found = true;
                FileToMake.Add(item);
            }
        }

        if (found)
        {
            // Only the uncached paths are loaded, and cached entries already in dict are kept; for
            // example, with a.shader cached and b.shader not, only b.shader is read, and the
            // payload holds both.
            CreateShader(FileToMake.ToArray(), delegate
            {
                foreach (var item in FileToMake)
                {
                    string name = Path.GetFileName(item);
                    if (ShaderDict.ContainsKey(name))
                    {
                        dict[name] = ShaderDict[name];
                    }
                }
                // This overload posts a Dictionary<string, Shader>, not a Shader; names whose file
                // was absent are left out of it.
                Notify.PostNotification(NotificationDefine.UNITY_SHADER, dict);
            });
        }
        else Notify.PostNotification(NotificationDefine.UNITY_SHADER, dict);
    }
}
