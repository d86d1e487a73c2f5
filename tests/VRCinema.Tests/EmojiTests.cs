/*
 * Renders a text containing an emoji shortcode through one frame of layout, then inspects the
 * vertex stream that a mesh effect captures. The shortcode collapses to one transparent quad, and
 * that quad carries the emoji's atlas rectangle in its second UV channel.
 */
using System.Collections.Generic;
using Elnonia.EmojiAssist;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EmojiTests : EngineTest
{
    class MeshProbe : BaseMeshEffect
    {
        public readonly List<UIVertex> Verts = new List<UIVertex>();
        public override void ModifyMesh(VertexHelper vh) { vh.GetUIVertexStream(Verts); }
    }

    [Fact]
    public void ShortcodeInTextIsDrawnAsAtlasGlyph()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        var go = new GameObject("Text", typeof(RectTransform));
        go.transform.SetParent(canvas.transform, false);
        var text = go.AddComponent<TextWithEmojiSupport>();
        text.font = Resources.Load<Font>("Fonts/Default");
        go.AddComponent<EmojiSupport>();
        // Added last, so its ModifyMesh sees the stream after the components added before it have
        // changed the mesh.
        var probe = go.AddComponent<MeshProbe>();

        text.text = "a:smile:b";
        PlayerLoop.RunFrames(1);

        // Six vertices per quad: 'a', then one quad for the whole shortcode, then 'b'.
        Assert.Equal(18, probe.Verts.Count);
        Assert.All(probe.Verts.GetRange(0, 6), v => Assert.Equal((byte)255, v.color.a));
        Assert.All(probe.Verts.GetRange(6, 6), v => Assert.Equal((byte)0, v.color.a));
        Vector4 uvs = EmojiFontCache.GetUVs("\U0001F604", null);
        Assert.True(uvs.z > uvs.x && uvs.w > uvs.y);
        // V is flipped: vertex 6 gets 1 - y, and vertex 8, at the opposite corner, gets 1 - w.
        Assert.Equal(new Vector2(uvs.x, 1 - uvs.y), probe.Verts[6].uv1);
        Assert.Equal(new Vector2(uvs.z, 1 - uvs.w), probe.Verts[8].uv1);
        Assert.Equal(Vector2.zero, probe.Verts[12].uv1);
        Assert.Same(EmojiFontCache.Instance.fontMat, text.material);
    }
}
