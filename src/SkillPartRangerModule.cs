using UnityEngine;

/// <summary>
/// Sprint module of a part: reads speedAdd as SkillRanger does; on cast the unit gets a
/// BuffRangerModule that adds it to its move speed until its first attack lands.
/// </summary>
public class SkillPartRangerModule : SkillRanger
{
	protected override void OnStartCast()
	{
		Buff.CreateAndAdd<BuffRangerModule>(unit, this, string.Empty);
	}
}
