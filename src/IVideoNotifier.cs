/// <summary>
/// A data model that posts its results through its own NotificationCenter.
/// </summary>
public interface IVideoNotifier
{
}
