/*
 * Each frame, shows current fuel against its maximum, a recovery countdown while fuel is below
 * maximum, and a progress bar of the recovery rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSFuelPanel : MonoBehaviour
{
    public Text textFuel;
    public Text textFuelRecover;
    public Image imageFuelRecoverProcess;

    void Update()
    {
        textFuel.text = VSWorldData.info.fuel + "/" + VSWorldData.info.maxFuel;

        if (VSWorldData.info.fuel >= VSWorldData.info.maxFuel)
        {
            // At or above maximum there is nothing to recover, so the countdown text is blanked.
            textFuelRecover.text = string.Empty;
        }
        else
        {
            textFuelRecover.text = CibaLocalization.FormatUI("FuelRecover", VSWorldData.info.GetFuelAddLeftTime());
        }

        imageFuelRecoverProcess.fillAmount = VSWorldData.info.GetFuelAddLeftRate();
    }
}
