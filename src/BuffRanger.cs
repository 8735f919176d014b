/*
 * Sprint buff that adds the skill's speed bonus on start, requests the sprint flame every frame
 * while active, and cancels itself when the unit fires, undoing both.
 */
using UnityEngine;

public class BuffRanger : Buff {
	bool _inCast = false;

	public override void OnCalcAttackInfo(AttackInfo info) {
    }

	public override void OnCancel() {
		unitOn.engine.moveSpeedBuffAdd -= ((SkillRanger)this.srcSkill).speedAdd;
		unitOn.mainFrame.flameCtrl.StopSprint (0);
		_inCast = false;
	}
	
	public override void OnStart() {
		unitOn.engine.moveSpeedBuffAdd += ((SkillRanger)this.srcSkill).speedAdd;
		_inCast = true;
	}
	
	protected override void OnUpdate() {
		if (_inCast) {
			unitOn.mainFrame.flameCtrl.StartSprint (0);
		}
	}
	
	public override void OnFire() {
        this.unitOn.buffList.CancelBuff(this);
    }
}
