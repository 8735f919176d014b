/*
 * One-shot buff that doubles fire and bullet range, sets crit chance to 100 with a +100 crit
 * bonus, and cancels itself at the first OnAttackOn call.
 */
using UnityEngine;

public class BuffRogue : Buff {
	public override void OnCalcAttackInfo(AttackInfo info) {
        info.fireDistance *= 2f;
        info.bulletDistance *= 2f;
        info.critProb = 100f;
        info.critAttackAddPercent += 100f;
    }

    public override void OnCancel() {

    }

    public override void OnStart() {
        
    }

    protected override void OnInit() {
        
    }

    protected override void OnUpdate() {
        
    }

    public override void OnAttackOn(TargetPick pick, IDamageSource damageSource) {
        this.unitOn.buffList.CancelBuff(this);
    }

}
