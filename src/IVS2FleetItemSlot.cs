using UnityEngine;

/// <summary>
/// Slot contract for a VS2GenericSource: read it, take it out, or put one in.
/// </summary>
public interface IVS2FleetItemSlot {
	VS2GenericSource Get();
	void Take();
	void Put(VS2GenericSource partData);
}
