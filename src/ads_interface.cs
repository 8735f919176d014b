/*
 * Ad provider contract, set up with a config, an index and callback info. It has prepare, show,
 * readiness and destroy calls for interstitials, banners and rewarded video. SetAdsCheck hands it
 * a bool delegate for a no-ads check.
 */
using UnityEngine;

public delegate bool IsNoAdsDelegate();

public interface ICibaAds{

	void Free();
	void Init(CibaChlCfg cfg, int index, CibaAdsCallbackInfo callback);
	
	void PrepareInterstitial();
	void ShowInterstitial();
	void DestroyInterstitial();
	bool IsInterstitialReady();
	
	void PrepareBanner();
	void ShowBanner();
	void HideBanner();
	void DestroyBanner();
	bool IsBannerlReady();
	
	void PrepareRewardedVideo();
	void ShowRewardedVideo();
	void DestroyRewardedVideo();
	bool IsRewardedVideoReady();

	void SetAdsCheck(IsNoAdsDelegate call);

	string GetAdsName();
}
