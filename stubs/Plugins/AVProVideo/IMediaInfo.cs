// Stand-in for AVPro Video: what is known of an opened media.
namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaInfo
    {
        float GetDurationMs();
        int GetVideoWidth();
        int GetVideoHeight();
        float GetVideoDisplayRate();
    }
}
