/*
 * Expands shortcodes in a UI Text and rewrites the text's glyph mesh so that emoji code points
 * sample a rendered emoji image instead of the font glyph. The Text property, and Update's
 * write-back for a plain Text, cache the emojified string in _prevText and _formattetText, so
 * Shortcodes.Emojify runs only when the raw text changes. ModifyMesh gets the triangle stream, and
 * ProcessTextVerts walks it six vertices per code point of Text. For each emoji it gets an atlas
 * rectangle from EmojiResources and EmojiFontCache, and it hides skin-tone modifiers and 0xFE0F by
 * collapsing their quads and shifting later characters left. The walk expects one generated
 * character per code point, which TextWithEmojiSupport supplies by generating from the
 * replacement-character string.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace Elnonia.EmojiAssist
{
    [AddComponentMenu("UI/Emoji/EmojiSupport", 14)]
    [RequireComponent(typeof(Text))]
    [ExecuteInEditMode]
    public class EmojiSupport : BaseMeshEffect
    {
        [SerializeField]
        private bool _verbose = false;
        /// <summary>
        /// When false, Text returns the raw component string and Update leaves the component's text
        /// untouched.
        /// </summary>
        public bool shortCodesEnabled = true;

        protected EmojiSupport()
        { }

        /// <summary>
        /// Last raw string passed through the shortcode check; an empty value forces a recompute on
        /// the next read.
        /// </summary>
        [SerializeField, HideInInspector]
        private string _prevText = "";

        /// <summary>
        /// Cached result for _prevText, serialized with the component together with it, so a
        /// restored pair counts as current.
        /// </summary>
        [SerializeField, HideInInspector]
        private string _formattetText = "";

        /// <summary>
        /// True only for a plain Text: a TextWithEmojiSupport on the object gives false, otherwise
        /// the implicit UnityEngine.Object-to-bool conversion reports whether any Text exists.
        /// </summary>
        bool siblingIsText
        {
            get
            {
                if (GetComponent<TextWithEmojiSupport>() != null)
                    return false;

                return GetComponent<UnityEngine.UI.Text>();
            }
        }

        public bool TextComponentIsNativeImpl { get { 
                return siblingIsText;
            } }

        /// <summary>
        /// Prefers the TextWithEmojiSupport subclass over a plain Text on the same object.
        /// </summary>
        public UnityEngine.UI.Text textComponent
        {
            get
            {
                if (GetComponent<TextWithEmojiSupport>() != null)
                    return GetComponent<TextWithEmojiSupport>();
                else
                    return GetComponent<UnityEngine.UI.Text>();
            }
        }
      



        /// <summary>
        /// Gives the text a material when it has none and, at play time, attaches
        /// InputFieldEmojiSupport to a parent InputField, adding it at most once.
        /// </summary>
        void OnEnable() {
            // apply font
            UnityEngine.UI.Text text = textComponent;

            if(text.material == null){
                Debug.Log("setting font material");
                text.material = EmojiFontCache.Instance.fontMat;
            }

            if (Application.isPlaying)
            {
                //check for a parent input field
                if (transform.parent != null && transform.parent.GetComponent<InputField>() != null){
                    //sibling Is input field
                    InputField p = transform.parent.GetComponent<InputField>();
                    // Only a parent InputField whose text component is this very Text qualifies;
                    // one that displays a different Text is left alone.
                    if (p.textComponent == GetComponent<Text>())
                    {
                        if (p.GetComponent<InputFieldEmojiSupport>() == null)
                        {
                            p.gameObject.AddComponent<InputFieldEmojiSupport>();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Drops the material assignment made in OnEnable and Update.
        /// </summary>
        void OnDestroy()
        {
            GetComponent<Text>().material = null;
        }

        /// <summary>
        /// Raw component text with shortcodes expanded when shortCodesEnabled; Emojify reruns only
        /// when the raw string differs from _prevText or _prevText is empty. A string without ':'
        /// skips Emojify, so "hello" comes back unchanged while "hi :x:" goes through it.
        /// GetComponent&lt;Text&gt; also finds a TextWithEmojiSupport, since that type derives from
        /// Text.
        /// </summary>
        public string Text
        {
            get
            {
                string currentString = GetComponent<UnityEngine.UI.Text>().text;

                if (shortCodesEnabled)
                {
                    //handle shortcodes
                    if (string.IsNullOrEmpty(_prevText) || _prevText != currentString)
                    {
                        _prevText = currentString;

                        if (!currentString.Contains(":"))
                        {
                            _formattetText = currentString;
                        }
                        else
                        {
                            _formattetText = Shortcodes.Emojify(currentString);
                        }
                    }


                    return _formattetText;
                }
                else
                {
                    return currentString;
                }
            }
            // Writes the raw string; the getter emojifies it on the next read.
            set
            {
                textComponent.text = value;
            }
        }




        /// <summary>
        /// Runs every frame, in edit mode too, forcing the cached emoji font material onto the
        /// text.
        /// </summary>
        void Update()
        {
            
            UnityEngine.UI.Text text = textComponent;

            Material mat = EmojiFontCache.Instance.fontMat;
            if(text.material != mat)
                text.material =mat;

            // Only a plain Text gets the emojified string written back into its text;
            // TextWithEmojiSupport reads it through this component while populating.
            if (shortCodesEnabled && siblingIsText)
            {
                //only change the text on the native text impl
                string currentString = text.text;
                if (string.IsNullOrEmpty(_prevText) || _prevText != currentString)
                {
                    _prevText = currentString;

                    if (!currentString.Contains(":"))
                    {
                        _formattetText = currentString;
                    }
                    else
                    {
                        _formattetText = Shortcodes.Emojify(currentString);
                    }
                }

                textComponent.text = _formattetText;

            }

            // Falls back to EmojiFontCache.Material when fontMat left the material null.
            if (text.material == null)
                text.material = EmojiFontCache.Material;
            
        }


        /// <summary>
        /// Forces a full graphic rebuild: the object is deactivated, its vertices and everything
        /// else are marked dirty, then its previous activeSelf is restored, so an object that was
        /// inactive stays inactive.
        /// </summary>
        public void SetDirty()
        {

           
            var oldVis = gameObject.activeSelf;
            gameObject.SetActive(false);
            graphic.SetVerticesDirty();
            graphic.SetAllDirty();
            gameObject.SetActive(oldVis);
        }


        /// <summary>
        /// Gives the same string as TextWithEmojisAsReplacementChars: each code point in the four
        /// ranges below becomes one U+FFFD and all others are copied. TextWithEmojiSupport feeds it
        /// to the text generator, so each emoji takes exactly one char and one glyph quad.
        /// </summary>
        public string TextAsStringWithEmojisReplacedWithInvalidChar
        {
            get
            {
                string newString = "";

                foreach (int cent in Text.AsCodePoints())
                {
                    //emoticons
                    if ((cent >= 0x1F600 && cent <= 0x1F64F))
                    {
                        newString += char.ConvertFromUtf32(0xFFFD); //invalid char 
                        continue;
                    }

                    //Dingbats
                    if ((cent >= 0x2700 && cent <= 0x27BF))
                    {
                        newString += char.ConvertFromUtf32(0xFFFD); //invalid char 
                        continue;
                    }
                    //Transport & map 
                    if ((cent >= 0x1F680 && cent <= 0x1F6C0))
                    {
                        newString += char.ConvertFromUtf32(0xFFFD); //invalid char 
                        continue;
                    }
                    //Misc symbols & pictographs 
                    if ((cent >= 0x1F300 && cent <= 0x1F5FF))
                    {
                        newString += char.ConvertFromUtf32(0xFFFD); //invalid char 
                        continue;
                    }




                    string addCh = char.ConvertFromUtf32(cent);

                    int l1 = newString.Length;
                    newString += addCh;
                    // A code point above U+FFFF outside the four ranges becomes a surrogate pair;
                    // the error reports that the string now has more chars than code points, which
                    // would misalign the per-code-point quad walk in ProcessTextVerts.
                    if (newString.Length > l1 + 1)
                    {
                        Debug.LogError("Warning the string increasd more than one character");
                    }
                }

                return newString;

            }
        }

        /// <summary>
        /// Alias of Text.
        /// </summary>
        public string TextEmojified
        {
            get
            {
                return Text;
            }
        }

        /// <summary>
        /// Emojified text turned back into shortcodes by Shortcodes.Unemojify.
        /// </summary>
        public string  TextUnemojified
        {
            get
            {
                return Shortcodes.Unemojify(Text);
            }
        }

        /// <summary>
        /// True for 0x1F3FB through 0x1F3FF inclusive; for example, 0x1F3FA and 0x1F400 both give
        /// false.
        /// </summary>
        public static bool IsEmojiModifier(int codePoint)
        {
            return !(codePoint < 0x1F3FB || codePoint > 0x1F3FF);
        }

        public static bool IsVariationSelector(int codePoint)
        {
            return codePoint == 0xFE0F;
        }

        /// <summary>
        /// Inclusive range test.
        /// </summary>
        static bool InR(int val, int min, int max)
        {
            return val >= min && val <= max;
        }

        /// <summary>
        /// Any code point from 0x1D000 to 0x1F9FF returns at the first test, so the later checks
        /// only decide code points below 0x1D000, such as the Dingbats block and the single symbols
        /// in the switch.
        /// </summary>
        public static bool IsEmojiChar(int codePoint)
        {
            if (InR(codePoint, 0x1D000, 0x1F9FF))
                return true;

            if (codePoint == 0x1F915)
            {
                return true;
            }

            var c = codePoint;
            //smilyes
            if ((c >= 0x1F600 && c <= 0x1F64F)) return true;

            //Dingbats
            if ((c >= 0x2700 && c <= 0x27BF)) return true;

            if ((c >= 0x1F680 && c <= 0x1F6C0))
            {
                return true;
            }

            if ((c >= 0x1F300 && c <= 0x1F5FF))
            {
                return true;
            }


            // Single code points and small ranges below the emoji planes; for example, 0x2122
            // returns true at the case labels while 0x2195 passes InR(c, 0x2194, 0x2199).
            switch (c)
            {


                case 0x00a9:
                case 0x00ae:
                case 0x203c:
                case 0x2049:
                case 0x2122:
                case 0x2139:
                    return true;
                default:
                    if (InR(c, 0x2194, 0x2199) ||
                        InR(c, 0x21a9, 0x21aa) ||
                        InR(c, 0x231a, 0x231b) ||
                        InR(c, 0x23e9, 0x23f3) ||
                        InR(c, 0x23f8, 0x23fa) ||
                        c == 0x2328 ||
                        c == 0x23cf ||
                        InR(c, 0x25aa, 0x25ab) ||
                        InR(c, 0x25fb, 0x25fe) ||
                        c == 0x25b6 ||
                        c == 0x25c0 ||
                        InR(c, 0x2600, 0x2604) ||
                        InR(c, 0x2614, 0x2615) ||
                        InR(c, 0x2622, 0x2623) ||
                        InR(c, 0x262e, 0x262f) ||
                        InR(c, 0x2638, 0x263a) ||
                        InR(c, 0x2648, 0x2653) ||
                        InR(c, 0x2665, 0x2666) ||
                        InR(c, 0x2692, 0x2694) ||
                        InR(c, 0x2696, 0x2697) ||
                        InR(c, 0x269b, 0x269c) ||
                        InR(c, 0x26a0, 0x26a1) ||
                        InR(c, 0x26aa, 0x26ab) ||
                        InR(c, 0x26b0, 0x26b1) ||
                        InR(c, 0x26bd, 0x26be) ||
                        InR(c, 0x26c4, 0x26c5) ||
                        InR(c, 0x26ce, 0x26cf) ||
                        InR(c, 0x26d3, 0x26d4) ||
                        InR(c, 0x26d3, 0x26d4) ||
                        InR(c, 0x26e9, 0x26ea) ||
                        InR(c, 0x26f0, 0x26f5) ||
                        InR(c, 0x26f7, 0x26fa) ||
                        c == 0x260e || c == 0x2611 || c == 0x2618 || c == 0x261d || c == 0x2620 ||
                        c == 0x2626 || c == 0x262a || c == 0x2660 || c == 0x2663 || c == 0x2668 ||
                        c == 0x267b || c == 0x267f || c == 0x2699 || c == 0x26c8 || c == 0x26d1 ||
                        c == 0x26fd ||
                        InR(c, 0x2708, 0x270d) ||
                        InR(c, 0x2733, 0x2734) ||
                        InR(c, 0x2753, 0x2755) ||
                        InR(c, 0x2763, 0x2764) ||
                        InR(c, 0x2795, 0x2797) ||
                        c == 0x2702 || c == 0x2705 || c == 0x270f || c == 0x2712 || c == 0x2714 ||
                        c == 0x2716 || c == 0x271d || c == 0x2721 || c == 0x2728 || c == 0x2744 ||
                        c == 0x2747 || c == 0x274c || c == 0x274e || c == 0x2757 || c == 0x27a1 ||
                        c == 0x27b0 || c == 0x27bf || c == 0x3030 || c == 0x303d || c == 0x3297 ||
                        c == 0x3299 ||
                        InR(c, 0x2934, 0x2935) ||
                        InR(c, 0x2b05, 0x2b07) ||
                        InR(c, 0x2b1b, 0x2b1c) ||
                        c == 0x2b50 || c == 0x2b55)
                    {
                        return true;
                    }

                    return false;

            }
        }


        /// <summary>
        /// Text with every code point in the four emoji ranges dropped, and all other code points
        /// copied in order.
        /// </summary>
        public string TextAsStringWithOutEmojisInIT
        {
            get
            {
                string _input = "";

                foreach (int cent in Text.AsCodePoints())
                {
                    //emoticons
                    if ((cent >= 0x1F600 && cent <= 0x1F64F))
                    {
                        continue;
                    }

                    //Dingbats
                    if ((cent >= 0x2700 && cent <= 0x27BF))
                    {
                        continue;
                    }
                    //Transport & map 
                    if ((cent >= 0x1F680 && cent <= 0x1F6C0))
                    {
                        continue;
                    }
                    //Misc symbols & pictographs 
                    if ((cent >= 0x1F300 && cent <= 0x1F5FF))
                    {
                        continue;
                    }




                    string addCh = char.ConvertFromUtf32(cent);

                    int l1 = _input.Length;
                    _input += addCh;
                    if (_input.Length > l1 + 1)
                    {
                        Debug.LogError("Warning the string increasd more than one character");
                    }
                }

                return _input;
            }
        }


        /// <summary>
        /// Single-condition form of the replacement logic in
        /// TextAsStringWithEmojisReplacedWithInvalidChar.
        /// </summary>
        public string TextWithEmojisAsReplacementChars
        {
            get
            {
                string newString = "";

                foreach (int cent in Text.AsCodePoints())
                {
                    if (
                    (cent >= 0x1F600 && cent <= 0x1F64F)      ||

                    //Dingbats
                    (cent >= 0x2700 && cent <= 0x27BF)      ||            
                    //Transport & map 
                    (cent >= 0x1F680 && cent <= 0x1F6C0)    ||

                    //Misc symbols & pictographs 
                    (cent >= 0x1F300 && cent <= 0x1F5FF))

                    {
                        newString += char.ConvertFromUtf32(0xFFFD); //invalid char 
                    }
                    else
                    {
                        string addCh = char.ConvertFromUtf32(cent);

                        int l1 = newString.Length;
                        newString += addCh;
                        if (newString.Length > l1 + 1)
                        {
                            Debug.LogError("Warning the string increasd more than one character");
                        }
                    }
                }

                return newString;
            }
        }



        /// <summary>
        /// Pairs quad n of the stream with code point n of Text and with
        /// cachedTextGenerator.characters[n]. Once either list runs out, curCharCnt stops advancing
        /// after the continues, so every remaining quad stays as generated. vcenter carries the
        /// total leftward shift from hidden modifiers and selectors and is added to every later
        /// quad.
        /// </summary>
        void ProcessTextVerts(VertexHelper vh, ref List<UIVertex> verts)
        {
            int curCharCnt = 0;
            float vcenter = 0;


            int[] strints = Text.AsCodePoints().ToArray();

            // Subtracting 5 keeps i + 5 in range; for example, 18 vertices give i = 0, 6 and 12.
            for (int i = 0; i < verts.Count - 5; i += 6)
            {
                if (strints == null || strints.Length == 0)
                {
                    continue;
                }

                var color = (Color)verts[i].color;

                IList<UICharInfo> chrs = textComponent.cachedTextGenerator.characters;

                if (chrs.Count <= curCharCnt)
                {
                    continue;
                }

                UICharInfo chrInfo = chrs[curCharCnt];


                Vector3 bot_left = verts[i].position;
                Vector3 top_right = verts[i + 2].position;

                var r = top_right - bot_left;

                r.x = Mathf.Abs(r.x);
                r.y = Mathf.Abs(r.y);

                if (curCharCnt >= strints.Length)
                {
                    continue;
                }
                int ch = strints[curCharCnt];


                // Holds the following code point when it is a skin-tone modifier, in the same
                // range as IsEmojiModifier, else 0; it is passed to RenderGlyph with the base
                // character.
                int nextIsEmoji = 0;
                if (curCharCnt + 1 < strints.Length)
                {
                    var tmpCh = strints[curCharCnt + 1];
                    if (tmpCh >= 0x1F3FB && tmpCh <= 0x1F3FF)
                        nextIsEmoji = tmpCh;
                }

                // A following 0xFE0F is passed along the same way, otherwise 0.
                int variationSelector = 0;

                if (curCharCnt + 1 < strints.Length)
                {
                    var variationselector = strints[curCharCnt + 1];
                    if (variationselector == 0xFE0F)
                    {
                        variationSelector = variationselector;
                    }
                }


                var hex = char.ConvertFromUtf32(ch);
                var isEm = IsEmojiChar(ch);


                // --if emoji is modifier or isVariationselector - allways right postion to right from emoji
                var isModiferOrSelector = false;
                // 65039 is 0xFE0F; modifiers and selectors are never drawn as emoji themselves,
                // even though 0x1F3FB–0x1F3FF fall inside IsEmojiChar's ranges.
                if (ch >= 0x1F3FB && ch <= 0x1F3FF || (ch == 65039))
                {
                    isModiferOrSelector = true;
                    isEm = false;
                }


                float charOffsetStreach = 0;


                var uv1 = new Vector2(0, 1);
                var uv2 = new Vector2(1, 1);
                var uv3 = new Vector2(1, 0);

                //6 verts index 3 4 5
                var uv4 = new Vector2(1, 0);
                var uv5 = new Vector2(0, 0);
                var uv6 = new Vector2(0, 1);

                var px = Mathf.Max(bot_left.x, top_right.x) - Mathf.Min(bot_left.x, top_right.x);
                var py = Mathf.Max(bot_left.y, top_right.y) - Mathf.Min(bot_left.y, top_right.y);

                var charCenter = new Vector2(bot_left.x + px / 2, bot_left.y - py / 2);
                var charSize = new Vector2(px, py);

                float emArraySize = charSize.x;


                Vector2[] adjModOffsets = null;
                if (isEm)
                {// normal/emoji emojis
                    // The emoji quad gets zero vertex alpha, and uv1 receives its rectangle from
                    // EmojiFontCache.GetUVs, with v flipped as 1 - y.
                    color.a = 0;
                    var emoTexture = EmojiResources.RenderGlyph(hex, ch, nextIsEmoji, variationSelector);
                    Vector4 uvs = EmojiFontCache.GetUVs(hex, emoTexture);
                    var w = Mathf.Max(uvs.z, uvs.x) - Mathf.Min(uvs.z, uvs.x);
                    var h = Mathf.Max(uvs.w, uvs.y) - Mathf.Min(uvs.w, uvs.y);

                    h *= 2;
                    w *= 2;

                    // Corners follow the stream's vertex order: (x,y), (z,y), (z,w), (z,w), (x,w),
                    // (x,y).
                    uv1 = new Vector2(uvs.x, 1 - uvs.y);
                    uv2 = new Vector2(uvs.z, 1 - uvs.y);
                    uv3 = new Vector2(uvs.z, 1 - uvs.w);
                    uv4 = new Vector2(uvs.z, 1 - uvs.w);
                    uv5 = new Vector2(uvs.x, 1 - uvs.w);
                    uv6 = new Vector2(uvs.x, 1 - uvs.y);


                    Vector2 dd = Vector2.zero;


                    // dd.x stays 0, so only heights change: a quad 10 wide and 16 tall gets dd.y =
                    // 3, which moves vertices 0, 1 and 5 by -3 and vertices 2, 3 and 4 by +3, a
                    // height change of 6 that matches the width-height gap.
                    if (r.y > r.x)
                    {
                        dd.y = r.y - r.x;
                    }


                    dd /= 2;


                    adjModOffsets = new Vector2[] {	new Vector2(dd.x * -1,dd.y * -1),new Vector2(dd.x,dd.y * -1),new Vector2(dd.x,dd.y),
                                                    new Vector2(dd.x,dd.y),new Vector2(dd.x * -1,dd.y),new Vector2(dd.x * -1,dd.y * -1),};

                }
                else
                {

                    // A modifier or selector becomes transparent and its vertices 1 to 3 are
                    // pulled left by its own width; for example, width 12 adds -12 to vcenter, so
                    // every later quad moves 12 left while the base emoji before it keeps its
                    // place.
                    if (isModiferOrSelector)
                    {
                        //move char left and set aplha to 0
                        charOffsetStreach = -emArraySize;
                        color.a = 0;
                    }


                    // Non-emoji quads get uv1 = (0,0) at all six vertices.
                    uv1 = uv2 = uv4 = uv6 = uv5 = uv3 = Vector2.zero;

                }

            


                for (var iData = 0; iData < 6; iData++)
                {

                    var pos = verts[i + iData];

                    // Picks uv1 to uv6 by vertex index iData.
                    pos.uv1 = ((iData == 0) ? uv1 : ((iData == 1) ? uv2 : ((iData == 2) ? uv3 : ((iData == 3) ? uv4 : ((iData == 4) ? uv5 : uv6)))));
                    pos.color = color;

                    // Applies the shift accumulated from earlier hidden modifiers and selectors.
                    pos.position.x += vcenter;


                    if (iData == 1 || iData == 2 || iData == 3)
                    {
                        pos.position.x += charOffsetStreach;
                    }

                    //chaning its position - can only happen if isEm 
                    if (adjModOffsets != null)
                    {

                        pos.position.x += adjModOffsets[iData].x;
                        pos.position.y += adjModOffsets[iData].y;
                    }





                    verts[i + iData] = pos;
                }

                vcenter += charOffsetStreach;
                curCharCnt++;
            }

        }


        /// <summary>
        /// Expands the mesh to a triangle list of six vertices per quad, rewrites it in
        /// ProcessTextVerts and replaces the helper's contents with the result; when the effect is
        /// inactive the mesh stays as generated.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            // abort if the Effect is not active.
            if (!IsActive()) return;

            


            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            ProcessTextVerts(vh, ref verts);

            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }


    }
}
