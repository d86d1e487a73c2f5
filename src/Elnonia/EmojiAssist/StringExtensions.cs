/*
 * Splits strings into Unicode code points, and shows another Text's length every frame.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Elnonia.EmojiAssist
{
    public static class StringExtension
    {
        public static IEnumerable<int> AsCodePoints(this string s)
        {
            for (int i = 0; i < s.Length; )
            {
                int codePoint = char.ConvertToUtf32(s, i);
                yield return codePoint;
                // A high surrogate means this code point used two chars, so the index also skips
                // the low surrogate.
                if (char.IsHighSurrogate(s, i))
                    i++;
                i++;
            }
        }
    }
}
public class TextLength : MonoBehaviour
{
    public UnityEngine.UI.Text t;
    void Update()
    {
        gameObject.GetComponent<UnityEngine.UI.Text>().text = "Len:" + t.text.Length;
    }
}
