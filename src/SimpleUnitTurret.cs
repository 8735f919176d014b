/*
 * Makes a turret unit that ignores damage while invincible or outside battle, and that turns
 * player 0's kills and assists into skill points. When the CommonTurretGetSkillPoint tech is
 * present, each one subtracts the victim's buildPoint from a counter shared by all turrets.
 * Reaching zero grants one skill point, shows a popup and rerolls the counter.
 */
using UnityEngine;

public class SimpleUnitTurret : SimpleUnit {
    static int skillPoinGetCounter;           // 杀敌达到一定的数量后，获得1点技能点

    public static void ClearSkillPointGetCounter() {
        // Random.Range with ints excludes the upper bound, so the counter becomes 3, 4 or 5.
        skillPoinGetCounter = Random.Range(3, 6);
    }

    public override void OnKillEnemy(Unit unitKilled) {
        if (playerId == 0) {
            int tech = VSWorldData.tech.GetTech(VSTechType.CommonTurretGetSkillPoint);
            if (tech > 0 && unitKilled != null) {
                // With a counter of 4 and victims worth 2 and 3 build points, it reaches -1 on the
                // second kill and grants the point. The overshoot is discarded by the reroll.
                skillPoinGetCounter -= VSUnitConfigDefine.Get(unitKilled.unitName).buildPoint;
                if (skillPoinGetCounter <= 0) {
                    skillPoinGetCounter = Random.Range(3, 6);
                    var building = VS2BattleMain.instance.player0Building;
                    building.skillPoint++;

                    string strFormat = CibaLocalization.FormatScene("ItemSkillPoint", 1);
                    BattleTextPopManager.Draw(strFormat, Color.white, unitKilled.transform.position, true);
                }
            }
        }
    }

    public override void OnKillAssist(Unit unitKilled) {
        OnKillEnemy(unitKilled);
    }

    /// <summary>
    /// Sets both the shield's flag and this unit's flag. TakeDamage checks only the unit flag.
    /// </summary>
    public void Invincible(bool yes) {
        shield.Invincible(yes);
        invincible = yes;
    }

    public override void TakeDamage(int damage, AttackInfo info, bool crit, Vector3 attackPos, Unit fromUnit, IDamageSource damageSource) {

        if (!Common.isInBattle) {
            return;
        }

        if (invincible) {
            return;
        }

        base.TakeDamage(damage, info, crit, attackPos, fromUnit, damageSource);
    }

    /// <summary>
    /// Starts true, so a new turret takes no damage until Invincible(false) is called.
    /// </summary>
    private bool invincible = true;
}
