/*
 * Default IMediaPlayer implementation that subclasses such as AndroidMediaPlayer override; each
 * lifecycle method reports success without doing anything.
 */
using UnityEngine;

namespace RallaLia.Media
{
    public class BaseMediaPlayer:IMediaPlayer
    {

        static BaseMediaPlayer player;
        public BaseMediaPlayer()
        {

        }


        public virtual bool Init()
        {
            return true;
        }
        public virtual bool Destroy()
        {
            return true;
        }
        public virtual bool Play(string urlToPlay)
        {
            return true;
        }
        public virtual bool Stop()
        {
            return true;
        }
        public virtual bool Pause()
        {
            return true;
        }
        public virtual bool Resume()
        {
            return true;
        }
        public virtual bool SeekTo(int iSeek)
        {
            return true;
        }

        /// <summary>
        /// Returns null until a subclass supplies a texture.
        /// </summary>
        public virtual Texture2D GetTexture()
        {
            return null;
        }
    }
}
