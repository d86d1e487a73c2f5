using System.IO;

namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// A TrueType font file kept open: its table directory, glyph count, character map and colour bitmap tables.
/// </summary>
public class TTFFont {
	public BinaryReader reader;
	public TableRecord[] tables;
	public BaseGlyph[] glyphs;
	public CharacterMap charMap;
	public SbixTable sbix;
	public CBLCTable cblc;

	/// <summary>
	/// Reads what the sbix path needs. Null when the file is missing or is not a TrueType font.
	/// </summary>
	public static TTFFont Read (string path)
	{
		if (!File.Exists (path))
			return null;

		var reader = new BinaryReader (File.OpenRead (path));
		uint version = reader.ReadUInt32BE ();
		if (version != 0x00010000 && version != 0x74727565) {
			reader.Close ();
			return null;
		}

		int numTables = reader.ReadUInt16BE ();
		reader.Skip (6);
		var font = new TTFFont { reader = reader, tables = new TableRecord[numTables] };
		for (int i = 0; i < numTables; i++) {
			font.tables[i].Tag = new FourCC (reader.ReadUInt32 ());
			reader.Skip (4);
			font.tables[i].Offset = reader.ReadUInt32BE ();
			reader.Skip (4);
		}

		SfntTables.SeekToTable (reader, font.tables, FourCC.maxp, true);
		reader.Skip (4);
		font.glyphs = new BaseGlyph[reader.ReadUInt16BE ()];
		for (int i = 0; i < font.glyphs.Length; i++)
			font.glyphs[i] = new BaseGlyph ();

		SfntTables.SeekToTable (reader, font.tables, FourCC.cmap, true);
		font.charMap = CharacterMap.Read (reader);
		font.sbix = SbixTable.Read (reader, font.tables, font.glyphs);
		return font;
	}

	/// <summary>
	/// Reads the colour bitmap locations, which only the CBDT path uses.
	/// </summary>
	public void Analyze ()
	{
		cblc = CBLCTable.Read (reader, tables);
	}
}
}
