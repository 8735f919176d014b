using UnityEngine;

/// <summary>
/// Base of a part's working component (MainFrame, Weapon, ShieldGen, Armor, Extend). Part.partImp
/// points at it; the implementations are reached by down-casting and by the MC_* messages that
/// Part and AssembleUnit send (MC_CalAttributeAtPart, MC_CalAttributeAtUnit, MC_WriteInfoText).
/// </summary>
public abstract class PartImp : MonoBehaviour
{
}
