/// <summary>
/// Layout of the login soft keyboard.
/// </summary>
public enum KeyBoardType
{
    Normal,
    NumberOrSign,
    OnlyNumber,
}
