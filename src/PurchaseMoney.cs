/// <summary>
/// On success, adds the "amount" parameter (0 when absent) to account money and saves the account.
/// </summary>
public class PurchaseMoney : ShopPurchaseController
{
    public override void OnPurchaseSucc()
    {
        VSWorldData.account.money += param.GetInt("amount", 0);
        VSWorldData.account.Save();
    }


    public override void OnPurchaseFail()
    {
    }
}
