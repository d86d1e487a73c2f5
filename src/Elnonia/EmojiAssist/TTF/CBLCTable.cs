using System.Collections.Generic;
using System.IO;

namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// Colour bitmap locations: for each bitmap size, the glyph ranges and where their images lie in CBDT.
/// </summary>
public class CBLCTable {
	public List<BitmapSizeTable> bmstList = new List<BitmapSizeTable> ();

	public class BitmapSizeTable {
		public List<IndexSubTableArray> indexSubtableArray = new List<IndexSubTableArray> ();
	}

	public class IndexSubTableArray {
		public ushort firstGlyphIndex;
		public ushort lastGlyphIndex;
		public IndexSubHeader indexSubHeader;
		public object indexSubElem;
	}

	public struct IndexSubHeader {
		public ushort imageFormat;
		public uint imageDataOffset;
	}

	/// <summary>
	/// Returns null when the font has no CBLC table. All offsets are counted from the table start,
	/// and numbers are big-endian.
	/// </summary>
	public static CBLCTable Read (BinaryReader reader, TableRecord[] tables)
	{
		if (!SfntTables.SeekToTable (reader, tables, FourCC.CBLC, false))
			return null;

		uint tableOffset = (uint)reader.GetPosition ();
		// This skips the 4-byte version, which sits before numSizes.
		reader.Skip (4);
		uint numSizes = reader.ReadUInt32BE ();

		var result = new CBLCTable ();
		for (uint i = 0; i < numSizes; i++) {
			// BitmapSize records are 48 bytes; the first three fields locate the index subtables.
			reader.Seek (tableOffset + 8 + 48 * i);
			// After the offset, 4 bytes of table size are skipped to reach the subtable count.
			uint arrayOffset = tableOffset + reader.ReadUInt32BE ();
			reader.Skip (4);
			uint numSubtables = reader.ReadUInt32BE ();

			var bmst = new BitmapSizeTable ();
			for (uint j = 0; j < numSubtables; j++) {
				// Array entries are 8 bytes each: first glyph, last glyph, then the subtable
				// offset from arrayOffset. For j = 2, the entry is read at arrayOffset + 16.
				reader.Seek (arrayOffset + 8 * j);
				var elem = new IndexSubTableArray ();
				elem.firstGlyphIndex = reader.ReadUInt16BE ();
				elem.lastGlyphIndex = reader.ReadUInt16BE ();
				reader.Seek (arrayOffset + reader.ReadUInt32BE ());

				int indexFormat = reader.ReadUInt16BE ();
				elem.indexSubHeader.imageFormat = reader.ReadUInt16BE ();
				elem.indexSubHeader.imageDataOffset = reader.ReadUInt32BE ();
				if (indexFormat == 1) {
					// Format 1 holds one offset per glyph plus an end offset, so glyphs 10 to 14
					// give 6 offsets. Other formats leave indexSubElem null.
					var offsets = new uint[elem.lastGlyphIndex - elem.firstGlyphIndex + 2];
					for (int k = 0; k < offsets.Length; k++)
						offsets[k] = reader.ReadUInt32BE ();
					elem.indexSubElem = new EBLC_IndexSubElem_Format1 { offsetArray = offsets };
				}
				bmst.indexSubtableArray.Add (elem);
			}
			result.bmstList.Add (bmst);
		}
		return result;
	}
}
}
