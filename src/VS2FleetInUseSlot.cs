/*
 * One equipped-item slot in the fleet screen. It owns a child drag button and reacts to fleet-wide
 * drag events by highlighting or dimming itself. It accepts drops from other slots of the same
 * type by moving or swapping items. Every Put or Take writes the change into the player's
 * fleet-in-use data and saves it at once. Clicking the slot broadcasts its type, which other
 * panels use to open detail views.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VS2FleetInUseSlot : MonoBehaviour, IDropHandler, IPointerClickHandler, IVS2FleetItemSlot 
{
    public GenericType type;

    /// <summary>
    /// Selects which unit or custom unit entry this slot shows and writes; the other types ignore
    /// it.
    /// </summary>
    public int slotId;
    
    public GameObject prefabItemDragButton;
    [HideInInspector]
    public VS2FleetItemDragButton itemButton;

    public Image imageType;
	public Image imageDropHighlight;

    /// <summary>
    /// Holds the highlight alpha read in Awake. It is restored at each drag start because the
    /// looping fade lowers it.
    /// </summary>
    float _oldHighlightAlpha;

    void Awake()
    {
        // The drag button is created and bound to this slot in Awake, so itemButton exists before
        // Start or any drag event uses it.
        var go = GameObject.Instantiate(prefabItemDragButton) as GameObject;
        go.transform.SetParent(transform);
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
        itemButton = go.GetComponent<VS2FleetItemDragButton>();
        itemButton.Init(this);

		imageDropHighlight.enabled = false;
        _oldHighlightAlpha = imageDropHighlight.color.a;
    }

	void Start()
	{
		// The icon sprite is loaded by the enum name, e.g. type Turret loads
		// "GUI/TypeIcon/Turret".
		imageType.sprite = Resources.Load<Sprite>("GUI/TypeIcon/" + type.ToString());

		switch (type)
		{
		case GenericType.Base:
			itemButton.Show(VS2GenericSourceList.GetBase());
			break;
		case GenericType.BaseSkill:
			itemButton.Show(VS2GenericSourceList.GetSkillInUse());
			break;
		case GenericType.Turret:
			itemButton.Show(VS2GenericSourceList.GetTurretInUse());
			break;
		case GenericType.Unit:
			itemButton.Show(VS2GenericSourceList.GetUnitInUse(slotId));
			break;
		case GenericType.CustomUnit:
			itemButton.Show(VS2GenericSourceList.GetCustomInUse(slotId));
			break;
		}
	}

    public void OnBeginDrag(VS2GenericSource source)
    {
        // Only slots of the dragged item's type that don't already hold it light up; the rest drop
        // to half alpha.
        if(source.type == type && source != itemButton.source)
        {
            imageDropHighlight.enabled = true;
            transform.DOScale(1.15f, 0.25F);
            imageDropHighlight.color = CibaColor.Alpha(imageDropHighlight.color, _oldHighlightAlpha);
            // Loops the fade between the stored alpha and 0.1 forever, independent of time scale,
            // until OnEndDrag kills it.
            imageDropHighlight.DOFade(0.1f, 0.7f).SetUpdate(true).SetLoops(-1, LoopType.Yoyo).SetDelay(0.2f);
            GetComponent<CanvasGroup>().alpha = 1;
            // An empty button is hidden during the drag so only the highlight shows.
            if(itemButton.isEmpty)
            {
                itemButton.GetComponent<CanvasGroup>().alpha = 0.0f;
            }
        }
        else
        {
            imageDropHighlight.enabled = false;
            GetComponent<CanvasGroup>().alpha = 0.5f;
        }
    }

    public void OnEndDrag(VS2GenericSource source)
    {
        itemButton.GetComponent<CanvasGroup>().alpha = 1.0f;
        transform.DOScale(1.0f, 0.25F);
        imageDropHighlight.DOKill(false);
        imageDropHighlight.enabled = false;
        GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// Subscribing in OnEnable means inactive slots take no part in drag highlighting.
    /// </summary>
    void OnEnable()
    {
        VS2FleetUIEvent.onBeginDrag += OnBeginDrag;
        VS2FleetUIEvent.onEndDrag += OnEndDrag;
    }

    void OnDisable()
    {
        VS2FleetUIEvent.onBeginDrag -= OnBeginDrag;
        VS2FleetUIEvent.onEndDrag -= OnEndDrag;
    }

    public void Refresh()
    {
        itemButton.Refresh();
    }

    public void OnDrop(PointerEventData eventData)
    {
        var itemButton2 = eventData.pointerDrag.GetComponent<VS2FleetItemDragButton>();
        if (itemButton2 == null)
            return;
        if (itemButton2.inDragging == false)
            return;
        // Drops are ignored unless they come from a button that is mid-drag, belongs to another
        // slot and carries this slot's type.
        if (itemButton2 == itemButton)
            return;
        if (itemButton2.source.type != type)
            return;

        itemButton2.Drop();
        var sourceFrom = itemButton2.itemSlot.Get();
        if (itemButton.source.isEmpty)
        {
            // 不交换，直接移动
            Put(sourceFrom);
            itemButton2.itemSlot.Take();
        }
        else
        {
            // 交换物品
            var sourceTo = itemButton.source;
            Put(sourceFrom);
            itemButton2.itemSlot.Put(sourceTo);
        }

        // Sound
        VSAudioPlayer.PlayOneShot(VSAudio.UIUnitUse, 1.0f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Sound
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1.0f);

        // Broadcasts the type; the base info panel opens its view when this is Base.
        VS2FleetUIEvent.ChangeItemType(type);
    }


    public void Take()
    {
        itemButton.ShowEmpty();

        // Base has no case here, so Take and Put for it only change the button and save.
        switch (type)
        {
            case GenericType.BaseSkill:
                VS2FleetMain.instance.playerData.fleetInUse.SetSkillInUse(string.Empty);
                break;
            case GenericType.Turret:
                VS2FleetMain.instance.playerData.fleetInUse.SetTurretInUse(string.Empty);
                break;
            case GenericType.Unit:
                VS2FleetMain.instance.playerData.fleetInUse.SetUnitInUse(string.Empty, slotId);
                break;
            case GenericType.CustomUnit:
                // Custom units are stored by numeric id, with 0 for an empty slot, while the other
                // types use names and an empty string.
                VS2FleetMain.instance.playerData.fleetInUse.SetCustomUnitInUse(0, slotId);
                break;
        }
        VS2FleetMain.instance.playerData.fleetInUse.Save();
    }

    public void Put(VS2GenericSource source)
    {
        itemButton.Show(source);

        switch (type)
        {
            case GenericType.BaseSkill:
                VS2FleetMain.instance.playerData.fleetInUse.SetSkillInUse(source.name);
                break;
            case GenericType.Turret:
                VS2FleetMain.instance.playerData.fleetInUse.SetTurretInUse(source.name);
                break;
            case GenericType.Unit:
                VS2FleetMain.instance.playerData.fleetInUse.SetUnitInUse(source.name, slotId);
                break;
            case GenericType.CustomUnit:
                VS2FleetMain.instance.playerData.fleetInUse.SetCustomUnitInUse(source.id, slotId);
                break;
        }
        VS2FleetMain.instance.playerData.fleetInUse.Save();
    }

    public VS2GenericSource Get()
    {
        return itemButton.source;
    }
}
