/*
 * Handles the world map's menu buttons, each of which opens a dialog, loads a scene or moves the
 * camera. Dialog openers hide the menu, mission node, effects and bullets while the dialog is up,
 * and the dialog's YES callback restores them through ShowWorldMapObjects. Most openers wait 0.2 s
 * first, using a coroutine, iTween or DOTween. The static instance lets other scripts, such as
 * chest icons, reach the hide and show helpers. The panel also updates the hard-mode button every
 * frame and drives the sibling MenuResizer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VSWorldMapMenuPanel : MonoBehaviour
{
    public static VSWorldMapMenuPanel instance;

    public Button buttonSwitchHardMode;
    public Image direction;

    float z = 90f;

    void Awake()
    {
        // Registers this panel as the shared instance; a later Awake on another copy replaces it.
        instance = this;
    }

	public void Update()
	{
        if(! VSSetting.IsHard())
		{
			// In normal mode, switching is allowed only once GetStarCount(40, -1) is non-zero.
			// Until then, the label adds the condition text below the title in a smaller rich-text
			// size.
			if (VSWorldData.missionPass.GetStarCount(40, -1) == 0)
			{
				buttonSwitchHardMode.interactable = false;
				buttonSwitchHardMode.transform.GetChild(0).GetComponent<Text>().text = "<size=30>" + CibaLocalization.GetUI("EnterHardMode") + "</size>\n<size=24>"
					 + CibaLocalization.GetUI("HardModeCondition") + "</size>";

			}
			else
			{
				buttonSwitchHardMode.interactable = true;
				buttonSwitchHardMode.transform.GetChild(0).GetComponent<Text>().text = CibaLocalization.GetUI("EnterHardMode");
			}
		}
		else
		{
			buttonSwitchHardMode.interactable = true;
			buttonSwitchHardMode.transform.GetChild(0).GetComponent<Text>().text = CibaLocalization.GetUI("EnterNormalMode");
		}
	}

    public void OnClickSwitchHardMode()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

		// Collapses the menu before switching. ShowSwitchHardMode then shows the transition panel,
		// which reloads the map for the new mode.
		GetComponent<MenuResizer>().Min();

		if (VSSetting.IsHard())
		{
			VSSetting.SetHardMode(false);
			VSWorldMapMain.instance.ui.ShowSwitchHardMode();
		}
        else
		{
			VSSetting.SetHardMode(true);
			VSWorldMapMain.instance.ui.ShowSwitchHardMode();
		}
	}

	public void OnClickMenuShow()
	{
        
		iTween.RotateTo(direction.gameObject, new Vector3(0, 0, z), 0.5f);
		GetComponent<MenuResizer>().Switch();
		// z flips after each call, so presses alternate the arrow between 90° and -90°, starting
		// at 90.
		z = -z;
	}

	public void OnClickTech()
	{
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        StartCoroutine(_ShowTechMsgBox());
    }

	public void OnClickSettlement()
	{
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        StartCoroutine(_ShowSettlementMsgBox());
    }

    public void OnClickResearch()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        StartCoroutine(_ShowResearchMsgBox());


	}

    public void OpenResearch()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        // Uses a 0.2 s tween on unscaled time as a delay. _NoUse exists because iTween's ValueTo
        // needs an onupdate callback, and the real work runs in oncomplete.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.2f,
                                              "ignoretimescale", true, "onupdate", "_NoUse", "oncomplete", "_ShowResearchMsgBox2"));

    }


    IEnumerator _ShowTechMsgBox()
    {
		// WaitForSeconds follows Time.timeScale, unlike the unscaled delays in OpenResearch and
		// the DOTween calls.
		yield return new WaitForSeconds(0.2f);
        Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        callbacks.Add(ModalDialogExitCode.YES, ShowWorldMapObjects);
        var box = CibaModalDialogManager.ShowOld("MessageBoxTechTree", callbacks);
		// If the dialog was not created, nothing is hidden, so the map stays usable even though no
		// YES callback will come to restore it.
		if (box)
		{
			VSWorldMapMain.instance.ui.panelMenu.SetActive(false);
            VSWorldMapMain.instance.missionNode.SetActive(false);
            EffectManager.m_EffectNodeGO.SetActive(false);
            BulletManager.m_BulletNode.SetActive(false);
        }
    }

    IEnumerator _ShowSettlementMsgBox()
    {
        yield return new WaitForSeconds(0.2f);
        Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        callbacks.Add(ModalDialogExitCode.YES, ShowWorldMapObjects);
        var box = CibaModalDialogManager.ShowOld("MessageBoxSettlement", callbacks);
		if (box)
		{
			// Init(false) opens the settlement dialog without its mission sub-panel.
			box.GetComponent<VSSettlementPanel>().Init(false);
			VSWorldMapMain.instance.ui.panelMenu.SetActive(false);
            VSWorldMapMain.instance.missionNode.SetActive(false);
            EffectManager.m_EffectNodeGO.SetActive(false);
            BulletManager.m_BulletNode.SetActive(false);
        }
    }

    void _NoUse(float v)
    {

    }

    void _ShowResearchMsgBox2()
    {
        Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        callbacks.Add(ModalDialogExitCode.YES, ShowWorldMapObjects);
        var box = CibaModalDialogManager.ShowOld("MessageBoxResearch", callbacks);
        if (box)
        {
            box.GetComponent<VSResearchPanel>().Init();
            VSWorldMapMain.instance.ui.panelMenu.SetActive(false);
            VSWorldMapMain.instance.missionNode.SetActive(false);
            EffectManager.m_EffectNodeGO.SetActive(false);
            BulletManager.m_BulletNode.SetActive(false);
        }
    }
    IEnumerator _ShowResearchMsgBox()
    {
        yield return new WaitForSeconds(0.2f);
        Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        callbacks.Add(ModalDialogExitCode.YES, ShowWorldMapObjects);
        var box = CibaModalDialogManager.ShowOld("MessageBoxResearch", callbacks);
        if (box)
        {
            box.GetComponent<VSResearchPanel>().Init();
            HideWorldMapObjects();
        }
    }

    /// <summary>
    /// Reverse of HideWorldMapObjects. Every dialog opened here registers it as the YES exit
    /// callback, so closing the dialog brings the map back.
    /// </summary>
    public void ShowWorldMapObjects()
    {
        VSWorldMapMain.instance.ui.panelMenu.SetActive(true);
        VSWorldMapMain.instance.missionNode.SetActive(true);
        EffectManager.m_EffectNodeGO.SetActive(true);
        BulletManager.m_BulletNode.SetActive(true);
	}

    public void HideWorldMapObjects()
    {
        VSWorldMapMain.instance.ui.panelMenu.SetActive(false);
        VSWorldMapMain.instance.missionNode.SetActive(false);
        EffectManager.m_EffectNodeGO.SetActive(false);
        BulletManager.m_BulletNode.SetActive(false);
	}

    public void OnClickFleet()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
		// Flags the fleet scene as view-only before loading it.
		VSSetting.missionPrepareViewOnly = true;
		VSLoadingPanel.Load("VSFleet");
    }

	public void OnClickShop()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        StartCoroutine(_ShowShopMsgBox());
	}

    IEnumerator _ShowShopMsgBox()
    {
        yield return new WaitForSeconds(0.2f);
        Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
        callbacks.Add(ModalDialogExitCode.YES, ShowWorldMapObjects);
        var box = CibaModalDialogManager.ShowOld("MessageBoxShop", callbacks);
        if (box)
        {
            HideWorldMapObjects();
        }
    }
    public void OnClickPartWarehouse()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
		// With true as the last argument, DOTween's delayed call runs on unscaled time.
		DG.Tweening.DOVirtual.DelayedCall(0.2f, delegate {
            Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbacks = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
            callbacks.Add(ModalDialogExitCode.YES, ShowWorldMapObjects);
            var box = CibaModalDialogManager.ShowOld("MessageBoxPartWarehouse", callbacks);
            if (box)
            {
                box.GetComponent<PartWarehouseMsgBox>().ShowView();
                HideWorldMapObjects();
            }
        }, true);
    }

    public void OnClickPartWorkshop()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        DG.Tweening.DOVirtual.DelayedCall(0.2f, delegate {
            // Registers the YES callback with SetExitCallback instead of a callback dictionary;
            // the map is hidden right after.
            CibaModalDialogManager.Show("MessageBoxPartWorkshop")
                .SetExitCallback(ModalDialogExitCode.YES, ShowWorldMapObjects);
            HideWorldMapObjects();
        }, true);
    }

    public void OnClickQuit()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        VSLoadingPanel.Load("VSMainMenu");
	}

    public void OnClickMoveTop()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        // +1 and -1 select the camera's move direction for the top and bottom buttons.
        VSWorldMapCamera.instance.ButtonCtrlMove(1);
    }

    public void OnClickMoveDown()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        VSWorldMapCamera.instance.ButtonCtrlMove(-1);
    }
}
