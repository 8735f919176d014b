/*
 * Holds the global list of sellable shops and connects them to store results and timed updates.
 * Init builds a Shop for each configured item and keeps the valid ones. It then registers four
 * store callbacks, and each one hands the product name to every shop so the matching one can
 * react. Update drives timed refreshes about once per second of real time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopMain {
    public static List<Shop> shopList = new List<Shop>();

    public static void Init()
    {
        InfoShop.Init();
        // Clearing first lets Init run again without duplicating shops.
        shopList.Clear();
        foreach(InfoShop infoShop in InfoShop.shopList)
        {
            Shop shop = new Shop(infoShop);
            if (shop.valid)
            {
                shopList.Add(shop);
            }
        }
        
        CibaAppTool.AutoAdsInit(null, null, null, null);
        CibaAppTool.IAPInit(InfoShop.shopProduct.productId, InfoShop.shopProduct.productCosumeId, OnPurchaseSucc, OnPurchaseFail, OnConsumeSucc, OnConsumeFail);
    }

    public static void OnPurchaseFail(string productName)
    {
        shopList.ForEach((s) =>
        {
            s.OnProductPayFail(productName);
        });
    }

    public static void OnPurchaseSucc(string productName)
    {
        shopList.ForEach((s) =>
        {
            s.OnProductPaySucc(productName);
        });
    }

    public static void OnConsumeSucc(string productName)
    {
        shopList.ForEach((s) =>
        {
            s.OnProductConsumeSucc(productName);
        });
    }

    public static void OnConsumeFail(string productName)
    {
        shopList.ForEach((s) =>
        {
            s.OnProductConsumeFail(productName);
        });
    }

    private static float _timer = 0f;
    public static void Update()
    {
        if (CibaNetworkTime.isStateOK)
        {
            _timer += Time.unscaledDeltaTime;
            // Unscaled time keeps counting while the game is paused or slowed. Resetting to zero
            // drops the overshoot, so ticks come slightly more than a second apart.
            if (_timer > 1f)
            {
                _timer = 0f;
                shopList.ForEach((s) =>
                {
                    s.OnTimeUpdate(CibaNetworkTime.time);
                });
            }
        }
    }
}
