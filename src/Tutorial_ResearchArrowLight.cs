/*
 * Shows its dialog only when tutorialRewardM1 is "Human_Frigate", and calls OnClickLight on the
 * research panel when enabled.
 */
using UnityEngine;

public class Tutorial_ResearchArrowLight : DialogShowContiditon
{
	public VSResearchPanel panel;

    void OnEnable()
    {
        panel.OnClickLight();
    }

	public override bool IsShow()
	{
		if(VSSetting.tutorialRewardM1 == "Human_Frigate")
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
