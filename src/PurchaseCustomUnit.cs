/// <summary>
/// On success, creates one custom unit named by the "unitName" parameter; failure does nothing.
/// </summary>
public class PurchaseCustomUnit : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        CustomUnitTemplateDefine.CreateUnit(param.GetStr("unitName", string.Empty));
    }

    public override void OnPurchaseFail()
    {
    }
}
