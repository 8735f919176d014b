using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The question box (prefab GUI/MessageBox/MessageBoxYesNo): TextMsg shows the question, ButtonYes leaves with
/// MsgBoxYesNo_Yes and ButtonNo with MsgBoxYesNo_No. Texts are UI keys. The buttons play the click sound unless
/// DisableSound was called for this showing.
/// </summary>
public class CibaMessageBoxYesNo : CibaModalDialog
{
    Text _textMsg;
    Text _textYes;
    Text _textNo;
    bool _sound = true;

    void Awake()
    {
        _textMsg = _Get<Text>(_Child(transform, "TextMsg"));
        Transform yes = _Child(transform, "ButtonYes");
        Transform no = _Child(transform, "ButtonNo");
        _textYes = _Get<Text>(_Child(yes, "Text"));
        _textNo = _Get<Text>(_Child(no, "Text"));
        _Get<Button>(yes).onClick.AddListener(OnClickYes);
        _Get<Button>(no).onClick.AddListener(OnClickNo);
    }

    internal override void _Open()
    {
        base._Open();
        _sound = true;
    }

    public CibaMessageBoxYesNo ShowMsg(string key)
    {
        _textMsg.text = CibaLocalization.GetUI(key);
        return this;
    }

    public CibaMessageBoxYesNo ShowYes(string key)
    {
        _textYes.text = CibaLocalization.GetUI(key);
        return this;
    }

    public CibaMessageBoxYesNo ShowNo(string key)
    {
        _textNo.text = CibaLocalization.GetUI(key);
        return this;
    }

    public CibaMessageBoxYesNo DisableSound()
    {
        _sound = false;
        return this;
    }

    public void OnClickYes()
    {
        if (_sound)
            CibaUISoundPlayer.Play(ButtonSignalType.Click);
        CibaModalDialogManager.Exit(ModalDialogExitCode.MsgBoxYesNo_Yes);
    }

    public void OnClickNo()
    {
        if (_sound)
            CibaUISoundPlayer.Play(ButtonSignalType.Click);
        CibaModalDialogManager.Exit(ModalDialogExitCode.MsgBoxYesNo_No);
    }
}
