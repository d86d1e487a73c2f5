/// <summary>
/// The detail of one video, as a data model posts it to its listeners.
/// </summary>
public interface IVideoDetailContainer
{
    VideoDetail GetDetail();
}
