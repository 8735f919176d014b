/// <summary>
/// How a modal dialog was left. The dialogs' confirming buttons all leave with the same value, whichever of its
/// names the caller registers (Ok, OK, Okay, Yes, YES, Good, Close, Confirm). Esc is the back key.
/// </summary>
public enum ModalDialogExitCode
{
    Ok = 0,
    OK = Ok,
    Okay = Ok,
    Yes = Ok,
    YES = Ok,
    Good = Ok,
    Close = Ok,
    Confirm = Ok,

    Cancel = 1,
    Esc = 2,

    MsgBoxYesNo_Yes = 3,
    MsgBoxYesNo_No = 4,
}
