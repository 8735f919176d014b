/// <summary>
/// Refuses a purchase while fuel is at or above maxFuel and returns the localized "FuelLimit" text.
/// </summary>
public class RefreshFuel : ShopRefreshController
{
    public override bool IsReady(out string errorMsg)
    {
        if(VSWorldData.info.fuel >= VSWorldData.info.maxFuel)
        {
            errorMsg = CibaLocalization.Get(5, "Default", "FuelLimit");
            return false;
        }

        errorMsg = string.Empty;
        return true;
    }
}
