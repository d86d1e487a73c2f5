namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// Sizes and advance are unsigned bytes; the two bearings are signed.
/// </summary>
public struct SmallGlyphMetrics {
	public byte height;
	public byte width;
	public sbyte BearingX;
	public sbyte BearingY;
	public byte Advance;
}
}
