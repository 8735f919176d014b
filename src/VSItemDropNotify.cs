using UnityEngine;

/// <summary>
/// Told where a battle item has just dropped (VSItemDropper.onItemDrop).
/// </summary>
public delegate void VSItemDropNotify(Vector3 worldPosition);
