// Stand-in for the analytics service behind ICibaAnalytics: events are only logged.
using System.Collections.Generic;
using UnityEngine;

public class AnalyticsStandIn : ICibaAnalytics
{
    public void Init(CibaChlCfg cfg, int index)
    {
        Debug.Log("Analytics: init (" + cfg.channel + ")");
    }

    public void Free()
    {
        Debug.Log("Analytics: free");
    }

    public void Event(CibaAnalyticsServerInterface interfaceType, int valueInt, string valueStr = "", float valueFloat = 0, Dictionary<string, string> paramsDict = null)
    {
        Debug.Log("Analytics: " + interfaceType + " " + valueInt + " " + valueStr + " " + valueFloat);
    }
}
