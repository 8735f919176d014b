/*
 * Wraps one configured shop item. The constructor loads its saved record and builds one refresh
 * controller and a list of purchase controllers from type names. PurharseCheck asks the refresh
 * controller and the account whether buying is allowed. Purchase then charges money or bills,
 * starts a store purchase, or plays a reward video. On success the refresh controller runs first,
 * then each purchase controller in order; failures reach only the purchase controllers.
 */
using System;
using UnityEngine;

public class Shop
{
    public DataShopRecord dataShop;
    public InfoShop infoShop;
    ShopRefreshController refreshController;
    ShopPurchaseController[] purchaseControllers;

    /// <summary>
    /// Any construction failure clears this flag. ShopMain keeps only valid shops, so each listed
    /// shop has a refresh controller and a full purchase list.
    /// </summary>
    public bool valid = true;

    public Shop(InfoShop infoShop)
    {
        this.infoShop = infoShop;
        dataShop = VSWorldData.shopList.Get(infoShop.name);

        // With no refresh controller configured, the item cannot be checked or sold, so
        // construction stops here.
        if(infoShop.infoRefreshController == null || infoShop.infoRefreshController.name == string.Empty)
        {
            valid = false;
            return;
        }

        try
        {
            // An unknown type name makes Type.GetType return null and CreateInstance throw, and a
            // wrong base type fails the cast. Both cases land in the catch.
            refreshController = (ShopRefreshController)Activator.CreateInstance(Type.GetType(infoShop.infoRefreshController.name));
            refreshController.Init(infoShop.infoRefreshController, infoShop, dataShop);
        }
        catch(Exception e)
        {
            valid = false;
            refreshController = null;
            Debug.LogError("Shop: create ShopRefreshController fail: " + infoShop.name + "\n" + e.Message);
        }

        if(infoShop.infoPurchaseControllers.Length > 0)
        {
            purchaseControllers = new ShopPurchaseController[infoShop.infoPurchaseControllers.Length];
            // A failing entry leaves a null slot, but the loop goes on, so every bad entry is
            // logged.
            for(int i=0; i<infoShop.infoPurchaseControllers.Length; i++)
            {
                try
                {
                    purchaseControllers[i] = (ShopPurchaseController)Activator.CreateInstance(Type.GetType(infoShop.infoPurchaseControllers[i].name));
                    purchaseControllers[i].Init(infoShop.infoPurchaseControllers[i], infoShop, dataShop);
                }
                catch(Exception e)
                {
                    valid = false;
                    purchaseControllers[i] = null;
                    Debug.LogError("Shop: create ShopPurchaseController fail: " + infoShop.name + "\n" + e.Message);
                }
            }
        }
        else
        {
            // An item with no purchase controllers would grant nothing, so it is invalid too.
            valid = false;
        }
    }

    public bool PurharseCheck(out string errorMsg)
    {
        errorMsg = string.Empty;
        if (refreshController == null)
        {
            return false;
        }

        if (!refreshController.IsReady(out errorMsg))
        {
            return false;
        }

        // Only Money and Bill costs are checked against the account. IAP and video costs pass once
        // the refresh controller agrees.
        CostType costType = infoShop.costType;
        int amount = infoShop.price;
        if (costType == CostType.Money)
        {
            if (!VSWorldData.account.CheckCost(AccountType.Money, amount))
            {
                errorMsg = CibaLocalization.GetUI("NoEnoughMoney");
                return false;
            }
        }
        else if(costType == CostType.Bill)
        {
            if (!VSWorldData.account.CheckCost(AccountType.Bill, amount))
            {
                errorMsg = CibaLocalization.GetUI("NoEnoughBill");
                return false;
            }
        }

        errorMsg = string.Empty;
        return true;
    }

