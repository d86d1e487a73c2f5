namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// A four-letter tag kept in file byte order, first letter in the low byte, as BinaryReader.ReadUInt32 reads it.
/// </summary>
public struct FourCC {
	public static readonly FourCC png_ = new FourCC ("png ");
	public static readonly FourCC sbix = new FourCC ("sbix");
	public static readonly FourCC CBLC = new FourCC ("CBLC");
	public static readonly FourCC CBDT = new FourCC ("CBDT");
	public static readonly FourCC cmap = new FourCC ("cmap");
	public static readonly FourCC maxp = new FourCC ("maxp");

	uint value;

	public FourCC (uint value) {
		this.value = value;
	}

	public FourCC (string tag) {
		value = (uint)(tag[0] | tag[1] << 8 | tag[2] << 16 | tag[3] << 24);
	}

	public static explicit operator uint (FourCC fourCC) {
		return fourCC.value;
	}

	public override string ToString () {
		return new string (new[] { (char)(value & 0xff), (char)(value >> 8 & 0xff), (char)(value >> 16 & 0xff), (char)(value >> 24) });
	}
}
}
