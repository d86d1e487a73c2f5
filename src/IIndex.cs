/// <summary>
/// A list item that knows its place in the list.
/// </summary>
public interface IIndex
{
    int index { get; set; }
}
