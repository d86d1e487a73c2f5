/// <summary>
/// Holds string constants naming video bitrate tiers and screen formats; being const, each value is
/// compiled into the code that uses it, so changing one affects callers only once they are
/// recompiled.
/// </summary>
public class VideoBitRate
{
    public const string BITRATE_2K = "2K";
    public const string BITRATE_4K = "4K";
    public const string BITRATE_8P = "8P";
}

/// <summary>
/// Contains only constants, including one FormatMode value; there is no instance state.
/// </summary>
public class VideoFormat
{
    public const string FORMAT_360_2D_OCTAHEDRAL = "360_2D_OCTAHEDRAL";
    public const string FORMAT_360_2D = "360_2D";
    public const string FORMAT_PLANE_2D = "PLANE_2D";
    public const string FORMAT_PLANE_3D_LR = "PLANE_3D_LR";
    public const string FORMAT_PLANE_3D_UD = "PLANE_3D_UD";
    public const string FORMAT_360_3D_LF = "360_3D_LF";
    public const string FORMAT_360_3D_UD = "360_3D_UD";
    public const string FORMAT_180_PLANE = "180_PLANE";
    public const string FORMAT_180_3D_UD = "180_3D_UD";
    public const string FORMAT_180_3D_LF = "180_3D_LF";
    public const string FORMAT_OTC_3D_LF = "OTC_3D_LF";
    /// <summary>The screen format of a local file played as it is: flat 2D.</summary>
    public const FormatMode NATIVE = FormatMode.FM_2D;
}
