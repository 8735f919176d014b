using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The item shown in a VS2 loadout slot, which the player drags onto another slot of the same type.
/// While dragged it follows the pointer and lets drops through to the slot under it; the target
/// slot calls Drop before it moves or swaps the items, and a drag that ends elsewhere snaps back.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class VS2FleetItemDragButton : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image imageIcon;
    public Text textName;
    public Text textLevel;

    [HideInInspector]
    public IVS2FleetItemSlot itemSlot;
    [HideInInspector]
    public VS2GenericSource source;
    [HideInInspector]
    public bool inDragging;

    public bool isEmpty
    {
        get { return source == null || source.isEmpty; }
    }

    Transform _slotTransform;

    public void Init(IVS2FleetItemSlot slot)
    {
        itemSlot = slot;
        _slotTransform = transform.parent;
    }

    public void Show(VS2GenericSource s)
    {
        source = s;
        Refresh();
    }

    public void ShowEmpty()
    {
        VS2GenericSource empty = new VS2GenericSource();
        empty.type = source != null ? source.type : GenericType.Unit;
        empty.isEmpty = true;
        Show(empty);
    }

    /// <summary>
    /// Redraws from the source, whose level is read live.
    /// </summary>
    public void Refresh()
    {
        if (isEmpty)
        {
            if (imageIcon != null) imageIcon.enabled = false;
            if (textName != null) textName.text = string.Empty;
            if (textLevel != null) textLevel.text = string.Empty;
            return;
        }
        if (imageIcon != null)
        {
            imageIcon.enabled = true;
            string dir = "GUI/UnitIcon/";
            if (source.type == GenericType.BaseSkill) dir = "GUI/SkillIcon/";
            else if (source.type == GenericType.Turret) dir = "GUI/TurretIcon/";
            else if (source.type == GenericType.CustomUnit) dir = "GUI/CustomUnitIcon/";
            imageIcon.sprite = Resources.Load<Sprite>(dir + source.genericName);
        }
        if (textName != null)
        {
            textName.text = source.type == GenericType.BaseSkill
                ? CibaLocalization.GetCore("Skill", source.genericName)
                : CibaLocalization.GetCore("Unit", source.genericName);
        }
        if (textLevel != null)
        {
            textLevel.text = "Lv." + source.levelBase;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isEmpty || source.type == GenericType.Base) return;
        inDragging = true;
        _slotTransform = transform.parent;
        // Drawn above the other slots and invisible to raycasts, so the slot under it gets OnDrop.
        transform.SetParent(VS2FleetMain.instance.transform);
        transform.SetAsLastSibling();
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        if (VS2FleetUIEvent.onBeginDrag != null)
        {
            VS2FleetUIEvent.onBeginDrag(source);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!inDragging) return;
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!inDragging) return;
        Drop();
    }

    /// <summary>
    /// Ends the drag: back into its slot, and the slots stop highlighting.
    /// </summary>
    public void Drop()
    {
        inDragging = false;
        transform.SetParent(_slotTransform);
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.one;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        if (VS2FleetUIEvent.onEndDrag != null)
        {
            VS2FleetUIEvent.onEndDrag(source);
        }
    }
}
