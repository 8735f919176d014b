/*
 * Weapon that fires one bullet from each fire point in turn, spread evenly over shootDuration
 * seconds, with the first point firing as soon as the weapon fires. The interval is read from the
 * weapon XML in _LoadInfo. The staggered shots run in a coroutine, so FireImp returns before the
 * volley ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 齐射武器
/// </summary>
public class NormalShooterSalvoUniform : WeaponNormal
{
    private float shootDuration = 0.1f;//开火用时
    public NormalShooterSalvoUniform() : base() { }

    public override int attackCount
    {
        get
        {
            return _firePoints.Count;
        }
    }

    /// <summary>
    /// 读取武器配置
    /// </summary>
    /// <param name="infoNode"></param>
    protected override void _LoadInfo(XmlElement infoNode)
    {
        base._LoadInfo(infoNode);
        // Keeps the 0.1 default when the attribute is absent.
        shootDuration = CibaXmlUtils.ReadAttrFloat(infoNode, "shootDuration", shootDuration);
    }

    /// <summary>
    /// 开火实现,返回是否成功开火
    /// </summary>
    /// <returns></returns>
    protected override bool FireImp()
    {
        // With no fire points, nothing fires but the call still reports success.
        if (_firePoints.Count == 0)
        {
            return true;
        }

        //单发时直接开火
        if (_firePoints.Count == 1)
        {
            // A single point fires at once without the coroutine, whose interval would divide by
            // zero for one point.
            VSAudioPlayer.Play(VSAudio.FireNormal);
            Vector3 ctrlPos = _firePoints[0].TransformVector(Vector3.up);
            BulletManager.CreateBullet(this.bulletType, ctrlPos, this._firePoints[0].position, _myUnit, attackInfoBuffed);
            if (firePointEffects[0] != null)
            {
                firePointEffects[0].Play();
            }
        }
        else if (_firePoints.Count > 1)
        {
            StartCoroutine(_FireSalvoUniform());
        }
        return true;
    }

    /// <summary>
    /// 匀速齐射
    /// </summary>
    /// <returns></returns>
    IEnumerator _FireSalvoUniform()
    {
        // The interval puts the first and last shots shootDuration apart: 0.1 s over 3 points
        // gives 0.05 s between shots. A wait also follows the last shot.
        float time = shootDuration / (_firePoints.Count - 1);
        for (int i = 0; i < _firePoints.Count; i++)
        {
            VSAudioPlayer.Play(VSAudio.FireNormal);
            Vector3 ctrlPos = _firePoints[i].TransformVector(Vector3.up);
            BulletManager.CreateBullet(this.bulletType, ctrlPos, this._firePoints[i].position, _myUnit, attackInfoBuffed);
            if (firePointEffects[i] != null)
            {
                firePointEffects[i].Play();
            }
            yield return new WaitForSeconds(time);
        }
    }
}
