/*
 * A Text subclass that builds its glyph mesh from a copy of the text in which each emoji code
 * point is a single U+FFFD, so the EmojiSupport effect on the same object can map quad n to code
 * point n. Reading emojiSupport adds that component if it is missing. Shortcode settings and text
 * conversions are delegated to it or repeated here with the same four emoji ranges. OnPopulateMesh
 * emits one quad per four generator vertices, scaled to units and optionally snapped to pixels,
 * before the mesh modifiers run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace Elnonia.EmojiAssist
{
    [ExecuteInEditMode]
    public class TextWithEmojiSupport : UnityEngine.UI.Text
    {

        /// <summary>
        /// NewPopulate only logs this flag; it does not change the generated text.
        /// </summary>
        public static bool InputIsAppending = false;


        public static bool _verbose = false;
              

        float _fontHeight;
        float _fontWidth;

        public float ImageScale = 1f;


        /// <summary>
        /// Four-slot buffer reused across quads, filled at vertex index &amp; 3 before each
        /// AddUIVertexQuad.
        /// </summary>
        UIVertex[] m_TempVerts = new UIVertex[4];

        string _prevText = "";

        string _formattetText = "";

       

        public TextWithEmojiSupport()
        {

        }

        /// <summary>
        /// Getter with a side effect: it adds EmojiSupport when absent, so any read through it,
        /// including shortCodesEnabled and the text conversions, guarantees the component exists.
        /// </summary>
        EmojiSupport emojiSupport { get {
                EmojiSupport support = gameObject.GetComponent<EmojiSupport>();
                if (support == null)
                {
                    support = gameObject.AddComponent<EmojiSupport>();
                }
                return support;
            } }

        public bool shortCodesEnabled
        {
            get
            {
                return emojiSupport.shortCodesEnabled;
            }
            set
            {
                emojiSupport.shortCodesEnabled = value;
            }
        }

        //the current processing text
        string _text { get {
                // Emojified text cached in this class's own _prevText and _formattetText,
                // recomputed only when text changes or the cache is empty; text without ':' is
                // used as is.
                if (shortCodesEnabled)
                {
                    //handle shortcodes
                    if (string.IsNullOrEmpty(_prevText) || _prevText != text)
                    {
                        _prevText = text;

                        if (!text.Contains(":"))
                        {
                            _formattetText = text;
                        }
                        else
                        {
                            _formattetText = Shortcodes.Emojify(text);
                        }
                    }


                    return _formattetText;

                }
                else
                {
                    return text;
                }
            } }



        public string TextEmojified
        {
            get
            {
                return _text;
            }
        }
        public string TextUnemojified
        {
            get
            {
                return Shortcodes.Unemojify(_text);
            }
        }



        /// <summary>
        /// Counts code points in the four emoji ranges and reports all others through numNormal;
        /// for a, U+1F600, b it returns 1 with numNormal 2, and an empty string gives 0 and 0.
        /// </summary>
        public int CountNumberOfEmojiAvail(out int numNormal)
        {

            int cnt =0;
            numNormal = 0;
            foreach (int cent in _text.AsCodePoints())
            {
                //emoticons
                if ((cent >= 0x1F600 && cent <= 0x1F64F))
                {
                    cnt++;
                }

                //Dingbats
                else if ((cent >= 0x2700 && cent <= 0x27BF))
                {
                    cnt++;
                }
                //Transport & map
                else if ((cent >= 0x1F680 && cent <= 0x1F6C0))
                {
                    cnt++;
                }
                //Misc symbols & pictographs
                else if ((cent >= 0x1F300 && cent <= 0x1F5FF))
                {
                    cnt++;
                }
                else
                {
                    numNormal++;
                }
             }

            return cnt;
        }



        public string TextWithEmojisAsReplacementChars
        {
            get
            {
                return emojiSupport.TextWithEmojisAsReplacementChars;
            }
        }




        /// <summary>
        /// Generator input for NewPopulate, taken from EmojiSupport.
        /// </summary>
        string _textAsStringWithEmojisReplacedWithInvalidChar
        {
            get
            {

                return emojiSupport.TextAsStringWithEmojisReplacedWithInvalidChar;

            }
        }


       

        /// <summary>
        /// Same filtering as EmojiSupport.TextAsStringWithOutEmojisInIT, but over this class's
        /// _text.
        /// </summary>
        public string TextAsStringWithOutEmojisInIT
        {
            get
            {
                string _input = "";

                foreach (int cent in _text.AsCodePoints())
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
        /// Graphic calls this to build the mesh; mesh modifiers such as EmojiSupport then receive
        /// it in ModifyMesh.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            NewPopulate(toFill);
        }

        /// <summary>
        /// Character count from the last Populate, where each emoji counts as one character.
        /// </summary>
        public int GetCharCnt()
        {
            return cachedTextGenerator.characterCount;
        }

        public int GetCharCntVis()
        {
            return cachedTextGenerator.characterCount;
        }


        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

        }



        /// <summary>
        /// Update the text based on input.
        /// </summary>
        void NewPopulate(VertexHelper toFill)
        {
            // Without a font it returns before touching toFill.
            if (font == null)
                return;




            if (InputIsAppending)
            {
                Debug.Log("input is changing text ignore it ");
            }

            if(_verbose)
            Debug.Log("New populate");

            // Set around Populate and cleared at the end; Text uses this flag to skip its
            // font-texture-rebuilt handling while generating.
            m_DisableFontTextureRebuiltCallback = true;

            Vector2 extents = rectTransform.rect.size;

            var settings = GetGenerationSettings(extents);

        

            // Each emoji in the four ranges is one U+FFFD here, which keeps generator characters
            // aligned with code points for EmojiSupport.
            cachedTextGenerator.Populate(_textAsStringWithEmojisReplacedWithInvalidChar, settings);



            var rect = rectTransform.rect;
            Vector2 textAnchorPivot = GetTextAnchorPivot(alignment);


            Vector2 refPoint = Vector2.zero;

            // Reference corner: right edge when pivot x is 1, else left; bottom when pivot y is 0,
            // else top. roundingOffset is how far pixel snapping moves that corner, and it is
            // added to every vertex.
            refPoint.x = textAnchorPivot.x == 1 ? rect.xMax : rect.xMin;
            refPoint.y = textAnchorPivot.y == 0 ? rect.yMin : rect.yMax;

            Vector2 roundingOffset = PixelAdjustPoint(refPoint) - refPoint;


            IList<UIVertex> verts = cachedTextGenerator.verts;


            float unitsPerPixel = 1 / pixelsPerUnit;
            // Leaves out the generator's last four vertices: 12 vertices give 8, which is two
            // quads, and an empty list gives -4 and no quads.
            int vertCount = verts.Count - 4;

            toFill.Clear();


            if (roundingOffset != Vector2.zero)
            {


       
                for (int i = 0; i < vertCount; ++i)
                {
                    // i & 3 cycles through 0 to 3, and the quad is emitted once slot 3 is filled.
                    int tempVertsIndex = i & 3;

                    m_TempVerts[tempVertsIndex] = verts[i];
                    // Generator positions are scaled by 1/pixelsPerUnit; with pixelsPerUnit 2, a
                    // position of 20 becomes 10.
                    m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                    m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                    m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                    if (tempVertsIndex == 3) { 

                        toFill.AddUIVertexQuad(m_TempVerts);    
                    }
                }


            }
            else
            {

            
                for (int i = 0; i < vertCount; ++i)
                {
                    int tempVertsIndex = i & 3;

                    m_TempVerts[tempVertsIndex] = verts[i];

                    m_TempVerts[tempVertsIndex].position *= unitsPerPixel;



            

                    if (tempVertsIndex == 3)
                    {

                        toFill.AddUIVertexQuad(m_TempVerts);
                    }
                }

            }



            m_DisableFontTextureRebuiltCallback = false;






        }



        void Update()
        {

        }

        /// <summary>
        /// Same steps as NewPopulate, except that the generator gets _text directly, with each
        /// emoji as its own chars.
        /// </summary>
        void OrgPopulate(VertexHelper toFill)
        {
            if (font == null)
                return;

            m_DisableFontTextureRebuiltCallback = true;





            Vector2 extents = rectTransform.rect.size;

            var settings = GetGenerationSettings(extents);

            cachedTextGenerator.Populate(_text, settings);






            var rect = rectTransform.rect;
            Vector2 textAnchorPivot = GetTextAnchorPivot(alignment);


            Vector2 refPoint = Vector2.zero;
            refPoint.x = textAnchorPivot.x == 1 ? rect.xMax : rect.xMin;
            refPoint.y = textAnchorPivot.y == 0 ? rect.yMin : rect.yMax;

            Vector2 roundingOffset = PixelAdjustPoint(refPoint) - refPoint;


            IList<UIVertex> verts = cachedTextGenerator.verts;


            float unitsPerPixel = 1 / pixelsPerUnit;
            int vertCount = verts.Count - 4;

            toFill.Clear();


            if (roundingOffset != Vector2.zero)
            {


       
                for (int i = 0; i < vertCount; ++i)
                {
                    int tempVertsIndex = i & 3;

                    m_TempVerts[tempVertsIndex] = verts[i];
                    m_TempVerts[tempVertsIndex].position *= unitsPerPixel;
                    m_TempVerts[tempVertsIndex].position.x += roundingOffset.x;
                    m_TempVerts[tempVertsIndex].position.y += roundingOffset.y;
                    if (tempVertsIndex == 3) { 

                        toFill.AddUIVertexQuad(m_TempVerts);    
                    }
                }


            }
            else
            {

            
                for (int i = 0; i < vertCount; ++i)
                {
                    int tempVertsIndex = i & 3;

                    m_TempVerts[tempVertsIndex] = verts[i];

                    m_TempVerts[tempVertsIndex].position *= unitsPerPixel;



            

                    if (tempVertsIndex == 3)
                    {

                        toFill.AddUIVertexQuad(m_TempVerts);
                    }
                }

            }



            m_DisableFontTextureRebuiltCallback = false;
        }

    }



}
