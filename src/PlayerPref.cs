using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// A named table of keys, kept in PlayerPrefs as one JSON object under the table's name. Every
/// change is written through; Save flushes PlayerPrefs.
/// </summary>
public class PlayerPref
{
    private string table;

    public PlayerPref(string table)
    {
        this.table = table;
    }

    private Dictionary<string, string> Read()
    {
        string json = PlayerPrefs.GetString(table);
        if (string.IsNullOrEmpty(json))
            return new Dictionary<string, string>();
        return JsonMapper.ToObject<Dictionary<string, string>>(json);
    }

    public string GetString(string key)
    {
        string value;
        return Read().TryGetValue(key, out value) ? value : "";
    }

    public void SetString(string key, string value)
    {
        Dictionary<string, string> values = Read();
        values[key] = value;
        PlayerPrefs.SetString(table, JsonMapper.ToJson(values));
    }

    public int GetInt(string key)
    {
        int value;
        int.TryParse(GetString(key), out value);
        return value;
    }

    public void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public void Save()
    {
        PlayerPrefs.Save();
    }

    public void DeleteAll()
    {
        PlayerPrefs.DeleteKey(table);
    }
}
