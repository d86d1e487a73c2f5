/// <summary>
/// Which axis of the screen follows the video's aspect ratio; set in the Inspector, read by nothing.
/// </summary>
public enum MEDIA_SCALE
{
}
