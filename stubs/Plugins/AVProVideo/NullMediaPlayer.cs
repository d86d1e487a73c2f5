// Stand-in for AVPro Video: the platform player, as a plain stand-in for a decoder (a device): an opened media plays for a fixed duration into a blank texture; nothing is decoded.
using System.IO;
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    internal sealed class NullMediaPlayer : IMediaControl, IMediaInfo, IMediaProducer
    {
        private const float DurationMs = 60000f;
        private const int Width = 1920;
        private const int Height = 1080;
        private const float FrameRate = 30f;

        private Texture2D _texture;
        private ErrorCode _lastError;
        private bool _isPlaying;
        private bool _isLooping;
        private float _currentTimeMs;
        private float _volume = 1f;
        private int _frameCount;

        public bool HasMetaData { get { return _texture != null; } }
        public bool IsPlaying { get { return _isPlaying; } }
        public bool IsFinished { get { return HasMetaData && !_isLooping && _currentTimeMs >= DurationMs; } }

        public void OpenVideoFromFile(string path)
        {
            CloseVideo();
            if (path.Contains("://") || File.Exists(path))
                _texture = new Texture2D(Width, Height, TextureFormat.RGBA32, false);
            else
                _lastError = ErrorCode.LoadFailed;
        }

        public void CloseVideo()
        {
            _texture = null;
            _lastError = ErrorCode.None;
            _isPlaying = false;
            _currentTimeMs = 0f;
            _frameCount = 0;
        }

        public void Update()
        {
            if (!_isPlaying)
                return;
            _currentTimeMs += Time.deltaTime * 1000f;
            _frameCount++;
            if (_currentTimeMs >= DurationMs)
            {
                if (_isLooping)
                    _currentTimeMs %= DurationMs;
                else
                {
                    _currentTimeMs = DurationMs;
                    _isPlaying = false;
                }
            }
        }

        public void Play() { _isPlaying = HasMetaData; }
        public void Pause() { _isPlaying = false; }
        public void Stop() { _isPlaying = false; }
        public void Rewind() { SeekFast(0f); }
        /// <summary>
        /// Here the seek lands exactly on timeMs, while AVPro Video's SeekFast may stop at a nearby
        /// keyframe instead, giving up accuracy for speed.
        /// </summary>
        public void SeekFast(float timeMs) { _currentTimeMs = Mathf.Clamp(timeMs, 0f, GetDurationMs()); }
        /// <summary>
        /// The volume is only stored because there is no sound here, while AVPro Video applies it
        /// to the media's audio.
        /// </summary>
        public void SetVolume(float volume) { _volume = volume; }
        public void SetLooping(bool looping) { _isLooping = looping; }
        public float GetCurrentTimeMs() { return _currentTimeMs; }
        public ErrorCode GetLastError() { return _lastError; }

        public float GetDurationMs() { return HasMetaData ? DurationMs : 0f; }
        public int GetVideoWidth() { return HasMetaData ? Width : 0; }
        public int GetVideoHeight() { return HasMetaData ? Height : 0; }
        public float GetVideoDisplayRate() { return _isPlaying ? FrameRate : 0f; }

        public int GetTextureCount() { return 1; }
        public Texture GetTexture(int index = 0) { return _texture; }
        public int GetTextureFrameCount() { return _frameCount; }
        public long GetTextureTimeStamp() { return (long)(_currentTimeMs * 10000f); }
        public bool RequiresVerticalFlip() { return false; }
    }
}
