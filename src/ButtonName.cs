/// <summary>
/// Buttons of the login views that LightButtons turns on and off.
/// </summary>
public enum ButtonName
{
    NextStep,
    SendSafeCode,
}
