/// <summary>
/// Keeps every base refresh behaviour, so the item is always shown, enabled and ready.
/// </summary>
public class RefreshNormal : ShopRefreshController {
}
