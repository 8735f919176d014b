/*
 * Holds the world map's top-level panels. It hides the loading and mode-switch panels at start and
 * shows the mode-switch panel on request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class VSWorldMapUI : MonoBehaviour
{
    public GameObject panelMenu;
    public GameObject panelLoading;
    public GameObject panelSwitchHardMode;
    public GameObject panelMask;

	public VSSettlementButton buttonSettlement;

    void Start()
    {
        panelLoading.SetActive(false);
        panelSwitchHardMode.SetActive(false);
    }

	public void ShowSwitchHardMode()
	{
        // The hard-mode story plays only the first time, because it is recorded as played before
        // the dialog opens. The music is paused until the dialog's YES callback resumes it. The
        // switch panel is shown either way.
        if(VSSetting.isHard && !VSWorldData.dialogPlay.IsStoryPlayed("HardModeEnter"))
        {
            Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
            ModalDialogExitCallback acc = new ModalDialogExitCallback(delegate ()
            {
                VSAudioPlayer.UnpauseBGM();
            });
            callbacks.Add(ModalDialogExitCode.YES, acc);
            VSWorldData.dialogPlay.AddStoryPlay("HardModeEnter");
            var box = CibaModalDialogManager.ShowOld("MessageBoxStory", callbacks);
            box.GetComponent<VSMsgBoxStory>().Init("HardModeEnter");
            VSAudioPlayer.PauseBGM();
        }

        panelSwitchHardMode.SetActive(true);
	}
}
