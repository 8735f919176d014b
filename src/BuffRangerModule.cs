/*
 * Same sprint pattern for the part-module skill: speed bonus and per-frame sprint flame while
 * active, both undone on cancel, which here happens on the unit's first OnAttackOn instead of on
 * firing.
 */
using UnityEngine;

public class BuffRangerModule : Buff {
	bool _inCast = false;
	public override void OnCalcAttackInfo(AttackInfo info) {
    }

	public override void OnCancel() {
		unitOn.engine.moveSpeedBuffAdd -= ((SkillPartRangerModule)this.srcSkill).speedAdd;
		unitOn.mainFrame.flameCtrl.StopSprint (0);
		_inCast = false;
	}
	
	public override void OnStart() {
		unitOn.engine.moveSpeedBuffAdd += ((SkillPartRangerModule)this.srcSkill).speedAdd;
		_inCast = true;
	}
	
	protected override void OnUpdate() {
		if (_inCast) {
			unitOn.mainFrame.flameCtrl.StartSprint (0);
		}
	}
	
	public override void OnAttackOn(TargetPick pick, IDamageSource damageSource) {
        this.unitOn.buffList.CancelBuff(this);
    }
}