    /// <summary>
    /// Does not call PurharseCheck itself. For Money and Bill, the result of Cost still decides
    /// success or failure.
    /// </summary>
    public void Purchase()
    {
        CostType costType = infoShop.costType;
        int amount = infoShop.price;
        if (costType == CostType.Money)
        {
            if (VSWorldData.account.Cost(AccountType.Money, amount, true))
            {
                // The refresh controller runs before the rewards, for example spending a
                // RefreshCountRecover use and saving the shop list.
                refreshController.OnPurchaseSucc();
                for (int i = 0; i < purchaseControllers.Length; i++)
                {
                    purchaseControllers[i].OnPurchaseSucc();
                }
            }
            else
            {
                // A failed charge leaves the refresh controller untouched, so no use or purchase
                // count is spent.
                for (int i = 0; i < purchaseControllers.Length; i++)
                {
                    purchaseControllers[i].OnPurchaseFail();
                }
            }
        }
        else if (costType == CostType.Bill)
        {
            if (VSWorldData.account.Cost(AccountType.Bill, amount, true))
            {
                refreshController.OnPurchaseSucc();
                for (int i = 0; i < purchaseControllers.Length; i++)
                {
                    purchaseControllers[i].OnPurchaseSucc();
                }
            }
            else
            {
                for (int i = 0; i < purchaseControllers.Length; i++)
                {
                    purchaseControllers[i].OnPurchaseFail();
                }
            }
        }
        else if(costType == CostType.IAP || costType == CostType.IAPConsume)
        {
            // Only starts the store flow. The result comes back later through ShopMain's callbacks
            // into the OnProduct methods below.
            string productId = infoShop.productId;
            CibaAppTool.IAPPurchase(productId);
        }
        else if(costType == CostType.VideoReward)
        {
            if (!VSWorldData.info.isVip)
            {
                // OnVideoReward is registered as the reward callback before the video is shown.
                CibaAppTool.AutoAdsInit(OnVideoReward, null, null, null);
                CibaAppTool.AutoAdsShowVideo();
            }
            else
            {
                //直接领取
                refreshController.OnPurchaseSucc();
                for (int i = 0; i < purchaseControllers.Length; i++)
                {
                    purchaseControllers[i].OnPurchaseSucc();
                }
            }
        }
    }

    /// <summary>
    /// Ignores both arguments and grants the item as a normal success.
    /// </summary>
    public void OnVideoReward(string type, int amount)
    {
        refreshController.OnPurchaseSucc();
        for (int i = 0; i < purchaseControllers.Length; i++)
        {
            purchaseControllers[i].OnPurchaseSucc();
        }
    }

    public void OnProductPaySucc(string productName)
    {
        // ShopMain sends every store result to every shop, so both the cost type and the product
        // id must match. IAP and IAPConsume items answer different callbacks.
        if(infoShop.costType == CostType.IAP && productName == infoShop.productId)
        {
            refreshController.OnPurchaseSucc();
            for (int i = 0; i < purchaseControllers.Length; i++)
            {
                purchaseControllers[i].OnPurchaseSucc();
            }
        }
    }

    public void OnProductConsumeSucc(string productName)
    {
        if (infoShop.costType == CostType.IAPConsume && productName == infoShop.productId)
        {
            refreshController.OnPurchaseSucc();
            for (int i = 0; i < purchaseControllers.Length; i++)
            {
                purchaseControllers[i].OnPurchaseSucc();
            }
        }
    }

    public void OnProductPayFail(string productName)
    {
        if (infoShop.costType == CostType.IAP && productName == infoShop.productId)
        {
            for (int i = 0; i < purchaseControllers.Length; i++)
            {
                purchaseControllers[i].OnPurchaseFail();
            }
        }
    }

    public void OnProductConsumeFail(string productName)
    {
        if (infoShop.costType == CostType.IAPConsume && productName == infoShop.productId)
        {
            for (int i = 0; i < purchaseControllers.Length; i++)
            {
                purchaseControllers[i].OnPurchaseFail();
            }
        }
    }

    public void OnViedoReward(string productName)
    {
        if (infoShop.costType == CostType.IAPConsume && productName == infoShop.productId)
        {
            for (int i = 0; i < purchaseControllers.Length; i++)
            {
                purchaseControllers[i].OnPurchaseFail();
            }
        }
    }

    public void OnTimeUpdate(DateTime timeNow)
    {
        // There is no null check here. Shops kept by ShopMain always have a refresh controller.
        refreshController.OnTimeUpdate(timeNow);
    }

    public bool IsRecommmend()
    {
        return infoShop.isRecommend;
    }

    public bool IsShow()
    {
        // Without a refresh controller, the getters below report the item as hidden, without text,
        // and disabled.
        if (refreshController == null) { return false; }
        return refreshController.IsShow();
    }

    public string GetStateDesc()
    {
        if (refreshController == null) { return string.Empty; }
        return refreshController.GetStateDesc();
    }

    public string GetCornerMark()
    {
        if (refreshController == null) { return string.Empty; }
        return refreshController.GetCornerMark();
    }

    public bool IsEnable()
    {
        if (refreshController == null) { return false; }
        return refreshController.IsEnable();
    }

    public string GetButtonTitle()
    {
        if(infoShop.costType == CostType.VideoReward)
        {
            // VIP players skip the video in Purchase, so the button offers "Get" instead of asking
            // them to watch.
            if (VSWorldData.info.isVip)
            {
                return CibaLocalization.Get(5, "Default", "Get");
            }
            return CibaLocalization.Get(5, "Default", "ViewViedo");
        }
        return CibaLocalization.Get(5, "Default", "Buy");
    }
}
