/// <summary>
/// Stereo layout of the video. 2D, 3DLR and 3DUD are 0 to 2, the order of CinemaFormatEx's buttons.
/// </summary>
public enum FormatMode
{
    FM_2D = 0,
    FM_3DLR = 1,
    FM_3DUD = 2,
    FM_NOSET,
}
