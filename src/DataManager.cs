/// <summary>
/// 数据管理器
/// </summary>
public class DataManager {

    public static readonly DataManager Instance = new DataManager();

    // 这个数据查找不会有太大的性能问题
    private const int ID_LocalMedia = 3;

    /// <summary>
    /// Slots are addressed by the ID constants; only the LocalMedia slot is ever filled, so the
    /// rest stay null.
    /// </summary>
    private readonly DataModel[] content = new DataModel[10];

    protected DataManager() => AddDataModels();

    public void AddDataModels()
    {
        content[ID_LocalMedia] = new LocalMediaData();
    }

    /// <summary>
    /// The as cast yields null for a model of another type.
    /// </summary>
    public LocalMediaData LocalMedia { get { return content[ID_LocalMedia] as LocalMediaData; } }

}
