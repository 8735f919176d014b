/*
 * Base for aircraft weapons that can't turn. Each simple update releases fire when the target lies
 * outside the buffed attack arc and otherwise locks the current target.
 */
using UnityEngine;

/// <summary>
/// 支持手动瞄准的飞机武器通用基类(武器不可转动)
/// </summary>
public abstract class WeaponDPCAR : WeaponDPC {

	protected WeaponDPCAR() : base() { }

   
    /// <summary>
    /// 简单版本的UpDateStatus
    /// </summary>
    protected override void _Update_Simple()
    {
        if (!_myUnit.isValid)
        {
            return;
        }
        //当前正在选中目标 且未开火时
        if (_fireMode != FireControl.Release && _unitTargetFinder.curTarget != null)
        {
            Vector3 dirO2T = _unitTargetFinder.curTarget.position - this.transform.position;
            float dis2 = dirO2T.sqrMagnitude;
            float angle = CibaDir2D.Angle(dirO2T, weaponSlotRotate);
            // Half the arc on each side counts: an arc of 60 allows 30 degrees from the slot
            // direction.
            if (angle > attackInfoBuffed.attackArc / 2)//受攻击角度限制不能瞄准
            {
                _fireMode = FireControl.Release;
            }
        }
        //目标锁定为对应武器的目标
        if (_fireMode != FireControl.Release)
        {
            this.attackInfoBuffed.targetLocked = _unitTargetFinder.curTarget;
        }
    }
}
