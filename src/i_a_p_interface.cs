/*
 * In-app purchase contract: init, purchase, consume, restore and price lookup by product id.
 */
using UnityEngine;

public delegate void IAPResultDelegate(string productID);

public interface ICibaIAP {
	void Consume(string id);

	void Free();
	void Init(CibaChlCfg cfg, CibaIAPInitParams p);
	void Purchase(string id);
	void Restore();
	
	float GetPrice(string id);
}
