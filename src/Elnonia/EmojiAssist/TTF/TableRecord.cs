namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// An entry of the font's table directory; Offset counts from the start of the file.
/// </summary>
public struct TableRecord {
	public FourCC Tag;
	public uint Offset;
}
}
