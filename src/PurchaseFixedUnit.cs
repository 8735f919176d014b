/// <summary>
/// Grants nothing on success or failure, since both handlers are empty.
/// </summary>
public class PurchaseFixedUnit : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {

    }

    public override void OnPurchaseFail()
    {
    }
}
