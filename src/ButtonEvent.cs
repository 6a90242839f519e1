/// <summary>
/// Whether a button event is a press or a release.
/// </summary>
public enum ButtonEvent
{
    BUTTON_DOWN,
    BUTTON_UP
}
