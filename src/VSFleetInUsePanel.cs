using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loadout slots of the fleet screen: four unit slots, the skill and the turret. Init shows the
/// loadout in use; an item of the player's fleet dropped on a slot of its type is equipped there
/// (a unit already in another slot swaps places) and the loadout is saved.
/// </summary>
public class VSFleetInUsePanel : MonoBehaviour
{
    public RectTransform[] unitSlots;
    public Text[] textUnits;
    public RectTransform skillSlot;
    public Text textSkill;
    public RectTransform turretSlot;
    public Text textTurret;

    public void Init()
    {
        Refresh();
    }

    public void Refresh()
    {
        VSPlayerFleetInUseData inUse = VSWorldData.fleetInUse;
        for (int i = 0; i < textUnits.Length && i < inUse.unitInUse.Count; ++i)
        {
            textUnits[i].text = _Name("Unit", inUse.unitInUse[i]);
        }
        if (textSkill != null) textSkill.text = _Name("Skill", inUse.skillInUse);
        if (textTurret != null) textTurret.text = _Name("Unit", inUse.turretInUse);
    }

    static string _Name(string category, string name)
    {
        return name == string.Empty ? string.Empty : CibaLocalization.GetCore(category, name);
    }

    static bool _Over(RectTransform slot, Vector2 screenPos)
    {
        if (slot == null) return false;
        Vector2 local;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(slot, screenPos, null, out local);
        Rect r = slot.rect;
        return local.x >= r.min.x && local.x <= r.max.x && local.y >= r.min.y && local.y <= r.max.y;
    }

    /// <summary>
    /// Equips the source on the slot under screenPos; false when there is none for its type.
    /// </summary>
    public bool Drop(Vector2 screenPos, VSGenericSource source)
    {
        VSPlayerFleetInUseData inUse = VSWorldData.fleetInUse;
        string name = source.genericName;
        bool done = false;
        switch (source.type)
        {
            case GenericType.Unit:
                if (VSWorldData.fleet.GetUnitInfo(name) == null) return false;
                for (int i = 0; i < unitSlots.Length && i < inUse.unitInUse.Count; ++i)
                {
                    if (_Over(unitSlots[i], screenPos))
                    {
                        int old = inUse.unitInUse.IndexOf(name);
                        if (old >= 0)
                        {
                            inUse.SetUnitInUse(inUse.unitInUse[i], old);
                        }
                        inUse.SetUnitInUse(name, i);
                        done = true;
                        break;
                    }
                }
                break;
            case GenericType.BaseSkill:
                if (VSWorldData.fleet.HasSkill(name) && _Over(skillSlot, screenPos))
                {
                    inUse.SetSkillInUse(name);
                    done = true;
                }
                break;
            case GenericType.Turret:
                if (VSWorldData.fleet.HasTurret(name) && _Over(turretSlot, screenPos))
                {
                    inUse.SetTurretInUse(name);
                    done = true;
                }
                break;
        }
        if (done)
        {
            inUse.Save();
            VSAudioPlayer.PlayOneShot(VSAudio.UIUnitUse);
            Refresh();
        }
        return done;
    }
}
