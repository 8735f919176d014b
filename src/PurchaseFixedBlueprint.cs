/// <summary>
/// On success, adds the "amount" parameter under the "unitName" key to VSWorldData.reserach and
/// saves it; failure does nothing.
/// </summary>
public class PurchaseFixedBlueprint : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        VSWorldData.reserach.Add(param.GetStr("unitName", string.Empty), param.GetInt("amount", 0));
        VSWorldData.reserach.Save();
    }

    public override void OnPurchaseFail()
    {
    }
}
