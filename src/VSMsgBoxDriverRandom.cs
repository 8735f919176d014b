/*
 * Runs a modal box that rolls a random driver for a source and shows it behind a 0.75 s progress
 * fill. The player can then install the driver into the given slot or discard it. Init fills the
 * name, quality colour, description and icons at once, but the result panel and both buttons stay
 * hidden until the tween's completion callback reveals them. Both outcomes exit the modal dialog
 * with the Yes code, and only install writes the slot and saves driver data.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VSMsgBoxDriverRandom : MonoBehaviour
{
    public GameObject panelInRandom;
    public GameObject panelEndRandom;
    public Image iconDriver;
    public Text textName;
    public Text textDesc;
    public Image imageProgress;
    public Button buttonGivpUp;
    public Button buttonInstall;
    public Image iconQuality;

    /// <summary>
    /// Set by Init. The button handlers read them, and the buttons become visible only after
    /// _EndShow, which runs after Init.
    /// </summary>
    VS2GenericSource _source;
    VSDriverSlot _driverSlot;
    VSDriver _driver;

    void Awake()
    {
        buttonGivpUp.onClick.AddListener(OnClickGiveUp);
        buttonInstall.onClick.AddListener(OnClickInstall);
    }

    public void Init(VS2GenericSource source, VSDriverSlot driverSlot, Color[] qualityColor)
    {
        _source = source;
        _driverSlot = driverSlot;

        panelInRandom.SetActive(true);
        panelEndRandom.SetActive(false);
        buttonGivpUp.gameObject.SetActive(false);
        buttonInstall.gameObject.SetActive(false);

        _driver = VSDriverDefine.RandomDriver(source);
        // The first two underscore-separated parts of the name form the localization key. A name
        // with no underscore throws when arr[1] is read.
        var arr = _driver.name.Split('_');
        textName.text = CibaLocalization.GetCore("Driver", arr[0] + "_" + arr[1]);
        // quality indexes qualityColor directly, so the array needs an entry for every quality
        // value.
        textName.color = qualityColor[_driver.quality];

        // The description is requested at level 1, the same level OnClickInstall sets on the slot.
        textDesc.text = _driver.GetDesc(1);
        var qPath = "GUI/DriverIcon/q" + _driver.quality;
        iconQuality.sprite = Resources.Load<Sprite>(qPath);

        var iconPath = "GUI/DriverIcon/" + _driver.icon;
        iconDriver.sprite = Resources.Load<Sprite>(iconPath);

        VSAudioPlayer.PlayOneShot(VSAudio.UIDriverBuild);

        // Progress restarts at zero. _OnUpdate drives fillAmount from 0 to 1 over 0.75 s of
        // unscaled time, and then _EndShow swaps in the result panel.
        imageProgress.fillAmount = 0;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f, "to", 1f, "time", 0.75f,
            "ignoretimescale", true,
            "onupdate", "_OnUpdate",
            "oncomplete", "_EndShow"));
    }

    /// <summary>
    /// The first discard ever always asks for confirmation, and later discards of quality 2 or
    /// higher ask again. In both dialogs the "Yes" exit is bound to the give-up action, which then
    /// closes the outer box with Yes.
    /// </summary>
    void OnClickGiveUp()
    {
        if (!VSGameSetting.instance.driverGiveupMsgShown)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
            CibaModalDialogManager.Show_MessageBoxYesNo()
                .ShowMsg("DriverGiveupMsg_First")
                .ShowYes("ButtonGiveup")
                .ShowNo("ButtonCancel")
                .DisableSound()
                .SetExitCallback(ModalDialogExitCode.MsgBoxYesNo_Yes, () =>
                {
                    VSAudioPlayer.PlayOneShot(VSAudio.UIDriverGiveUp);
                    CibaModalDialogManager.Exit(ModalDialogExitCode.Yes);
                })
                .SetExitCallback(ModalDialogExitCode.Esc, () => VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick));

            // The flag is saved as soon as the first dialog opens, so cancelling it still counts
            // as having seen it.
            VSGameSetting.instance.driverGiveupMsgShown = true;
            VSGameSetting.Save();
            return;
        }

        // Drivers below quality 2 skip confirmation once the first-time dialog has been seen, and
        // are discarded at once.
        if (_driver.quality >= 2)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
            CibaModalDialogManager.Show_MessageBoxYesNo()
                .ShowMsg("DriverGiveupMsg_HQ")
                .ShowYes("ButtonGiveup")
                .ShowNo("ButtonCancel")
                .DisableSound()
                .SetExitCallback(ModalDialogExitCode.MsgBoxYesNo_Yes, () =>
                {
                    VSAudioPlayer.PlayOneShot(VSAudio.UIDriverGiveUp);
                    CibaModalDialogManager.Exit(ModalDialogExitCode.Yes);
                })
                .SetExitCallback(ModalDialogExitCode.Esc, () => VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick));
            return;
        }

        VSAudioPlayer.PlayOneShot(VSAudio.UIDriverGiveUp);
        CibaModalDialogManager.Exit(ModalDialogExitCode.Yes);
    }

    void OnClickInstall()
    {
        // The slot is filled with the rolled driver at level 1 before the save, so the saved data
        // includes it.
        _driverSlot.state = VSUnitDriverSlotState.Installed;
        _driverSlot.level = 1;
        _driverSlot.driverName = _driver.name;

        VSWorldData.driver.Save();
        VSAudioPlayer.PlayOneShot(VSAudio.UIDriverInstall);
        CibaModalDialogManager.Exit(ModalDialogExitCode.Yes);
    }

    void _OnUpdate(float value)
    {
        imageProgress.fillAmount = value;
    }

    void _EndShow()
    {
        panelInRandom.SetActive(false);
        panelEndRandom.SetActive(true);
        buttonGivpUp.gameObject.SetActive(true);
        buttonInstall.gameObject.SetActive(true);
    }
}
