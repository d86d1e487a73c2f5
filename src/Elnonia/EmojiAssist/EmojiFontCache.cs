using System.Collections.Generic;
using UnityEngine;

namespace Elnonia.EmojiAssist
{
    /// <summary>
    /// The emoji atlas: each glyph, once per string, is scaled into the next free cell of one texture
    /// that the emoji font material samples through uv1. When the cells run out the atlas starts over.
    /// </summary>
    public class EmojiFontCache
    {
        const int AtlasSize = 1024;
        const int CellSize = 64;
        const int Columns = AtlasSize / CellSize;

        static EmojiFontCache instance;

        public Material fontMat;
        Texture2D atlas;
        Dictionary<string, Vector4> cells = new Dictionary<string, Vector4>();

        EmojiFontCache()
        {
            atlas = new Texture2D(AtlasSize, AtlasSize, TextureFormat.RGBA32, false);
            fontMat = new Material(Shader.Find("UI/EmojiFont"));
            fontMat.SetTexture("_EmojiTex", atlas);
        }

        public static EmojiFontCache Instance
        {
            get { return instance ?? (instance = new EmojiFontCache()); }
        }

        public static Material Material
        {
            get { return Instance.fontMat; }
        }

        /// <summary>
        /// The glyph's atlas cell as (left, top, right, bottom) in 0..1, top and bottom measured from the
        /// top. A missing glyph gives an empty rect and is not cached.
        /// </summary>
        public static Vector4 GetUVs(string hex, Texture2D glyph)
        {
            return Instance.Place(hex, glyph);
        }

        Vector4 Place(string hex, Texture2D glyph)
        {
            Vector4 uvs;
            if (cells.TryGetValue(hex, out uvs))
                return uvs;
            if (glyph == null)
                return new Vector4(0, 0, 0, 0);

            if (cells.Count == Columns * Columns)
                cells.Clear();
            int col = cells.Count % Columns, row = cells.Count / Columns;
            int x0 = col * CellSize, y0 = AtlasSize - (row + 1) * CellSize;
            for (int y = 0; y < CellSize; y++)
                for (int x = 0; x < CellSize; x++)
                    atlas.SetPixel(x0 + x, y0 + y, glyph.GetPixelBilinear((x + 0.5f) / CellSize, (y + 0.5f) / CellSize));
            atlas.Apply();

            float cell = (float)CellSize / AtlasSize;
            uvs = new Vector4(col * cell, row * cell, (col + 1) * cell, (row + 1) * cell);
            cells[hex] = uvs;
            return uvs;
        }
    }
}
