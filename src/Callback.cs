/*
 * Delegate signatures for ad results. The AdsCallback ones carry only a failure message, or a
 * reward type and amount. The AdsEvent ones also carry a name and an index.
 */
using UnityEngine;

public delegate void AdsCallback_LoadFail(string msg);
public delegate void AdsCallback_VideoReward(string type, int amount);
public delegate void AdsEvent_Click(string name, int index);
public delegate void AdsEvent_LoadFail(string name, int index, string msg);
public delegate void AdsEvent_Loaded(string name, int index);
public delegate void AdsEvent_PlayFail(string name, int index, string msg);
public delegate void AdsEvent_Show(string name, int index);
public delegate void AdsEvent_VideoReward(string name, int index, string type, int amount);
