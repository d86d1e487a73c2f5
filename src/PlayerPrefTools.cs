/// <summary>
/// Writes a bool as 1 or 0 into a table, then flushes PlayerPrefs.
/// </summary>
public static class PlayerPrefTools
{
    public static void SetBool(string table, string key, bool value)
    {
        PlayerPref pref = new PlayerPref(table);
        pref.SetInt(key, value ? 1 : 0);
        pref.Save();
    }
}
