using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elnonia.EmojiAssist
{
    /// <summary>
    /// Converts ":name:" shortcodes to emoji and back. An unknown name stays as written.
    /// </summary>
    public static class Shortcodes
    {
        /// <summary>
        /// Values must be unique, because Unemojify inverts this map with ToDictionary, which
        /// throws on a duplicate. Keys must fit the shortcode pattern below, or Emojify never
        /// reaches them.
        /// </summary>
        static readonly Dictionary<string, string> codes = new Dictionary<string, string>
        {
            { "smile", "\U0001F604" }, { "smiley", "\U0001F603" }, { "grinning", "\U0001F600" }, { "grin", "\U0001F601" },
            { "laughing", "\U0001F606" }, { "joy", "\U0001F602" }, { "wink", "\U0001F609" }, { "blush", "\U0001F60A" },
            { "heart_eyes", "\U0001F60D" }, { "kissing_heart", "\U0001F618" }, { "yum", "\U0001F60B" }, { "sunglasses", "\U0001F60E" },
            { "smirk", "\U0001F60F" }, { "neutral_face", "\U0001F610" }, { "unamused", "\U0001F612" }, { "sweat", "\U0001F613" },
            { "pensive", "\U0001F614" }, { "confused", "\U0001F615" }, { "stuck_out_tongue", "\U0001F61B" }, { "disappointed", "\U0001F61E" },
            { "angry", "\U0001F620" }, { "rage", "\U0001F621" }, { "cry", "\U0001F622" }, { "sob", "\U0001F62D" },
            { "scream", "\U0001F631" }, { "astonished", "\U0001F632" }, { "flushed", "\U0001F633" }, { "sleeping", "\U0001F634" },
            { "mask", "\U0001F637" }, { "pray", "\U0001F64F" }, { "clap", "\U0001F44F" }, { "thumbsup", "\U0001F44D" },
            { "thumbsdown", "\U0001F44E" }, { "ok_hand", "\U0001F44C" }, { "wave", "\U0001F44B" }, { "muscle", "\U0001F4AA" },
            { "fire", "\U0001F525" }, { "star2", "\U0001F31F" }, { "tada", "\U0001F389" }, { "gift", "\U0001F381" },
            { "rose", "\U0001F339" }, { "broken_heart", "\U0001F494" }, { "100", "\U0001F4AF" }, { "poop", "\U0001F4A9" },
            { "movie_camera", "\U0001F3A5" }, { "popcorn", "\U0001F37F" }, { "soccer", "\u26BD" }, { "heart", "\u2764" },
            { "sparkles", "\u2728" }, { "v", "\u270C" }, { "x", "\u274C" }, { "white_check_mark", "\u2705" },
        };

        /// <summary>
        /// Only lowercase letters, digits, "_", "+" and "-" match. ":Smile:" is therefore left as
        /// written.
        /// </summary>
        static readonly Regex shortcode = new Regex(@":([a-z0-9_+\-]+):");
        static Regex emoji;
        static Dictionary<string, string> names;

        public static string Emojify(string text)
        {
            // Example: ":fire: hot :nope:" becomes the fire emoji followed by " hot :nope:",
            // because an unknown name keeps its colons.
            return shortcode.Replace(text, m =>
            {
                string e;
                return codes.TryGetValue(m.Groups[1].Value, out e) ? e : m.Value;
            });
        }

        public static string Unemojify(string text)
        {
            // The inverse map and the regex are built on the first call and reused after that.
            if (emoji == null)
            {
                names = codes.ToDictionary(kv => kv.Value, kv => kv.Key);
                // Longer emoji come first so the alternation matches a whole sequence before any
                // shorter value that is its prefix.
                emoji = new Regex(string.Join("|", names.Keys.OrderByDescending(e => e.Length).Select(Regex.Escape)));
            }
            return emoji.Replace(text, m => ":" + names[m.Value] + ":");
        }
    }
}
