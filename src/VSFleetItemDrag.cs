using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag handle of the fleet carousel: the shown item of the player's fleet can be dragged onto a
/// loadout slot of VSFleetInUsePanel. While dragged it is drawn under uiRoot; EndDrop puts it back,
/// and is also called to end a drag still in progress before a screen change or dialog.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class VSFleetItemDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Transform _uiRoot;
    VSGenericSource _source;
    Transform _orignParent;
    Vector3 _orignLocalPos;
    bool _inDrag;

    public void Init(Transform uiRoot, VSGenericSource source)
    {
        _uiRoot = uiRoot;
        _source = source;
        _orignParent = transform.parent;
        _orignLocalPos = transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData data)
    {
        if (!_source.isFromPlayerFleet || _source.type == GenericType.Base)
        {
            data.dragging = false;
            return;
        }
        _inDrag = true;
        transform.SetParent(_uiRoot);
        transform.SetAsLastSibling();
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData data)
    {
        if (!_inDrag) return;
        transform.position = data.position;
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (!_inDrag) return;
        VSFleetMain.instance.panelInUse.Drop(data.position, _source);
        EndDrop();
    }

    public void EndDrop()
    {
        if (!_inDrag) return;
        _inDrag = false;
        transform.SetParent(_orignParent);
        transform.localPosition = _orignLocalPos;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
}
