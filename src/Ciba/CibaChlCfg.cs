/// <summary>
/// The distribution channel the services are set up for.
/// </summary>
public class CibaChlCfg
{
    public string channel = "Default";
}
