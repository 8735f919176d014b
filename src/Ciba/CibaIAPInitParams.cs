/// <summary>
/// The store's products (consumable ones are bought again and again) and where it reports the results.
/// </summary>
public class CibaIAPInitParams
{
    public string[] productIds;
    public string[] consumableIds;
    public IAPResultDelegate purchaseSucc;
    public IAPResultDelegate purchaseFail;
    public IAPResultDelegate consumeSucc;
    public IAPResultDelegate consumeFail;
}
