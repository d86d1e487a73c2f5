/// <summary>
/// Which detail layout FilmDetailPanel shows.
/// </summary>
public enum DetailType
{
    FilmDetailPanel,
    VideoDetailPanel,
}
