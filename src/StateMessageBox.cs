/*
 * Delegates for creating a custom unit by id, way and y offset, and for reporting a created unit.
 */
using UnityEngine;

public delegate CustomUnit VS2CreateCustomUnitDelegate(int customUnitId, int way, float yOffset);
public delegate void VS2UnitCreatedDelegate(Unit unit, int way);
