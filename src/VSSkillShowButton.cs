/*
 * Draggable skill icon on the selection screen. Init subscribes to onSkillChange and records the
 * drag root and the original parent and position. Each change stores skillName and reloads the
 * icon. A drag is allowed only while viewing player 0, for an owned skill that is not already in
 * use. Otherwise the drag is cancelled and a pointer-down plays an error sound. While dragging,
 * the icon moves under uiRoot, follows the pointer and stays clamped inside the root. EndDrop puts
 * it back and reports to the fleet info panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VSSkillShowButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IEventSystemHandler
{
    public Image imageIcon;
    public Image imageHighlight;
    public Image imageLight;

    [HideInInspector]
    public string skillName;

    float value;
    Transform uiRoot;
    Transform orignParent;
    Vector2 orignLocalPos;

    public void Init(Transform uiRoot)
    {
        VSFleetUIEvent.onSkillChange += OnSkillChange;
        this.uiRoot = uiRoot;
        orignParent = transform.parent;
        orignLocalPos = transform.localPosition;
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onSkillChange -= OnSkillChange;
    }

    void _SetState()
    {
        string iconPath = "GUI/SkillIcon/" + skillName;
        // Resources.Load returns null when no sprite exists at the path, which leaves the icon
        // blank.
        imageIcon.sprite = Resources.Load<Sprite>(iconPath);
    }

    public void OnSkillChange(string name)
    {
        skillName = name;
        _SetState();
    }

    public void OnDrag(PointerEventData data)
    {
        if (!VSFleetUIEvent.curIsPlayer0)
        {
            data.dragging = false;
            return;
        }
        if (VSWorldData.fleet.skillInUse == skillName)
        {
            data.dragging = false;
            return;
        }
        if (!VSWorldData.fleet.HasSkill(skillName))
        {
            data.dragging = false;
            return;
        }

        RectTransform rect = GetComponent<RectTransform>();
        // The pointer's movement since the last event is added to the local position, then the
        // result is clamped to the root's bounds.
        rect.localPosition += (Vector3)data.delta;
        transform.SetAsLastSibling();
        _ClampToWindow();
    }

    /// <summary>
    /// These are the same three checks as OnBeginDrag, so EndDrop only runs for a drag that was
    /// allowed to start.
    /// </summary>
    public void OnEndDrag(PointerEventData data)
    {
        if (!VSFleetUIEvent.curIsPlayer0)
            return;
        if (VSWorldData.fleet.skillInUse == skillName)
            return;
        if (!VSWorldData.fleet.HasSkill(skillName))
            return;

        EndDrop();
    }

    public void EndDrop()
    {
        transform.SetParent(orignParent);
        transform.localPosition = orignLocalPos;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        VSMissionPrepareMain.instance.panelFleetInfo.EndDrag(VSFleetInfo.ItemType.Skill);
        VSAudioPlayer.PlayOneShot(VSAudio.UIUnitUse, 1f);
    }

    public void OnBeginDrag(PointerEventData data)
    {
        if (!VSFleetUIEvent.curIsPlayer0)
        {
            data.dragging = false;
            return;
        }
        if (VSWorldData.fleet.skillInUse == skillName)
        {
            data.dragging = false;
            return;
        }
        if (!VSWorldData.fleet.HasSkill(skillName))
        {
            data.dragging = false;
            return;
        }

        // Reparenting to uiRoot and moving to the last sibling draws the icon above the rest of
        // the UI and puts it in the root's space, which _ClampToWindow relies on.
        transform.SetParent(uiRoot);
        transform.SetAsLastSibling();
        // Turning off raycast blocking lets pointer events reach whatever lies under the dragged
        // icon. This needs a CanvasGroup on the same object.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        VSMissionPrepareMain.instance.panelFleetInfo.StartDrag(VSFleetInfo.ItemType.Skill);
    }

    public void OnPointerUp(PointerEventData data)
    {
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (!VSFleetUIEvent.curIsPlayer0)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError, 1f);
            return;
        }
        if (VSWorldData.fleet.skillInUse == skillName)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError, 1f);
            return;
        }
        if (!VSWorldData.fleet.HasSkill(skillName))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError, 1f);
            return;
        }

        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1f);
    }

    void _OnUpdate(float v)
    {
        value = v;
        imageHighlight.color = VSUtils.Alpha(imageHighlight.color, v);
    }

    /// <summary>
    /// The allowed local range runs from the root's rect min minus the icon's rect min to the
    /// root's rect max minus the icon's rect max. For example, with a root spanning x from -500 to
    /// 500 and an icon from -50 to 50, x is clamped to between -450 and 450.
    /// </summary>
    void _ClampToWindow()
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 pos = rect.localPosition;

        Vector3 minPos = uiRoot.GetComponent<RectTransform>().rect.min - rect.rect.min;
        Vector3 maxPos = uiRoot.GetComponent<RectTransform>().rect.max - rect.rect.max;

        pos.x = Mathf.Clamp(rect.localPosition.x, minPos.x, maxPos.x);
        pos.y = Mathf.Clamp(rect.localPosition.y, minPos.y, maxPos.y);

        rect.localPosition = pos;
    }
}
