/// <summary>
/// Selection mode of a list, numbered like JList.SelectType.
/// </summary>
public enum SelectedType
{
    None = 0,
    One = 1,
    Multiple = 2,
}
