/*
 * Shows its dialog only when tutorialRewardM1 is "Human_Guard", and calls OnClickHeavy on the
 * research panel when enabled.
 */
using UnityEngine;

public class Tutorial_ResearchArrowHeavy : DialogShowContiditon
{
	public VSResearchPanel panel;

	public override bool IsShow()
	{
		if (VSSetting.tutorialRewardM1 == "Human_Guard")
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void OnEnable()
	{
		panel.OnClickHeavy();
	}
}
