using UnityEngine;

namespace Elnonia.EmojiAssist
{
    /// <summary>
    /// Picks the glyph source for the platform: the system colour-emoji font on Android, the native
    /// renderer on iOS, else (and when Android has no such font) the pack's "Emoji/&lt;hex&gt;" images.
    /// </summary>
    public static class EmojiResources
    {
        public static Texture2D RenderGlyph(string hex, int codePoint, int modifierCodePoint, int variationSelector)
        {
            string ch = char.ConvertFromUtf32(codePoint);
            if (modifierCodePoint != 0)
                ch += char.ConvertFromUtf32(modifierCodePoint);
            else if (variationSelector != 0)
                ch += char.ConvertFromUtf32(variationSelector);

            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return iOSEmoji.GetGlyphForChar(ch, 0, modifierCodePoint, variationSelector);

            Texture2D glyph = null;
            if (Application.platform == RuntimePlatform.Android)
                glyph = AndroidEmoji.GetGlyphForChar(ch);
            if (glyph == null)
                glyph = CustomEmojiPack.GetGlyphForChar(ch, null);
            return glyph;
        }
    }
}
