using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message box with one OK button (prefab GUI/MessageBox/MessageBoxOK): TextMsg shows the message,
/// ButtonOK leaves with Ok.
/// </summary>
public class CibaMessageBoxOK : CibaModalDialog
{
    Text _textMsg;

    void Awake()
    {
        _textMsg = _Get<Text>(_Child(transform, "TextMsg"));
        _Get<Button>(_Child(transform, "ButtonOK")).onClick.AddListener(OnClickOK);
    }

    public CibaMessageBoxOK ShowMsgWithText(string text)
    {
        _textMsg.text = text;
        return this;
    }

    public void OnClickOK()
    {
        CibaUISoundPlayer.Play(ButtonSignalType.Click);
        CibaModalDialogManager.Exit(ModalDialogExitCode.Ok);
    }
}
