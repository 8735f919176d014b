/*
 * Drives the fleet screen's item panel, which shows one selectable entry (unit, base or base
 * skill) with previous/next buttons, a draggable preview and a unit-pick dialog. Init must run
 * first: it wires the buttons and subscribes OnItemChange to the shared
 * VSFleetUIEvent.onItemChange delegate. A previous/next click moves the shared source and
 * broadcasts it, and OnItemChange then copies it into this panel's source, refreshes the info
 * panel and button lights, and resizes the preview by item type.
 */
using Pathfinding;

using UnityEngine;
using UnityEngine.UI;

public class VSFleetItemPanel : MonoBehaviour
{
    public Button buttonPrevUnit;
    public Image imagePrevUnitLight;
    public Button buttonNextUnit;
    public Image imageNextUnitLight;

    public Image imageSkillIconBottom;
    public VSFleetItemDrag itemDrag;
    public Transform uiRoot;
    [HideInInspector]
    public VSGenericSource source;

    public Button buttonUnitPick;

    private VSGenericInfo_MainPanel _mainPanel;

    public void Init()
    {
        source = GetComponent<VSGenericSource>();
        _mainPanel = GetComponent<VSGenericInfo_MainPanel>();

        // The drag item needs both the UI root it is dragged within and the source it represents,
        // so the source must be fetched above first.
        itemDrag.Init(uiRoot, source);

        buttonPrevUnit.onClick.AddListener(this.OnClickPrev);
        buttonNextUnit.onClick.AddListener(this.OnClickNext);

        buttonUnitPick.onClick.AddListener(this.OnClickCallUnitPick);

        // VSFleetMain.Start resets this delegate to null before calling Init, so this subscription
        // must come after that reset or it would be dropped.
        VSFleetUIEvent.onItemChange += this.OnItemChange;
    }

    public void OnClickCallUnitPick()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        // The dialog is created first and then filled; OnShow rebuilds its button list from the
        // current fleet each time.
        var mb = CibaModalDialogManager.Show("MessageBoxUnitPick");
        var ctrlUnitPick = mb.GetComponent<VSMsgBoxUnitPick>();
        ctrlUnitPick.OnShow();
    }

    public void OnItemChange(VSGenericSource s)
    {
        // The broadcast source may be another component (for example a pick button's), so its data
        // is copied into this panel's own source before display.
        this.source.CopyToPlayerFleet(s);
        _mainPanel.Show(this.source);
        // Each light mirrors its button, so an arrow is both lit and clickable only when the
        // source can move that way.
        imagePrevUnitLight.enabled = buttonPrevUnit.interactable = s.HasPrev();
        imageNextUnitLight.enabled = buttonNextUnit.interactable = s.HasNext();
        // Picking from a list only applies to units, so the pick button is hidden for bases and
        // skills.
        buttonUnitPick.gameObject.SetActive(s.type == GenericType.Unit);

        // Preview layout depends on type: base skill is 150×150 with the bottom skill icon, a base
        // is 350×350 turned −90° about z, anything else is 225×225 upright.
        if (this.source.type == GenericType.BaseSkill)
        {
            imageSkillIconBottom.enabled = true;
            itemDrag.GetComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
            itemDrag.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
        }
        else if (this.source.type == GenericType.Base)
        {
            imageSkillIconBottom.enabled = false;
            itemDrag.GetComponent<RectTransform>().sizeDelta = new Vector2(350, 350);
            itemDrag.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -90f);
        }
        else
        {
            imageSkillIconBottom.enabled = false;
            itemDrag.GetComponent<RectTransform>().sizeDelta = new Vector2(225, 225);
            itemDrag.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 0);
        }
    }

    public void OnRebuild()
    {
        // Refreshes only the navigation arrows from the panel's own source, without re-copying
        // data or re-laying out the preview.
        imagePrevUnitLight.enabled = buttonPrevUnit.interactable = source.HasPrev();
        imageNextUnitLight.enabled = buttonNextUnit.interactable = source.HasNext();
    }

    void OnClickPrev()
    {
        // Any drag in progress is ended before the item changes, so a dropped preview never
        // belongs to the old item.
        VSFleetMain.instance.panelItem.itemDrag.EndDrop();
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        source.MovePrev();
        // Broadcasting rather than calling OnItemChange directly lets every subscriber, including
        // VSFleetMain's curSource tracker, see the new item.
        VSFleetUIEvent.onItemChange(source);
    }

    void OnClickNext()
    {
        VSFleetMain.instance.panelItem.itemDrag.EndDrop();
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        source.MoveNext();
        VSFleetUIEvent.onItemChange(source);
    }
}
