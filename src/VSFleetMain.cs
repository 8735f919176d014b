/*
 * Controls the fleet-preparation scene. Awake sets the static instance, initialises shared game
 * state and the player fleet, and picks the view-only or play panel; Start resets the static UI
 * events, registers a tracker that keeps curSource on the last broadcast item, then initialises
 * the item and in-use panels. Each button handler ends any drag first, and the tech and research
 * dialogs hide the fleet panel until their OK callback recomputes stats and rebroadcasts curSource
 * so the panels redraw. On destroy the fleet is cleared and world data saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VSFleetMain : MonoBehaviour
{
	#region Exposed_To_Editor
    public static VSFleetMain instance;
    public GameObject panelFleet;

    public VSFleetInUsePanel panelInUse;
    public VSFleetItemPanel panelItem;

    public GameObject panelView;
    public GameObject panelPlay;

    public GameObject panelLoading;

    public GameObject tutorialShowPanel;
	#endregion

    public VSGenericSource curSource;

	#region UNITY

    void Awake()
    {
        // Set first so other components' Init calls in this scene can reach VSFleetMain.instance.
        instance = this;
        Common.Init(GameState.Fleet);
        VSMissionDefine.SetDiffcult();
        VSGenericPlayerFleet.Init();
        var missionID = VSSetting.missionSelect;
        // The view-only flag is consumed here, so only this one entry into the scene shows the
        // view panel; later entries default to play mode.
        if (VSSetting.missionPrepareViewOnly)
        {
            panelView.SetActive(true);
            panelPlay.SetActive(false);
            VSSetting.missionPrepareViewOnly = false;
            missionID = 1;
        }
        else
        {
            panelView.SetActive(false);
            panelPlay.SetActive(true);
        }

        // Runs after the player fleet is initialised.
        VSGlobalBattle.ApplyTech();
    }

    void Start()
    {
        panelLoading.SetActive(false);
        VSAudioPlayer.PlayBGM(5, true);
        // Static delegates survive scene loads, so handlers from an earlier visit are dropped
        // before this scene subscribes.
        VSFleetUIEvent.onItemChange = null;
        VSFleetUIEvent.onSelectSlotChange = null;
        // Registered before the panels' Init so curSource is updated before the panels react to
        // the same broadcast.
        VSFleetUIEvent.onItemChange += (source) =>
        {
            curSource = source;
        };

        panelItem.Init();
        panelInUse.Init();

        // The mission-prepare dialog, if one exists for the selected mission, is shown only in
        // play mode.
        if (panelPlay.activeSelf)
        {
            var t = VSDialog.Find(VSDialogCondition.MissionPrepare, VSSetting.missionSelect);
            if (t != null)
            {
                var mb = CibaModalDialogManager.Show("MessageBoxVSDialog");
                mb.GetComponent<VSMsgBoxDialog>().Init(t, tutorialShowPanel);
            }
        }
    }

    void OnDestroy()
    {
        instance = null;
        // Saved after the fleet is cleared.
        VSGenericPlayerFleet.Clear();
        VSWorldData.SaveAll();
    }
	#endregion

    public void OnClickStart()
    {
        panelItem.itemDrag.EndDrop();
        // Fuel is charged and world data saved before the battle scene loads, so the cost is
        // persisted even if the scene switch is interrupted.
        VSWorldData.info.fuel -= VSConst.battleFuelCost;

        if (VSSetting.isEndlessMode)
        {
            VSWorldData.endless.StartBattle();
        }
        VSWorldData.SaveAll();
        VSLoadingPanel.Load("VSBattle");
    }

    public void OnClickReturn()
    {
        panelItem.itemDrag.EndDrop();

        // Endless mode returns to its own scene and skips the world map.
        if (VSSetting.isEndlessMode)
        {
            VSLoadingPanel.Load("VSEndless");
            return;
        }

        VSLoadingPanel.Load("VSWorldMap");
    }

    public void OnClickBattleInfo()
    {
        panelItem.itemDrag.EndDrop();

        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        var missionId = VSSetting.missionSelect;

        var mbInfo = CibaModalDialogManager.Show("MessageBoxBattleInfo");
        var msgBoxBattleInfo = mbInfo.GetComponent<VSMsgBoxBattleInfo>();
        // Opens the battle info dialog for the selected mission, with 0 as its second argument.
        msgBoxBattleInfo.Init(missionId, 0);
    }

    public void OnClickTech()
    {
        panelItem.itemDrag.EndDrop();

        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        var dict = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        // Closing the dialog with OK runs _OnCloseMB, which shows the fleet panel again and
        // refreshes stats.
        dict.Add(ModalDialogExitCode.OK, _OnCloseMB);

        GameObject panel = CibaModalDialogManager.ShowOld("MessageBoxTechTree", dict);
        if (panel)
        {
            // The fleet panel is hidden only when the dialog was actually created; otherwise it
            // stays visible.
            panelFleet.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the driver box of the source.
    /// </summary>
    public void OpenDriverUp(VSGenericSource source)
    {
        // Both name and genericName of the new source come from genericName; only type and that
        // name are carried over.
        var s2 = new VS2GenericSource { type = source.type, name = source.genericName, genericName = source.genericName };
        CibaModalDialogManager.ShowOld("MessageBoxDriverUp").GetComponent<VSMsgBoxDriverUp>().Init(s2);
    }

    public void OnClickResearch()
    {
        panelItem.itemDrag.EndDrop();

        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        var dict = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        dict.Add(ModalDialogExitCode.OK, _OnCloseMB);
        GameObject panel = CibaModalDialogManager.ShowOld("MessageBoxResearch", dict);
        if (panel)
        {
            // The research panel must be initialised before the fleet panel is hidden.
            panel.GetComponent<VSResearchPanel>().Init();
            panelFleet.SetActive(false);
        }
    }


    /// <summary>
    /// Player global stats are recalculated before the fleet, and only then is curSource
    /// rebroadcast, so panels redraw with values that include changes made in the dialog.
    /// </summary>
    private void _OnCloseMB()
    {
        panelFleet.SetActive(true);
        WorldData.player.CalcGlobal();
        VSGenericPlayerFleet.Recalc();
        VSFleetUIEvent.onItemChange(curSource);
    }

	#region  UNITY
    void Update()
    {
        // Runs each frame so world-data timers stay current while this scene is open.
        VSWorldData.TimeRefresh();
    }

	#endregion
}
