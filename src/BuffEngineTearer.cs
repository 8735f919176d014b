/*
 * Debuff that cuts a unit's move speed by the skill's percentage for the skill's effect time, with
 * smoke and a popup coloured red for faction 1 and cyan otherwise.
 */
using UnityEngine;

public class BuffEngineTearer : Buff {
	float speedDownPercent;
	float speedSlowDown;
	protected override void OnInit() {
		SkillEngineTearer engineTearer = (SkillEngineTearer)this.srcSkill;
		speedDownPercent = engineTearer.speedDownPercent;
		this.duration = engineTearer.effectTime;
	}
	
	public override void OnCancel() {
		unitOn.engine.moveSpeedBuffAdd += speedSlowDown;
		unitOn.StopSmoke ();
	}
	
	public override void OnStart() {
		// Measured from base moveSpeed at start, e.g. 30% of 200 is 60, and kept so cancel adds
		// back the same amount.
		speedSlowDown = speedDownPercent / 100 * unitOn.engine.moveSpeed;

		unitOn.engine.moveSpeedBuffAdd -= speedSlowDown;
		unitOn.StartSmoke ();
        BattleTextPopManager.Draw(CibaLocalization.GetScene("EngineTearer"), unitOn.faction == 1 ? Color.red : Color.cyan, unitOn.transform.position + new Vector3(0, unitOn.boundRadius * 2, 0), true);
    }
}
