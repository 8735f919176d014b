/*
 * Shows the name, level, defence type and detail panels of whichever of two base units an
 * onBaseChange broadcast names, and lets player 0 open the tech tree dialog. Init stores both
 * units and subscribes; OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VSBaseInfoPanel : MonoBehaviour
{
    public Text textName;
    public Text textLevel;
    public Text textDefenecType;

    Unit unit0;
    Unit unit1;

    public VSGenericInfo_CharInfoPanel panelCharInfo;   //【手工挂载了】
    public VSUnitDescIcon iconUnitDesc;    //【手工挂载了】

    public void Init(Unit baseUnit0, Unit baseUnit1)
    {
        unit0 = baseUnit0;
        unit1 = baseUnit1;

        VSFleetUIEvent.onBaseChange += OnBaseChange;
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onBaseChange -= OnBaseChange;
    }

    public void OnBaseChange(string name)
    {
        // Any name that does not match unit0 falls through to unit1, so an unknown name shows the
        // second base.
        Unit unit = unit0.unitName == name ? unit0 : unit1;
        Part p = unit.GetComponent<Part>();
        textName.text = CibaLocalization.GetCore("Unit", unit.unitName);
        textLevel.text = "Lv." + p.level.ToString();
        textDefenecType.text = CibaLocalization.GetCore("DefenceType", unit.defenceType.ToString()); ;
        textDefenecType.gameObject.SetActive(true);

        panelCharInfo.Show(unit);
        iconUnitDesc.Show(unit);
    }

    public void OnClickTech()
    {
        if (VSFleetUIEvent.curIsPlayer0)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
            var btns = new System.Collections.Generic.Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
            btns.Add(ModalDialogExitCode.Close, _OnCloseTechMB);
            // The prepare panel is hidden only when the dialog was created, and _OnCloseTechMB
            // shows it again when the dialog's Close code fires.
            var techBox = CibaModalDialogManager.ShowOld("MessageBoxTechTree", btns);
            if (techBox)
            {
                VSMissionPrepareMain.instance.panelMissionPrepare.SetActive(false);
            }
        }
    }

    void _OnCloseTechMB()
    {
        VSMissionPrepareMain.instance.panelMissionPrepare.SetActive(true);
        
    }

}
