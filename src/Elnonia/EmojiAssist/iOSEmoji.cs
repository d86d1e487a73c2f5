/*
 * Always throws, naming the current platform in the message.
 */
using UnityEngine;
using Ionic.Zlib;

namespace Elnonia.EmojiAssist
{
    public class iOSEmoji
    {
        public static Texture2D GetGlyphForChar(string ch, int height,int modifier,int variationSelector)
        {
            throw new System.Exception("Not supported on : " + Application.platform);
        }
    }


}
