/*
 * Buff tying a unit to a medic: on start, a slower non-boss unit has its move speed raised to
 * match the medic's buffed speed, and the added amount is removed on cancel.
 */
using UnityEngine;

public class BuffMedicLink : Buff {

	public MedicLink link;
	public Unit medicUnit;

	private float speedAdd;
    public bool start;

	public BuffMedicLink(MedicLink link, Unit medicUnit) {
		this.buffName = "MedicLink";
		this.link = link;
		this.medicUnit = medicUnit;
	}

	public override void OnCalcAttackInfo(AttackInfo info) {
	}
	
	public override void OnCancel() {
        start = false;
        unitOn.engine.moveSpeedBuffAdd -= speedAdd;
	}
	
	public override void OnStart() {

        start = true;

        if (!VSUnitConfigDefine.Get(unitOn.unitName).isBoss && unitOn.engine.moveSpeedBuffed < medicUnit.engine.moveSpeedBuffed) {
            // E.g. unit at 120 and medic at 150 gives +30; this stored value is what cancel
            // subtracts, and it is zero when no boost was given.
            speedAdd = medicUnit.engine.moveSpeedBuffed - unitOn.engine.moveSpeedBuffed;

            unitOn.engine.moveSpeedBuffAdd += speedAdd;
	    } else {
		    speedAdd = 0;
	    }
    }
	
	protected override void OnUpdate() {
    }

	public override void OnFire() {
	}


}
