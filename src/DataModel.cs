/// <summary>
/// 数据容器抽象类.
/// </summary>
public abstract class DataModel
{
    public abstract bool Ready();

    protected abstract void OnInit();

    protected abstract void OnClear();

    protected DataModel() { }

    public void Init()
    {
        // Runs OnClear before OnInit, so a repeated Init always starts from a cleared model.
        Clear();
        OnInit();
    }

    public void Clear() => OnClear();

}
