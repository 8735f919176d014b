using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The trailing notes list which Event arguments each entry fills.
/// </summary>
public enum CibaAnalyticsServerInterface {
	Event_LevelStart,						//valueInt level; valueStr sub
	Event_LevelFinish,     					//valueInt level; valuenStr sub; valueFloat duration
	Event_LevelFail,						//valueInt level; valueStr sub; valueFloat duration
	
	Event_PurchaseRequest,					//valueInt ； valueStr id
	Event_PurchaseSuccess,					//valueInt value; valueStr id; valueFloat price
	Event_PurchaseFail,						//valueInt ; valueStr id; valueFloat price
	
	Event_Ads_Banner_Request,
	Event_Ads_Banner_Show,
	Event_Ads_Banner_Click,
	Event_Ads_Banner_LoadFail,
	Event_Ads_Interstitial_Request,
	Event_Ads_Interstitial_Show,
	Event_Ads_Interstitial_Click,
	Event_Ads_Interstitial_LoadFail,
	Event_Ads_RewardedVideo_Request,
	Event_Ads_RewardedVideo_Show,
	Event_Ads_RewardedVideo_Click,
	Event_Ads_RewardedVideo_LoadFail,
	Event_Ads_RewardedVideo_VideoReward,    //valueStr type; valueInt amount
	Event_Ads_RewardedVideo_ShowFail,

	Event_Item_Use,     					//valueInt id; valueStr name; valueInt cost type; valueInt cost amount;

	Statistic_AdsShow,     					//valueInt
	Statistic_LevelPlay,     				//valueInt
	Statistic_UserInfo,
}

public interface ICibaAnalytics {
	void Free();
	void Init(CibaChlCfg cfg, int index);
	/// <summary>
	/// Unused arguments default to "" and 0, and the extra parameter dictionary defaults to null.
	/// </summary>
	void Event(CibaAnalyticsServerInterface interfaceType, int valueInt, string valueStr = "", float valueFloat = 0, Dictionary<string, string> paramsDict = null);
}
