namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// Index subtable format 1: one offset per glyph of the range plus one closing offset, relative to imageDataOffset.
/// </summary>
public class EBLC_IndexSubElem_Format1 {
	public uint[] offsetArray;
}
}
