/*
 * Base for aircraft weapons that keep a virtual aim angle separate from their transform. Each
 * simple update checks the current target against the weapon slot's turn range. It may turn the
 * virtual angle toward the target, or back to the unit's heading when there is none. Failing to
 * aim drops the weapon to FireControl.Release; otherwise the target is locked into the buffed
 * attack info. Turn speed and whether to turn at all come from the weapon XML.
 */
using UnityEngine;
using System.Xml;
/// <summary>
/// 支持手动瞄准的飞机武器通用基类
/// </summary>
public abstract class WeaponDPCAA : WeaponDPC {

    //不考虑瞄准的情况下飞机武器的方向角
    protected float _virtualDirAngle;
    protected float _virtualRotateSpeed = 15;
    protected bool _virtualRotate = true;
    protected WeaponDPCAA() : base() { }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Restarts the virtual angle from the current z rotation each time the weapon is enabled.
        _virtualDirAngle = transform.eulerAngles.z;
    }

    /// <summary>
    /// 读取武器配置
    /// </summary>
    /// <param name="infoNode"></param>
    protected override void _LoadInfo(XmlElement infoNode)
    {
        base._LoadInfo(infoNode);
        _virtualRotateSpeed = CibaXmlUtils.ReadAttrFloat(infoNode, "virtualRotateSpeed", _virtualRotateSpeed);
        _virtualRotate = CibaXmlUtils.ReadAttrBool(infoNode, "virtualRotate", _virtualRotate);
    }
   
    /// <summary>
    /// 简单版本的UpDateStatus
    /// </summary>
    protected override void _Update_Simple()
    {
        if (!_myUnit.isValid)
        {
            return;
        }
        if (_virtualRotate)
        {
            //当前正在选中目标
            if (_fireMode != FireControl.Release
                && _unitTargetFinder.curTarget != null)
            {
                Vector3 dirO2T = _unitTargetFinder.curTarget.position - this.transform.position;
                float dis2 = dirO2T.sqrMagnitude;
                // The target must lie within half the slot range on either side of the slot
                // direction: a range of 90 allows 45 degrees each way.
                float angle = CibaDir2D.Angle(dirO2T, weaponSlotRotate);
                if (angle > weaponSlotRotateRange / 2)//受武器方向限制不能瞄准
                {
                    _fireMode = FireControl.Release;
                }
                else//受武器方向限制可以瞄准
                {
                    // Turns _virtualDirAngle toward the target at _virtualRotateSpeed; a false
                    // result releases fire.
                    if (!AttackUtils.RotateToTarget(_unitTargetFinder.curTarget.position,
                        _unitTargetFinder.targetRadius, _unitTargetFinder.targetAngleDiff,
                        _virtualRotateSpeed, this.transform.position, ref _virtualDirAngle))
                    {
                        _fireMode = FireControl.Release;
                    }
                }
            }
            else
            {
                // With no target, or with fire released, the virtual angle turns back toward the
                // unit's up direction.
                CibaDir2D.RotateToDir(_myUnit.up, ref _virtualDirAngle, _virtualRotateSpeed);
            }
        }
        else
        {
            //当前正在选中目标
            if(_fireMode != FireControl.Release
                &&_unitTargetFinder.curTarget!= null)
            {
                Vector3 dirO2T = _unitTargetFinder.curTarget.position - this.transform.position;
                float dis2 = dirO2T.sqrMagnitude;
                float angle = CibaDir2D.Angle(dirO2T, weaponSlotRotate);
                if (angle > weaponSlotRotateRange / 2)//受武器方向限制不能瞄准
                {
                    _fireMode = FireControl.Release;
                }
            }
        }
        
        //目标锁定为对应武器的目标
        if(_fireMode != FireControl.Release)
        {
            // This runs after the checks, so a target released during this update is not locked.
            this.attackInfoBuffed.targetLocked = _unitTargetFinder.curTarget;
        }
    }
}
