/// <summary>
/// Base for reward handlers. Init stores the parameters, item info and saved record; subclasses
/// must grant the reward on success, and failure does nothing by default.
/// </summary>
public abstract class ShopPurchaseController {
    protected InfoControllerParam param;
    protected InfoShop infoShop;
    protected DataShopRecord dataShop;

    public void Init(InfoControllerParam p, InfoShop infoShop, DataShopRecord dataShop)
    {
        this.param = p;
        this.infoShop = infoShop;
        this.dataShop = dataShop;
    }

    public abstract void OnPurchaseSucc();

    public virtual void OnPurchaseFail()
    {
    }
}
