/*
 * Parses a font's sbix table into strikes, each with a per-glyph array of data offsets, and pulls
 * a glyph's PNG out of them. Read seeks to the table, reads the header and the strike offsets,
 * then reads each strike's header and offsets, checking counts against the stream length. GetBytes
 * asks the strikes in turn for a glyph. Strike.Read seeks to the glyph's data and returns the
 * image bytes that follow an 8-byte header.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

namespace Elnonia.EmojiAssist.TTF {
public class SbixTable {
	public ushort version;
	public ushort flags;
	public uint numStrikes;
	public uint[] strikesOffsets;
	public List<Strike> strikes = new List<Strike>();

	public class Strike {
		public ushort ppem;
		public ushort resolution;
		public uint[] glyphDataOffset;

		/// <summary>
		/// Absolute stream position of the strike; each glyph offset is added to it.
		/// </summary>
		public int strike_dataOff;

		/// <summary>
		/// The length is the gap to the next offset, so glyphID + 1 must lie inside the array.
		/// </summary>
		public int GetGlyphDataLen (int glyphID)
		{
			var len = glyphDataOffset [glyphID + 1] - (glyphDataOffset [glyphID]);
			return (int)len;
		}

		public byte[] Read (BinaryReader reader , int glyph_id)
		{

			// The next entry must exist because the data length is its gap from this offset.
			if (glyph_id < 0 || this.glyphDataOffset.Length <= glyph_id + 1) {
				UnityEngine.Debug.LogError("glyphid doesn't exist");
				return null;
			}

			var glyphDataOffset = this.glyphDataOffset[glyph_id];

			if (glyphDataOffset <= 0) {
				throw new Exception ("invalid offset");
			}

			long position = this.strike_dataOff + glyphDataOffset;

			// For example, offsets 400 and 1400 give 1000 bytes at strike + 400; the last 992 of
			// them are image data after the 8-byte header.
			long dataLen = (long)this.glyphDataOffset[glyph_id + 1] - (long)glyphDataOffset;
			// Equal consecutive offsets mean this strike has no image for the glyph.
			if (dataLen == 0) {
				return new byte[0];
			}
			// Fewer than 8 bytes cannot hold the header, and data that runs past the end of the
			// stream throws.
			if (dataLen < 8 || position + dataLen > reader.BaseStream.Length) {
				throw new Exception ("invalid glyph data length");
			}

			var len = (int)dataLen;

			BinaryReaderExt.Seek (reader, (uint)position);

			var originOffsetX = reader.ReadInt16BE ();
			var originOffsetY = reader.ReadInt16BE ();
			var hGraphicType = reader.ReadUInt32 ();

			if (hGraphicType != (uint)FourCC.png_) {
				
				throw new Exception ("unknown graphics type :" + (new FourCC(hGraphicType)).ToString());

			}

			len = len - 8;

			var bytes = reader.ReadBytes (len);

			return bytes;
		}

	}


	public static SbixTable Read (BinaryReader reader, TableRecord[] tables, BaseGlyph[] glyphs)
	{
		if (!SfntTables.SeekToTable (reader, tables, FourCC.sbix, false))
			return null;

		var numGlyphs = glyphs.Length;

		// Strike offsets are relative to the table start captured here.
		var strikeIoffset = BinaryReaderExt.GetPosition (reader);


		var result = new SbixTable();
		result.version = reader.ReadUInt16BE ();
		result.flags = reader.ReadUInt16BE ();
		result.numStrikes = reader.ReadUInt32BE ();

		long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
		// Each offset takes 4 bytes, so 100 remaining bytes allow at most 25 strikes.
		if (result.numStrikes > remaining / 4) {
			throw new Exception ("invalid strike count");
		}

		result.strikesOffsets = new uint[result.numStrikes];

		for (int i = 0; i < result.numStrikes; i++) {

			var strikeOffset = reader.ReadUInt32BE();
			result.strikesOffsets[i] = strikeOffset;
		}


		for (int i = 0; i < result.numStrikes; i++) {

			var strikeOffset = result.strikesOffsets [i];

			long position = strikeIoffset + strikeOffset;

			// Each strike needs room for its 4-byte ppem and resolution header plus 4 bytes per
			// glyph.
			if (position + 4 + 4L * numGlyphs > reader.BaseStream.Length) {
				throw new Exception ("invalid strike offset");
			}

			BinaryReaderExt.Seek (reader, (uint)position);

			var strike = new Strike ();
			strike.ppem = reader.ReadUInt16BE ();
			strike.resolution = reader.ReadUInt16BE ();

			strike.strike_dataOff = (int)position;

			strike.glyphDataOffset = new uint[numGlyphs];

			for (int j = 0; j < numGlyphs; j++) {
				var glyphDataOffset = reader.ReadUInt32BE ();
				strike.glyphDataOffset [j] = glyphDataOffset;
			}

			result.strikes.Add (strike);
		}

		return result;
	}

	/// <summary>
	/// With highrez, strikes are tried last to first and then first to last; otherwise only first
	/// to last. The first non-empty result wins, exceptions from Strike.Read pass through, and null
	/// means no strike had data.
	/// </summary>
	public byte[] GetBytes(BinaryReader reader, int glyph_id, bool highrez = false) {
		if (highrez) {
			for (int i = strikes.Count - 1; i >= 0; i--) {
				var strike = strikes[i];
				var bytes = strike.Read(reader, glyph_id);
				if (bytes != null && bytes.Length > 0) return bytes;
			}
		}

		foreach (var strike in strikes) {
			var bytes = strike.Read(reader, glyph_id);
			if (bytes != null && bytes.Length > 0) return bytes;
		}

		UnityEngine.Debug.LogError("could not determine the bytes of a glyph : " + glyph_id);
		return null;
	}

}
}
