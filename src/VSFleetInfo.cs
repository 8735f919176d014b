using UnityEngine;

/// <summary>
/// Fleet panel of the old mission-prepare screen: the slot frame sprites, and the drop highlight of
/// the slots of the item type being dragged.
/// </summary>
public class VSFleetInfo : MonoBehaviour
{
    public enum ItemType
    {
        Unit,
        Skill,
        Turret,
        Base,
    }

    public Sprite spriteSlotFrame2Active;
    public Sprite spriteSlotFrame2Normal;

    /// <summary>
    /// Drop highlights, one per ItemType.
    /// </summary>
    public GameObject[] dropHighlights;

    public void StartDrag(ItemType t)
    {
        _SetHighlight(t, true);
    }

    public void EndDrag(ItemType t)
    {
        _SetHighlight(t, false);
    }

    void _SetHighlight(ItemType t, bool on)
    {
        int i = (int)t;
        if (dropHighlights != null && i < dropHighlights.Length && dropHighlights[i] != null)
        {
            dropHighlights[i].SetActive(on);
        }
    }
}
