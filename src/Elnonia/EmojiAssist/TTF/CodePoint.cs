namespace Elnonia.EmojiAssist.TTF {
/// <summary>
/// A code point carried as an int in its own struct.
/// </summary>
public struct CodePoint {
	public int Value;

	public CodePoint (int value) {
		Value = value;
	}
}
}
