/*
 * Reads a font's character-map table once into a code-point-to-glyph dictionary, so each later
 * lookup is a dictionary hit. Read scans the encoding records, prefers a full-range subtable over
 * the BMP one, and expands each range into single entries. A font with neither subtable gives an
 * empty map, so every lookup returns 0.
 */
using System.Collections.Generic;
using System.IO;

namespace Elnonia.EmojiAssist.TTF {
public class CharacterMap {
	Dictionary<int, int> table = new Dictionary<int, int> ();

	/// <summary>
	/// A code point the font lacks gives glyph 0, the font's missing glyph.
	/// </summary>
	public int Lookup (CodePoint codePoint)
	{
		int glyphID;
		return table.TryGetValue (codePoint.Value, out glyphID) ? glyphID : 0;
	}

	/// <summary>
	/// Reads the full-range map (format 12) when the font has one, else the BMP map (format 4). The reader
	/// stands at the cmap table.
	/// </summary>
	public static CharacterMap Read (BinaryReader reader)
	{
		long cmapOffset = reader.GetPosition ();
		reader.Skip (2);
		int numTables = reader.ReadUInt16BE ();
		long full = -1, bmp = -1;
		for (int i = 0; i < numTables; i++) {
			int platform = reader.ReadUInt16BE ();
			int encoding = reader.ReadUInt16BE ();
			// Subtable offsets count from the start of the cmap table, which is why that position
			// is saved first.
			long offset = cmapOffset + reader.ReadUInt32BE ();
			if (platform == PlatformID.Microsoft && encoding == WindowsEncoding.UnicodeFull || platform == PlatformID.Unicode && encoding == UnicodeEncoding.Unicode32)
				full = offset;
			else if (platform == PlatformID.Microsoft && encoding == WindowsEncoding.UnicodeBmp)
				bmp = offset;
		}

		var result = new CharacterMap ();
		if (full >= 0) {
			// The 12 bytes skipped are format, reserved, length and language, leaving the reader
			// at the group count.
			reader.Seek ((uint)full + 12);
			uint numGroups = reader.ReadUInt32BE ();
			for (uint i = 0; i < numGroups; i++) {
				int start = (int)reader.ReadUInt32BE ();
				int end = (int)reader.ReadUInt32BE ();
				int glyph = (int)reader.ReadUInt32BE ();
				// Glyphs in a group run on in order: start 0x1F600 with glyph 100 maps 0x1F601 to
				// 101.
				for (int c = start; c <= end; c++)
					result.table[c] = glyph + c - start;
			}
		} else if (bmp >= 0) {
			reader.Seek ((uint)bmp + 2);
			int length = reader.ReadUInt16BE ();
			reader.Skip (2);
			int segCount = reader.ReadUInt16BE () / 2;
			reader.Skip (6);
			// The 14-byte header is already read, so words holds every array up to the end of the
			// subtable.
			var words = new ushort[(length - 14) / 2];
			for (int i = 0; i < words.Length; i++)
				words[i] = reader.ReadUInt16BE ();
			// words: endCode[segCount], pad, startCode, idDelta, idRangeOffset, glyphIdArray.
			for (int s = 0; s < segCount; s++) {
				int end = words[s], start = words[segCount + 1 + s];
				int delta = words[2 * segCount + 1 + s], rangeOffset = words[3 * segCount + 1 + s];
				// 0xFFFF closes the last segment and is never mapped.
				for (int c = start; c <= end && c != 0xFFFF; c++) {
					int glyph = c;
					if (rangeOffset != 0) {
						// idRangeOffset is a byte offset from its own slot, so half of it plus
						// that slot's index lands in glyphIdArray.
						glyph = words[3 * segCount + 1 + s + rangeOffset / 2 + c - start];
						if (glyph == 0)
							continue;
					}
					// The sum wraps at 65536: glyph 5 with delta 65534 gives 3.
					result.table[c] = (glyph + delta) & 0xFFFF;
				}
			}
		}
		return result;
	}
}
}
