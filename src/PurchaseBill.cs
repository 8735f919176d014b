/// <summary>
/// On success, adds the "amount" and "add" parameters (each 0 when absent) to the account bill and
/// saves the account.
/// </summary>
public class PurchaseBill : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        VSWorldData.account.bill += param.GetInt("amount", 0)+ param.GetInt("add", 0);
        VSWorldData.account.Save();
    }

    public override void OnPurchaseFail()
    {
    }
}
