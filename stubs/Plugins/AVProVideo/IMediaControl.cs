// Stand-in for AVPro Video: the playback controls of an opened media.
namespace RenderHeads.Media.AVProVideo
{
    public interface IMediaControl
    {
        void Play();
        void Pause();
        void Stop();
        void Rewind();
        void SeekFast(float timeMs);
        void SetVolume(float volume);
        void SetLooping(bool looping);
        float GetCurrentTimeMs();
        ErrorCode GetLastError();
    }
}
