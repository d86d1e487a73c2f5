namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// One glyph slot of the font (count from maxp); emoji are drawn from the bitmap tables by glyph index, so it holds no outline.
/// </summary>
public class BaseGlyph {
}
}
