/// <summary>
/// A data model that fetches video lists and details and posts the results.
/// </summary>
public interface IVideoRequester
{
}
