/*
 * Runs the main menu scene: button handlers for play, endless, daily sign-in, shop, mute, purchase
 * restore and test actions, plus startup of network time, ads and analytics. Awake initialises
 * shared state before anything is shown, and Start shows the menu, builds a decorative ship
 * formation and, until the first mission is passed, queues an introductory dialog. Each frame
 * Update steers the formation's ships toward their destinations and rebuilds the formation once
 * all of them arrive. The daily-sign and shop dialogs swap the main menu for the state panel, and
 * _OnCloseMB swaps them back on OK.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UnityEngine.PostProcessing;

public class VSMainMenu : MonoBehaviour
{
	#region Exposed_To_Editor
    public static VSMainMenu instance;

    public GameObject mainMenu;
    public GameObject panelState;
    public GameObject loadingShow;

    public Image imageMute;
    public Sprite spriteMuteOff;
    public Sprite spriteMuteOn;

    public GameObject tutorialPanel;
    public RectTransform rtEndlessButton;

    /// <summary>
    /// Parallel lists: _unitsDest[i] is the destination of _units[i], so both are always added to
    /// and cleared together.
    /// </summary>
    internal List<Unit> _units = new List<Unit>();
    internal List<Vector3> _unitsDest = new List<Vector3>();
	#endregion

    #region BUTTON
    public void OnClickStartGame()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        VSLoadingPanel.Load("VSWorldMap");
    }

    public void OnClickEndless()
    {
        // When endless mode is locked, an error sound plays and a localised hint pops up at the
        // endless button's screen position instead of loading the scene.
        if (VSConst.IsEndlessModeOpen() == false)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            var str = CibaLocalization.GetUI("PassEasyModeToUnlock");
            CibaPopupTextWindow.ShowMsg(str, RectTransformUtility.WorldToScreenPoint(null, rtEndlessButton.position));
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        VSLoadingPanel.Load("VSEndless");
    }

    public void OnClickDailySign()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        var dict = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        dict.Add(ModalDialogExitCode.OK, _OnCloseMB);

        // The state panel replaces the main menu only if the dialog was created; closing it with
        // OK restores the menu through _OnCloseMB.
        GameObject panel = CibaModalDialogManager.ShowOld("MessageBoxDailySign", dict);
        if (panel)
        {
            panelState.SetActive(true);
            mainMenu.SetActive(false);
        }
    }

    public void OnClickShop()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        var dict = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        dict.Add(ModalDialogExitCode.OK, _OnCloseMB);

        GameObject panel = CibaModalDialogManager.ShowOld("MessageBoxShop", dict);
        if (panel)
        {
            panelState.SetActive(true);
            mainMenu.SetActive(false);
        }
    }

    internal void _OnCloseMB()
    {
        panelState.SetActive(false);
        mainMenu.SetActive(true);
    }

    public void OnClickMute()
    {
        // Flips sound on or off, then reads the new state back to choose the icon; the click sound
        // plays after the toggle, so it is heard only when sound ends up enabled.
        VSAudioPlayer.EnableSound(!VSAudioPlayer.IsEnable());
        if (VSAudioPlayer.IsEnable())
        {
            imageMute.sprite = spriteMuteOff;
        }
        else
        {
            imageMute.sprite = spriteMuteOn;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
    }

    public void OnClickRestore()
    {
        CibaAppTool.IAPRestore();
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
    }

    public void OnClickEffectTest()
    {
        // Toggles the post-processing component on the camera.
        var pp = tk2dCamera.Instance.GetComponent<PostProcessingBehaviour>();
        pp.enabled = !pp.enabled;
    }
    #endregion BUTTON

	#region  Unity
    void Awake()
    {
        instance = this;
        // Network time is initialised before shared game state.
        CibaNetworkTime.Init();
        Common.Init(GameState.MainMenu);
        VSMissionDefine.SetDiffcult();

        loadingShow.SetActive(true);
        panelState.SetActive(false);

        // Ads are set up for non-VIP players only.
        if (VSWorldData.info.isVip == false)
        {
            CibaAppTool.AutoAdsInit();
        }
        ShopMain.Init();
    }

    internal void BuildUnit()
    {
        // Ships start on the left at x −2200, y −1700 and head to x +2200, y +1700 (the y is
        // negated), so each formation crosses the screen diagonally.
        int[] listY = new int[] { -1700 };
        int[] listX = new int[] {
            - 2200,
            + 2200
        };

        // Only the first 16 unit types are eligible; Range's upper bound is exclusive, so an index
        // from 0 to sel−1 is chosen.
        int sel = Mathf.Min(VSConst.units0.Length, 16);
        int selUnit = UnityEngine.Random.Range(0, sel);
        int selUnit1 = UnityEngine.Random.Range(0, sel);
        int selY = UnityEngine.Random.Range(0, listY.Length);

        // A 50/50 choice between a three-ship formation and a four-ship one; each offset after the
        // leader is 400 times a direction from a random angle.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            var poss = new Vector3[]
            {
                Vector3.zero,
                CibaMath.AngleToDir(UnityEngine.Random.Range(160, 210)) * 400,
                CibaMath.AngleToDir(UnityEngine.Random.Range(-80, -120)) * 400
            };

            for (int i = 0; i < poss.Length; ++i)
            {
                var unit = UnitManager.CreateSimpleUnit(true,
                    VSConst.units0[selUnit],
                    1,
                    0,
                    1);
                // Every ship in one formation is the same unit type and keeps its formation offset
                // at both start and destination.
                unit.transform.position = new Vector3(listX[0], listY[selY], 0) + poss[i];
                unit.transform.up = Vector3.up;
                unit.mainFrame.flameCtrl.Start(0);
                this._units.Add(unit);
                this._unitsDest.Add(new Vector3(listX[1], -listY[selY], 1) + poss[i]);
                // The check runs after the ship is added, so a very large unit is the only ship in
                // its formation.
                if (unit.unitSize == UnitSize.VeryLarge)
                {
                    break;
                }
            }
        }
        else
        {
            var poss = new Vector3[]
            {
                Vector3.zero,
                CibaMath.AngleToDir(UnityEngine.Random.Range(40, 80)) * 400,
                CibaMath.AngleToDir(UnityEngine.Random.Range(190, 260)) * 400,
                CibaMath.AngleToDir(UnityEngine.Random.Range(-40, -80)) * 400
            };

            for (int i = 0; i < poss.Length; ++i)
            {
                var unit = UnitManager.CreateSimpleUnit(true,
                    VSConst.units0[selUnit],
                    1,
                    0,
                    1);
                unit.transform.position = new Vector3(listX[0], listY[selY], 0) + poss[i];
                unit.transform.up = Vector3.up;
                unit.mainFrame.flameCtrl.Start(0);
                this._units.Add(unit);
                this._unitsDest.Add(new Vector3(listX[1], -listY[selY], 1) + poss[i]);
                if (unit.unitSize == UnitSize.VeryLarge)
                {
                    break;
                }
            }
        }
    }

    internal void Start()
    {
        VSAudioPlayer.PlayBGM(5, true);
        mainMenu.SetActive(true);
        loadingShow.SetActive(false);
        // The decorative formation starts with the menu; Update rebuilds it each time it finishes
        // crossing.
        BuildUnit();

        if (VSAudioPlayer.IsEnable())
        {
            imageMute.sprite = spriteMuteOff;
        }
        else
        {
            imageMute.sprite = spriteMuteOn;
        }

        CibaAppTool.InitSystemUtils();
        CibaAppTool.AnalyticsInit();
        CibaAppTool.AutoAdsInit();
        // Interstitial and rewarded ads are prepared only for non-VIP players.
        if (VSWorldData.info.isVip == false)
        {
            CibaAppTool.AutoAdsPrepareInterstitial();
            CibaAppTool.AutoAdsPrepareRewardedVideo();
        }

        // Until mission 1 is passed, the introductory dialog is queued after a short delay.
        if (VSWorldData.missionPass.IsPass(1, 0) == false)
        {
            Invoke("_ShowMainMenuFirst", 0.45f);
        }
    }

    void _ShowMainMenuFirst()
    {
        // −1 is passed as the mission argument for this menu-wide condition.
        var t = VSDialog.Find(VSDialogCondition.MainMenuFirst, -1);
        if (t != null)
        {
            var mb = CibaModalDialogManager.Show("MessageBoxVSDialog");
            mb.GetComponent<VSMsgBoxDialog>().Init(t, tutorialPanel);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    internal void Update()
    {
        // Respawns once every ship has reached within 0.1 units of its destination x; the
        // destination list is cleared with the ships.
        var isGG = true;
        for (int i = 0; i < this._units.Count; ++i)
        {
            // Re-issued every frame so each ship keeps its flame on and keeps steering to its own
            // destination.
            this._units[i].mainFrame.flameCtrl.Start(0);
            this._units[i].MoveTo(this._unitsDest[i]);
            if (this._units[i].transform.position.x < this._unitsDest[i].x - 0.1f)
            {
                isGG = false;
            }
        }
        if (isGG)
        {
            for (int i = 0; i < this._units.Count; ++i)
            {
                DestroyObject(this._units[i].gameObject);
            }
            this._units.Clear();
            this._unitsDest.Clear();
            this.BuildUnit();
        }

        // Run every frame after the formation update.
        VSWorldData.TimeRefresh();
        ShopMain.Update();
    }
	#endregion

    public void OnClickTestAddMoney()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

        panelState.SetActive(true);

        // Adds 100000 money and saves the account at once.
        VSWorldData.account.money += 100000;
        VSWorldData.account.Save();
    }

}
