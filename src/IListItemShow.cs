/// <summary>
/// A list item told when it comes into view.
/// </summary>
public interface IListItemShow
{
    bool Show { get; set; }
}
