using UnityEngine;

public enum AccountType{
	Money = 0,
	Bill = 1,
	ProductPoint = 2,
}

/// <summary>
/// How an item was paid for, as reported to analytics.
/// </summary>
public enum CostType{
	Bill,					//钻石
	Money,					//金币
	IAP,					//I计费
	IAPConsume,			//I计费中Consume的商品
	VideoReward,			//视频免费
}
