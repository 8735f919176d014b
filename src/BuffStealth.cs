/*
 * Buff with every hook left empty, so it changes no stats or attack info.
 */
using UnityEngine;

public class BuffStealth : Buff {
	public override void OnCalcAttackInfo(AttackInfo info) {
    }

    public override void OnCancel() {

    }

    public override void OnStart() {
        
    }

	protected override void OnUpdate() {
    }
	
	public override void OnFire() {
    }

}
