/// <summary>
/// Runs when a modal dialog is left with the exit code it was registered for.
/// </summary>
public delegate void ModalDialogExitCallback();
