/// <summary>
/// Where an ad network reports its events.
/// </summary>
public class CibaAdsCallbackInfo
{
    public AdsEvent_Loaded onLoaded;
    public AdsEvent_LoadFail onLoadFail;
    public AdsEvent_Show onShow;
    public AdsEvent_Click onClick;
    public AdsEvent_PlayFail onPlayFail;
    public AdsEvent_VideoReward onVideoReward;
}
