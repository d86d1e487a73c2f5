/// <summary>
/// One update: a slash path into the data tree, its value as text, and the server time it belongs
/// to.
/// </summary>
[System.Serializable]
public struct Data
{
    /// <summary>
    /// timestamp of server
    /// if data is -1, data will be respond immediately
    /// </summary>
    public long timestamp { get; set; }
    public string value { get; set; }
    public string path { get; set; }

    /// <summary>
    /// 重载ToString
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Example: timestamp 12, path "A/b", value "x" gives "[12]x[A/b]".
        return string.Format("[{0}]{2}[{1}]", timestamp, path, value);
    }
}
