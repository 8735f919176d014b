/*
 * Base for the rule that decides whether an item is shown, enabled and buyable. It can add status
 * and corner texts and receives a per-second time hook. By default everything is allowed and the
 * texts are blank.
 */
using System;

public abstract class ShopRefreshController {
    protected InfoControllerParam param;
    protected InfoShop infoShop;
    protected DataShopRecord dataShop;

    public virtual void Init(InfoControllerParam p, InfoShop infoShop, DataShopRecord dataShop)
    {
        this.param = p;
        this.infoShop = infoShop;
        this.dataShop = dataShop;
    }

    public virtual string GetStateDesc()
    {
        return string.Empty;
    }

    public virtual string GetCornerMark()
    {
        return string.Empty;
    }

    public virtual bool IsShow()
    {
        return true;
    }
    
    public virtual bool IsEnable()
    {
        return true;
    }

    public virtual bool IsReady(out string errorMsg)
    {
        errorMsg = string.Empty;
        return true;
    }

    public virtual void OnTimeUpdate(DateTime timeNow)
    {
    }

    /// <summary>
    /// Counts the purchase in the shared record and saves the whole shop list. Overrides should
    /// call this so the count and any fields they set are stored.
    /// </summary>
    public virtual void OnPurchaseSucc()
    {
        dataShop.boughtCount += 1;
        VSWorldData.shopList.Save();
    }
}
