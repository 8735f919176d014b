/// <summary>
/// What a UI button reports, for CibaUISoundPlayer's sounds.
/// </summary>
public enum ButtonSignalType
{
    Click,
    Select,
    Deselect,
    Highlight,
    Error,
}
