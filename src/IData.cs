/// <summary>
/// A list item that shows one WData record.
/// </summary>
public interface IData
{
    WData data { get; set; }
}
