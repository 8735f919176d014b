/*
 * Ties availability to the player's VIP flag, not to this item's purchase count. Once isVip is
 * set, the item is labelled "Bought", disabled, and refused with that text. Purchases still go
 * through the base handler, which counts them and saves the shop list.
 */
using System;

public class RefreshVip : ShopRefreshController
{
    public override string GetStateDesc()
    {
        if (VSWorldData.info.isVip)
        {
            return CibaLocalization.Get(5, "Default", "Bought");
        }
        return string.Empty;
    }

    public override bool IsShow()
    {
        return true;
    }

    public override bool IsEnable()
    {
        if (VSWorldData.info.isVip)
        {
            return false;
        }
        return true;
    }

    public override bool IsReady(out string errorMsg)
    {
        if (VSWorldData.info.isVip)
        {
            errorMsg = CibaLocalization.Get(5, "Default", "Bought");
            return false;
        }

        errorMsg = string.Empty;
        return true;
    }

    public override void OnTimeUpdate(DateTime time)
    {
    }

    public override void OnPurchaseSucc()
    {
        base.OnPurchaseSucc();
    }
}
