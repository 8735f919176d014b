/// <summary>
/// Adds the "amount" parameter to fuel, caps the result at maxFuel, then saves.
/// </summary>
public class PurchaseFuel : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        VSWorldData.info.fuel += param.GetInt("amount", 0);
        // Example: fuel 35 plus amount 10 with maxFuel 40 gives 45, which is cut back to 40.
        if(VSWorldData.info.fuel > VSWorldData.info.maxFuel)
        {
            VSWorldData.info.fuel = VSWorldData.info.maxFuel;
        }
        VSWorldData.info.Save();
    }

    public override void OnPurchaseFail()
    {
    }
}
