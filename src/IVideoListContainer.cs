using System.Collections.Generic;

/// <summary>
/// One page of a video list, as a data model posts it to its listeners.
/// </summary>
public interface IVideoListContainer
{
    int PagesCount { get; }

    List<VideoBrief> GetBrieves();
}
