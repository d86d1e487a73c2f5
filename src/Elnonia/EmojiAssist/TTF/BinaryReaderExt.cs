/*
 * Extension methods on BinaryReader that move through a font file and read the big-endian integers
 * that font tables store. Each multi-byte read takes the bytes, reverses them and decodes them
 * with BitConverter, which yields the big-endian value on a little-endian host. For example, bytes
 * 01 02 read by ReadUInt16BE give 0x0102, which is 258.
 */
using UnityEngine;
using System;
using System.Linq;
using System.IO;

namespace Elnonia.EmojiAssist.TTF {
public static class BinaryReaderExt {
	
	public static void Seek (this BinaryReader self, uint position) {
		var stream = self.BaseStream;
		stream.Position = position;
	}

	public static int GetPosition (this BinaryReader self)
	{
		return (int)self.BaseStream.Position;
	}

	/// <summary>
	/// Moves forward by reading and discarding bytes; near the end of the stream it moves only as
	/// far as the bytes that remain.
	/// </summary>
	public static void Skip (this BinaryReader self, int nbytes) {
		var _ = self.ReadBytes(nbytes);
	}


	/// <summary>
	/// If fewer bytes remain than requested, BitConverter gets a short array and throws.
	/// </summary>
	public static short ReadInt16BE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (2);
		Array.Reverse (intBytes);
		return BitConverter.ToInt16 (intBytes, 0);
	}
	public static ushort ReadUInt16BE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (2);
		Array.Reverse (intBytes);
		return BitConverter.ToUInt16 (intBytes, 0);
	}
	public static int ReadInt32BE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (4);
		Array.Reverse (intBytes);
		return BitConverter.ToInt32 (intBytes, 0);
	}
	public static uint ReadUInt32BE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (4);
		Array.Reverse (intBytes);
		return BitConverter.ToUInt32 (intBytes, 0);
	}

	public static uint ReadFixedBE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (4);
		Array.Reverse (intBytes);
		return BitConverter.ToUInt32 (intBytes, 0);
	}


	public static uint ReadULongBE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (4);
		Array.Reverse (intBytes);
		return BitConverter.ToUInt32 (intBytes, 0);
	}

	public static long ReadInt64BE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (8);
		Array.Reverse (intBytes);
		return BitConverter.ToInt64 (intBytes, 0);
	}
	public static ulong ReadUInt64BE (this BinaryReader self)
	{
		var intBytes = self.ReadBytes (8);
		Array.Reverse (intBytes);
		return BitConverter.ToUInt64 (intBytes, 0);
	}
}
}
