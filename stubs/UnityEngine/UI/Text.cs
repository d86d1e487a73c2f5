// Stand-in for the Unity engine: Text and the text generator, which lays glyphs out by the font's advances.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public struct TextGenerationSettings
    {
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public TextAnchor textAnchor;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
        public Vector2 uv1;
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    /// Lays text out in pixels: a quad a character (tags of rich text and line breaks get empty ones) and one
    /// more for the end, as Unity 5 does; lines wrap at the extents and lines past the bottom are cut.
    public sealed class TextGenerator
    {
        static readonly Regex s_Tag = new Regex(@"\G</?(b|i|size|color|material|quad)(=[^>]*)?>");
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<UICharInfo> m_Chars = new List<UICharInfo>();
        float m_Width, m_Height;

        public IList<UIVertex> verts { get { return m_Verts; } }
        public IList<UICharInfo> characters { get { return m_Chars; } }
        public int characterCount { get { return m_Chars.Count; } }
        public int characterCountVisible { get; private set; }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Populate(str, settings);
            return m_Width;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Populate(str, settings);
            return m_Height;
        }

        public bool Populate(string str, TextGenerationSettings settings)
        {
            str = str ?? "";
            m_Verts.Clear(); m_Chars.Clear();
            float px = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
            int size = settings.fontSize > 0 ? settings.fontSize : 14;
            // Line height is a fixed 1.15 times the font size, scaled by line spacing and the
            // canvas scale; Unity takes it from the font's own metrics.
            float lineHeight = size * 1.15f * (settings.lineSpacing > 0f ? settings.lineSpacing : 1f) * px;
            Vector2 ext = settings.generationExtents * px;
            bool wrap = settings.horizontalOverflow == HorizontalWrapMode.Wrap && ext.x > 0f;

            var advance = new float[str.Length];
            var lineOf = new int[str.Length];
            var lineWidths = new List<float> { 0f };
            for (int i = 0; i < str.Length; i++)
            {
                Match tag = settings.richText && str[i] == '<' ? s_Tag.Match(str, i) : null;
                if (tag != null && tag.Success)
                {
                    for (int k = 0; k < tag.Length; k++) lineOf[i + k] = lineWidths.Count - 1;
                    i += tag.Length - 1;
                    continue;
                }
                float adv = str[i] == '\n' || char.IsLowSurrogate(str[i]) ? 0f : Font.Advance(str[i], size) * px;
                // A line breaks before whichever character would overflow, even in the middle of a
                // word; Unity's generator breaks at word boundaries where it can.
                if (wrap && adv > 0f && lineWidths[lineWidths.Count - 1] > 0f && lineWidths[lineWidths.Count - 1] + adv > ext.x) lineWidths.Add(0f);
                advance[i] = adv;
                lineOf[i] = lineWidths.Count - 1;
                lineWidths[lineWidths.Count - 1] += adv;
                if (str[i] == '\n') lineWidths.Add(0f);
            }

            int lines = lineWidths.Count;
            if (settings.verticalOverflow == VerticalWrapMode.Truncate && ext.y > 0f) lines = Math.Min(lines, Mathf.FloorToInt(ext.y / lineHeight + 0.001f));
            m_Width = 0f;
            foreach (float w in lineWidths) m_Width = Math.Max(m_Width, w);
            m_Height = lineWidths.Count * lineHeight;

            Vector2 anchor = UI.Text.GetTextAnchorPivot(settings.textAnchor);
            float left = -settings.pivot.x * ext.x, top = (1f - settings.pivot.y) * ext.y;
            float blockTop = top - (ext.y - lines * lineHeight) * (1f - anchor.y);
            Color32 color = settings.color;
            int visible = 0;
            float x = 0f;
            for (int i = 0, line = -1; i <= str.Length; i++)
            {
                int l = i < str.Length ? lineOf[i] : Math.Max(line, 0);
                if (l >= lines) break;
                if (l != line) { line = l; x = left + (ext.x - lineWidths[l]) * anchor.x; }
                float adv = i < str.Length ? advance[i] : 0f;
                float y = blockTop - l * lineHeight;
                m_Chars.Add(new UICharInfo { cursorPos = new Vector2(x, y), charWidth = adv });
                m_Verts.Add(new UIVertex { position = new Vector3(x, y), color = color });
                m_Verts.Add(new UIVertex { position = new Vector3(x + adv, y), color = color, uv0 = new Vector2(1, 0) });
                m_Verts.Add(new UIVertex { position = new Vector3(x + adv, y - lineHeight), color = color, uv0 = new Vector2(1, 1) });
                m_Verts.Add(new UIVertex { position = new Vector3(x, y - lineHeight), color = color, uv0 = new Vector2(0, 1) });
                x += adv;
                if (i < str.Length) visible++;
            }
            characterCountVisible = visible;
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Graphic, ILayoutElement
    {
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;
        [SerializeField] FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] bool m_RichText = true;
        [SerializeField] float m_LineSpacing = 1f;
        [SerializeField] HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] protected string m_Text = string.Empty;
        [NonSerialized] TextGenerator m_TextCache;
        [NonSerialized] protected bool m_DisableFontTextureRebuiltCallback;

        /// <summary>
        /// Preferred sizes are measured with this same generator, so reading preferredWidth or
        /// preferredHeight replaces the vertices of the last mesh build; Unity measures with a
        /// separate layout generator.
        /// </summary>
        public TextGenerator cachedTextGenerator { get { return m_TextCache ?? (m_TextCache = new TextGenerator()); } }

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public Font font { get { return m_Font; } set { if (m_Font == value) return; m_Font = value; SetAllDirty(); } }
        public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetAllDirty(); } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { if (m_FontStyle == value) return; m_FontStyle = value; SetAllDirty(); } }
        public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment == value) return; m_Alignment = value; SetAllDirty(); } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { if (m_HorizontalOverflow == value) return; m_HorizontalOverflow = value; SetAllDirty(); } }

        /// <summary>
        /// This is always the canvas scale; Unity uses the ratio of font sizes for a font that is
        /// not dynamic.
        /// </summary>
        public float pixelsPerUnit { get { Canvas c = canvas; return c != null ? c.scaleFactor : 1f; } }

        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Font and font style are not passed, so the layout here ignores both; Unity's
            // settings carry them, along with the best-fit options.
            return new TextGenerationSettings
            {
                color = color, fontSize = m_FontSize, lineSpacing = m_LineSpacing, richText = m_RichText,
                scaleFactor = pixelsPerUnit, textAnchor = m_Alignment,
                verticalOverflow = m_VerticalOverflow, horizontalOverflow = m_HorizontalOverflow,
                generationExtents = extents, pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f),
            };
        }

        public static Vector2 GetTextAnchorPivot(TextAnchor anchor)
        {
            return new Vector2((int)anchor % 3 * 0.5f, 1f - (int)anchor / 3 * 0.5f);
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (font == null) return;
            m_DisableFontTextureRebuiltCallback = true;
            cachedTextGenerator.Populate(text, GetGenerationSettings(rectTransform.rect.size));
            IList<UIVertex> verts = cachedTextGenerator.verts;
            // Vertices are only scaled here; Unity also shifts them by a pixel-rounding offset.
            float unitsPerPixel = 1 / pixelsPerUnit;
            var quad = new UIVertex[4];
            toFill.Clear();
            for (int i = 0; i < verts.Count - 4; i++)
            {
                quad[i & 3] = verts[i];
                quad[i & 3].position *= unitsPerPixel;
                if ((i & 3) == 3) toFill.AddUIVertexQuad(quad);
            }
            m_DisableFontTextureRebuiltCallback = false;
        }

        public virtual float preferredWidth { get { return cachedTextGenerator.GetPreferredWidth(m_Text, GetGenerationSettings(Vector2.zero)) / pixelsPerUnit; } }
        public virtual float preferredHeight
        {
            get { return cachedTextGenerator.GetPreferredHeight(m_Text, GetGenerationSettings(new Vector2(rectTransform != null ? rectTransform.rect.width : 0f, 0f))) / pixelsPerUnit; }
        }

        void ILayoutElement.CalculateLayoutInputHorizontal() { }
        void ILayoutElement.CalculateLayoutInputVertical() { }
        float ILayoutElement.minWidth { get { return 0; } }
        float ILayoutElement.flexibleWidth { get { return -1; } }
        float ILayoutElement.minHeight { get { return 0; } }
        float ILayoutElement.flexibleHeight { get { return -1; } }
    }
}
