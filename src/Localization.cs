using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks keys up in Resources/Localization, a CSV whose first row is "KEY,&lt;language&gt;" and
/// whose rows are "key,text"; a key with no row is its own text.
/// </summary>
public static class Localization
{
    static Dictionary<string, string> mDictionary;

    public static string Get(string key)
    {
        if (mDictionary == null)
            Load();
        string value;
        return mDictionary.TryGetValue(key, out value) ? value : key;
    }

    static void Load()
    {
        mDictionary = new Dictionary<string, string>();
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null || string.IsNullOrEmpty(asset.text))
            return;
        string[] lines = asset.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].TrimEnd('\r').Split(new char[] { ',' }, 3);
            if (cells.Length > 1)
                mDictionary[cells[0]] = cells[1];
        }
    }
}
