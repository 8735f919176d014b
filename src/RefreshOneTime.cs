/*
 * Makes an item buyable once. After any recorded purchase (boughtCount above 0), it shows the
 * localized "Bought" label, is disabled, and fails the ready check with that text. The base
 * purchase handler still counts and saves each purchase, and that count turns on these checks.
 */
using System;

public class RefreshOneTime : ShopRefreshController
{
    public override string GetStateDesc()
    {
        if (dataShop.boughtCount > 0)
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
        if (dataShop.boughtCount > 0)
        {
            return false;
        }
        return true;
    }

    public override bool IsReady(out string errorMsg)
    {
        if (dataShop.boughtCount > 0)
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
