/*
 * Boss buff that raises outgoing attack by a skill percentage and, while active, heals the unit in
 * 0.1-second ticks toward its maximum hp.
 */
using UnityEngine;

public class BuffBossRestoreHp : Buff {
    float _hpRC;
    float _timer = 0.1f;
	public override void OnCalcAttackInfo(AttackInfo info) {
        SkillBossRestoreHp skillBossRestore = (SkillBossRestoreHp)this.srcSkill;
        info.attack += (int)((skillBossRestore.attackAddPercent / 100f) * info.attack);
    }

    public override void OnCancel() {
        
    }

    public override void OnStart() {
        SkillBossRestoreHp skillBossRestore = (SkillBossRestoreHp)this.srcSkill;

        float recoverHp = unitOn.hp * skillBossRestore.hpRecoverPercent / 100f;
        // Heal per tick, e.g. hp 1000 at 20% over a skill duration of 10 gives 200 in all, so 200
        // / 10 * 0.1 = 2 per tick at ten ticks a second.
        _hpRC = (float)recoverHp / skillBossRestore.duration * 0.1f;
        _timer = 0;
    }

    protected override void OnUpdate() {
        _timer -= Time.deltaTime;
        // Each tick's heal is cut to whole points and capped at max hp.
        if (_timer <= 0) {
            _timer = 0.1f;
            unitOn.curHp += (int)_hpRC;
            if (unitOn.curHp > unitOn.hp) {
                unitOn.curHp = unitOn.hp;
            }
        }
    }

}
