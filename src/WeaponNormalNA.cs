/*
 * Base for weapons with no aiming. The simple update skips any arc check and just locks the
 * current target while fire isn't released.
 */
using UnityEngine;

/// <summary>
/// 不具备瞄准能力的旧版武器类型
/// </summary>
public abstract class WeaponNormalNA : WeaponNormal {

	protected WeaponNormalNA() : base() { }

    /// <summary>
    /// 简单版本的UpDateStatus
    /// </summary>
    protected override void _Update_Simple()
    {
        if (!_myUnit.isValid)
        {
            return;
        }
        //目标锁定为对应武器的目标
        if (_fireMode != FireControl.Release)
        {
            this.attackInfoBuffed.targetLocked = _unitTargetFinder.curTarget;
        }
    }
}
