/*
 * Shows its dialog only when tutorialRewardM1 is "Human_Cruiser", and calls OnClickMiddle on the
 * research panel when enabled.
 */
using UnityEngine;

public class Tutorial_ResearchArrowMiddle : DialogShowContiditon
{
	public VSResearchPanel panel;

    void OnEnable()
    {
        panel.OnClickMiddle();
    }

	public override bool IsShow()
	{
		if (VSSetting.tutorialRewardM1 == "Human_Cruiser")
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
