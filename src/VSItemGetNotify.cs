/// <summary>
/// Told the type of a battle item the player has just picked up (VSItemDropper.onItemGet).
/// </summary>
public delegate void VSItemGetNotify(VSItemType type);
