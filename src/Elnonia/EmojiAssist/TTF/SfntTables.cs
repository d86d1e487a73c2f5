using System;
using System.IO;

namespace Elnonia.EmojiAssist.TTF {
public static class SfntTables {
	/// <summary>
	/// Leaves the reader at the start of the table and returns true; a missing table returns false, or throws when required.
	/// </summary>
	public static bool SeekToTable (BinaryReader reader, TableRecord[] tables, FourCC tag, bool required)
	{
		foreach (var table in tables) {
			if ((uint)table.Tag == (uint)tag) {
				reader.Seek (table.Offset);
				return true;
			}
		}

		if (required)
			throw new Exception ("missing font table : " + tag);
		return false;
	}
}
}
