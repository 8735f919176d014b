// Stand-in for the app store behind ICibaIAP (no store SDK is part of the project): every purchase is answered
// unpaid (the failure callback), and a restore finds nothing. Only a test may make the next purchase pay, by
// calling PayNextPurchaseForTest; nothing else sets it.
using UnityEngine;

public class StoreStandIn : ICibaIAP
{
    static bool _payNext;

    CibaIAPInitParams _params;

    /// <summary>
    /// For tests only: the next purchase is paid.
    /// </summary>
    public static void PayNextPurchaseForTest()
    {
        _payNext = true;
    }

    public void Init(CibaChlCfg cfg, CibaIAPInitParams p)
    {
        _params = p;
        Debug.Log("Store: init (" + cfg.channel + "), " + (p.productIds == null ? 0 : p.productIds.Length) + " products");
    }

    public void Free()
    {
        Debug.Log("Store: free");
    }

    public void Purchase(string id)
    {
        if (_payNext)
        {
            _payNext = false;
            Debug.Log("Store: purchase " + id + " paid (test)");
            if (_params.purchaseSucc != null)
                _params.purchaseSucc(id);
            return;
        }
        Debug.Log("Store: purchase " + id + " not paid");
        if (_params.purchaseFail != null)
            _params.purchaseFail(id);
    }

    /// <summary>
    /// Consuming follows a paid purchase, so it succeeds.
    /// </summary>
    public void Consume(string id)
    {
        Debug.Log("Store: consume " + id);
        if (_params.consumeSucc != null)
            _params.consumeSucc(id);
    }

    public void Restore()
    {
        Debug.Log("Store: restore found no purchases");
    }

    public float GetPrice(string id)
    {
        return 0f;
    }
}
