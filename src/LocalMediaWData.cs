/*
 * Holds one local media entry that is filled from JSON. Missing keys fall back to "Test" for text
 * fields and 0 for Size, and VideoFrom defaults to Local.
 */
using LitJson;

/// <summary>
/// 本地Media
/// </summary>
public class LocalMediaWData : WData
{
    public string Title;
    public string Id;
    public string ImgUrl;
    public string LocalPath;
    public long Size;
    public VideoFrom VideoFrom = global::VideoFrom.Local;

    public override void ParseJson(JsonData data)
    {
        Title = data.GetValue("name", "Test");
        Id = data.GetValue("id", "Test");
        ImgUrl = data.GetValue("picPath", "Test");
        LocalPath = data.GetValue("path", "Test");
        Size = data.GetValue("size", 0L);
    }

}
