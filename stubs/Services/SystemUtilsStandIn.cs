// Stand-in for the platform's native message and exit prompt behind ICibaSystemUtils: both are only logged.
using UnityEngine;

public class SystemUtilsStandIn : ICibaSystemUtils
{
    public void Init(CibaChlCfg cfg)
    {
        Debug.Log("SystemUtils: init (" + cfg.channel + ")");
    }

    public void Free()
    {
        Debug.Log("SystemUtils: free");
    }

    public void ShowMessage(string msg)
    {
        Debug.Log("SystemUtils: message: " + msg);
    }

    public void CallExitUI()
    {
        Debug.Log("SystemUtils: exit prompt");
    }
}
