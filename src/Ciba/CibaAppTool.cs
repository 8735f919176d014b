/*
 * Routes the game's ad, store, analytics and system-message calls to service objects found at
 * runtime, and adapts the services' callbacks to the game's simpler delegates. Ads are looked up
 * on the first ad call, the store on the first IAPInit, analytics only through AnalyticsInit, and
 * system messages through InitSystemUtils or the systemUtils property. The callbacks handed to the
 * services are lambdas that read the static delegate fields when they fire, so a later AutoAdsInit
 * or IAPInit changes where results go without setting the service up again.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's door to the platform services: ads, store, analytics and system messages. Each service is the
/// first non-abstract class with a parameterless constructor, among the loaded assemblies, that implements its
/// interface (ICibaAds, ICibaIAP, ICibaAnalytics, ICibaSystemUtils). Without one, a log line says so and the
/// service's calls do nothing.
/// </summary>
public static class CibaAppTool
{
    /// <summary>
    /// The one channel config passed to every service's Init.
    /// </summary>
    static CibaChlCfg _cfg = new CibaChlCfg();

    // ads
    static bool _adsInited;
    static ICibaAds _ads;
    /// <summary>
    /// Read by the ad lambdas each time an event fires; a null field drops that event.
    /// </summary>
    static AdsCallback_VideoReward _onVideoReward;
    static AdsCallback_LoadFail _onLoadFail;
    static AdsCallback_LoadFail _onPlayFail;

    // store
    static bool _iapInited;
    static ICibaIAP _iap;
    /// <summary>
    /// Starts empty so _IsConsumable works before IAPInit; IAPInit also turns a null list into an
    /// empty one.
    /// </summary>
    static string[] _consumableIds = new string[0];
    static IAPResultDelegate _purchaseSucc;
    static IAPResultDelegate _purchaseFail;
    static IAPResultDelegate _consumeSucc;
    static IAPResultDelegate _consumeFail;

    // analytics
    static bool _analyticsInited;
    static ICibaAnalytics _analytics;
    /// <summary>
    /// Time.time at the last AnalyticsLevelStart; with no start since, finish and fail measure from
    /// an earlier start or from zero.
    /// </summary>
    static float _levelStartTime;

    static ICibaSystemUtils _systemUtils;

    /// <summary>
    /// Returns a new instance on each call; the per-service flags and fields keep it to one lookup
    /// per service.
    /// </summary>
    static T _Find<T>() where T : class
    {
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            // Dynamic assemblies are skipped, so only types from built assemblies are candidates.
            if (asm.IsDynamic)
                continue;
            Type[] types;
            try
            {
                types = asm.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, the loaded ones still count; the failed ones come
                // back as null entries, skipped below.
                types = e.Types;
            }
            foreach (Type t in types)
            {
                if (t == null || t.IsAbstract || t.IsInterface || !typeof(T).IsAssignableFrom(t))
                    continue;
                // Activator.CreateInstance(t) needs a public parameterless constructor, so a type
                // without one is passed over.
                if (t.GetConstructor(Type.EmptyTypes) == null)
                    continue;
                Debug.Log("CibaAppTool: " + typeof(T).Name + " is " + t.FullName);
                return (T)Activator.CreateInstance(t);
            }
        }
        Debug.Log("CibaAppTool: no " + typeof(T).Name + " found; its calls do nothing");
        return null;
    }

    #region Ads
    /// <summary>
    /// Sets up the ad network once; every call sets the callbacks anew (the reward callback is the one that the
    /// next rewarded video reports to).
    /// </summary>
    public static void AutoAdsInit(AdsCallback_VideoReward onVideoReward = null, AdsCallback_LoadFail onLoadFail = null,
        AdsCallback_LoadFail onPlayFail = null, IsNoAdsDelegate isNoAds = null)
    {
        // The callbacks are replaced on every call, including after the ad network is set up.
        _onVideoReward = onVideoReward;
        _onLoadFail = onLoadFail;
        _onPlayFail = onPlayFail;
        ICibaAds ads = _Ads();
        // A null isNoAds leaves any earlier check in place.
        if (ads != null && isNoAds != null)
            ads.SetAdsCheck(isNoAds);
    }

    static ICibaAds _Ads()
    {
        // The flag is set before the lookup, so a missing ad service is searched for once and
        // every later call gets null.
        if (!_adsInited)
        {
            _adsInited = true;
            _ads = _Find<ICibaAds>();
            if (_ads != null)
            {
                CibaAdsCallbackInfo info = new CibaAdsCallbackInfo();
                // The network's event also carries a name and an index; only type and amount reach
                // the game.
                info.onVideoReward = (name, index, type, amount) =>
                {
                    if (_onVideoReward != null)
                        _onVideoReward(type, amount);
                };
                info.onLoadFail = (name, index, msg) =>
                {
                    if (_onLoadFail != null)
                        _onLoadFail(msg);
                };
                info.onPlayFail = (name, index, msg) =>
                {
                    if (_onPlayFail != null)
                        _onPlayFail(msg);
                };
                _ads.Init(_cfg, 0, info);
            }
        }
        return _ads;
    }

    public static void AutoAdsPrepareInterstitial()
    {
        ICibaAds ads = _Ads();
        if (ads != null)
            ads.PrepareInterstitial();
    }

    public static void AutoAdsPrepareRewardedVideo()
    {
        ICibaAds ads = _Ads();
        if (ads != null)
            ads.PrepareRewardedVideo();
    }

    public static void AutoAdsShowInterstitial()
    {
        ICibaAds ads = _Ads();
        if (ads == null)
            return;
        // An interstitial that is not ready is only requested, and no callback hears of it.
        if (ads.IsInterstitialReady())
            ads.ShowInterstitial();
        else
            ads.PrepareInterstitial();
    }

    /// <summary>
    /// A video that is not ready yet is asked for, and reported to the play-fail callback.
    /// </summary>
    public static void AutoAdsShowVideo()
    {
        ICibaAds ads = _Ads();
        if (ads == null)
            return;
        if (ads.IsRewardedVideoReady())
        {
            ads.ShowRewardedVideo();
        }
        else
        {
            ads.PrepareRewardedVideo();
            if (_onPlayFail != null)
                _onPlayFail("RewardedVideo not ready");
        }
    }
    #endregion

    #region IAP
    /// <summary>
    /// Sets up the store once; every call sets the result callbacks anew. A consumable product, once bought, is
    /// consumed and reports through the consume callbacks (a failed purchase of one through consumeFail).
    /// </summary>
    public static void IAPInit(string[] productIds, string[] consumableIds, IAPResultDelegate purchaseSucc,
        IAPResultDelegate purchaseFail, IAPResultDelegate consumeSucc, IAPResultDelegate consumeFail)
    {
        // The consumable list and result callbacks are replaced on every call, and the lambdas
        // below read them when they fire.
        _consumableIds = consumableIds ?? new string[0];
        _purchaseSucc = purchaseSucc;
        _purchaseFail = purchaseFail;
        _consumeSucc = consumeSucc;
        _consumeFail = consumeFail;

        if (_iapInited)
            return;
        // Set before the lookup, so a later IAPInit with other product ids never reaches the
        // service.
        _iapInited = true;
        _iap = _Find<ICibaIAP>();
        if (_iap == null)
            return;
        CibaIAPInitParams p = new CibaIAPInitParams();
        p.productIds = productIds;
        p.consumableIds = _consumableIds;
        // With consumableIds {"gems"}, buying "gems" calls Consume("gems"), and the game hears of
        // it only through consumeSucc or consumeFail; buying "noads" goes straight to
        // purchaseSucc.
        p.purchaseSucc = id =>
        {
            if (_IsConsumable(id))
                _iap.Consume(id);
            else if (_purchaseSucc != null)
                _purchaseSucc(id);
        };
        p.purchaseFail = id =>
        {
            // A consumable's failed purchase goes to consumeFail, so the game's consumable
            // handlers hear both kinds of failure.
            IAPResultDelegate cb = _IsConsumable(id) ? _consumeFail : _purchaseFail;
            if (cb != null)
                cb(id);
        };
        p.consumeSucc = id =>
        {
            if (_consumeSucc != null)
                _consumeSucc(id);
        };
        p.consumeFail = id =>
        {
            if (_consumeFail != null)
                _consumeFail(id);
        };
        _iap.Init(_cfg, p);
    }

    static bool _IsConsumable(string id)
    {
        // An exact, case-sensitive match of the id.
        return Array.IndexOf(_consumableIds, id) >= 0;
    }

    public static void IAPPurchase(string productId)
    {
        // Before an IAPInit that found a store, the purchase only logs.
        if (_iap != null)
            _iap.Purchase(productId);
        else
            Debug.Log("CibaAppTool: no store; purchase of " + productId + " not made");
    }

    public static void IAPRestore()
    {
        if (_iap != null)
            _iap.Restore();
        else
            Debug.Log("CibaAppTool: no store; nothing restored");
    }
    #endregion

    #region Analytics
    public static void AnalyticsInit()
    {
        // Analytics is not set up on first use; level events before AnalyticsInit send nothing.
        if (_analyticsInited)
            return;
        _analyticsInited = true;
        _analytics = _Find<ICibaAnalytics>();
        if (_analytics != null)
            _analytics.Init(_cfg, 0);
    }

    public static void AnalyticsLevelStart(string levelName, int levelId)
    {
        // The start time is recorded even with no analytics service.
        _levelStartTime = Time.time;
        if (_analytics != null)
            _analytics.Event(CibaAnalyticsServerInterface.Event_LevelStart, levelId, levelName);
    }

    /// <summary>
    /// Reports the level with the seconds since its start.
    /// </summary>
    public static void AnalyticsLevelFinish(string levelName, int levelId)
    {
        if (_analytics != null)
            _analytics.Event(CibaAnalyticsServerInterface.Event_LevelFinish, levelId, levelName, Time.time - _levelStartTime);
    }

    public static void AnalyticsLevelFail(string levelName, int levelId)
    {
        if (_analytics != null)
            _analytics.Event(CibaAnalyticsServerInterface.Event_LevelFail, levelId, levelName, Time.time - _levelStartTime);
    }
    #endregion

    #region System
    public static void InitSystemUtils()
    {
        // The guard is the instance itself, so while no implementation exists each call searches
        // all assemblies again.
        if (_systemUtils != null)
            return;
        _systemUtils = _Find<ICibaSystemUtils>();
        if (_systemUtils != null)
            _systemUtils.Init(_cfg);
    }

    public static ICibaSystemUtils systemUtils
    {
        get
        {
            // Sets the service up on demand, so callers need not call InitSystemUtils first; the
            // result is still null when no implementation exists.
            if (_systemUtils == null)
                InitSystemUtils();
            return _systemUtils;
        }
    }

    #endregion
}
