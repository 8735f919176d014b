// Stand-in for the ad networks behind ICibaAds (no ad SDK is part of the project): every ad is ready at once,
// shows nothing but a log line, and a rewarded video always counts as watched.
using UnityEngine;

public class AdsStandIn : ICibaAds
{
    int _index;
    CibaAdsCallbackInfo _callback;
    IsNoAdsDelegate _isNoAds;

    public void Init(CibaChlCfg cfg, int index, CibaAdsCallbackInfo callback)
    {
        _index = index;
        _callback = callback;
        Debug.Log("Ads: init (" + cfg.channel + ")");
    }

    public void Free()
    {
        Debug.Log("Ads: free");
    }

    bool _NoAds()
    {
        return _isNoAds != null && _isNoAds();
    }

    public void PrepareInterstitial() { Debug.Log("Ads: prepare interstitial"); }

    public void ShowInterstitial()
    {
        if (_NoAds())
            return;
        Debug.Log("Ads: interstitial shown");
        if (_callback != null && _callback.onShow != null)
            _callback.onShow(GetAdsName(), _index);
    }

    public void DestroyInterstitial() { }
    public bool IsInterstitialReady() { return true; }

    public void PrepareBanner() { Debug.Log("Ads: prepare banner"); }
    public void ShowBanner() { Debug.Log("Ads: banner shown"); }
    public void HideBanner() { Debug.Log("Ads: banner hidden"); }
    public void DestroyBanner() { }
    public bool IsBannerlReady() { return true; }

    public void PrepareRewardedVideo() { Debug.Log("Ads: prepare rewarded video"); }

    /// <summary>
    /// The video is "watched" at once: the reward is reported straight away.
    /// </summary>
    public void ShowRewardedVideo()
    {
        Debug.Log("Ads: rewarded video watched");
        if (_callback != null && _callback.onShow != null)
            _callback.onShow(GetAdsName(), _index);
        if (_callback != null && _callback.onVideoReward != null)
            _callback.onVideoReward(GetAdsName(), _index, "video", 1);
    }

    public void DestroyRewardedVideo() { }
    public bool IsRewardedVideoReady() { return true; }

    public void SetAdsCheck(IsNoAdsDelegate call)
    {
        _isNoAds = call;
    }

    public string GetAdsName()
    {
        return "AdsStandIn";
    }
}
