/// <summary>
/// Layout of the login soft keyboard. The phone and code fields ask for OnlyNumber, which is the
/// number-and-sign layout that KeyboardManager_new switches to.
/// </summary>
public enum KeyBoardType
{
    Normal,
    NumberOrSign,
    OnlyNumber = NumberOrSign,
}
