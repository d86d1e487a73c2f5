/*
 * Builds an empty texture with fixed settings and defines a record describing a loaded texture for
 * JSON serialization.
 */
using UnityEngine;

namespace SoccerVR
{
    using LitJson;

    public static class TextureUtil
    {
        public static Texture2D CreateEmptyTexture(int w = 0, int h = 0)
        {
            Texture2D fileTexture = null;
            // With the default arguments the texture is 0 by 0, in ETC_RGB4 format, and created
            // without mipmaps.
            fileTexture = new Texture2D(w, h, TextureFormat.ETC_RGB4, false);
            fileTexture.filterMode = FilterMode.Bilinear;
            fileTexture.wrapMode = TextureWrapMode.Clamp;
            return fileTexture;
        }
    }

    public class TextureInfo
    {
        public string url;
        public int hashCode;
        public int width;
        public int height;
        /// <summary>
        /// The raw bytes are excluded from LitJson serialization, so only the metadata is written.
        /// </summary>
        [JsonIgnore]
        public byte[] data;
    }
}
