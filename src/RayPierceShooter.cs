/*
 * Weapon with a single persistent piercing ray. Start creates the ray once and attaches it to the
 * first fire point, and each fire calls the ray's Attack with the buffed attack info.
 */
using UnityEngine;
/// <summary>
/// 穿透射线
/// </summary>
public class RayPierceShooter : WeaponNormal
{
    RayPierce m_MyRay;
    public RayPierceShooter() : base() { }

    public override int attackCount
    {
        get
        {
            return 1;
        }
    }

    protected override void Start()
    {
        // Falls back to the RayPierce bullet type before the ray is created from it.
        if (_bulletType == null || _bulletType == string.Empty)
        {
            _bulletType = "RayPierce";
        }
        _attackInfo.bulletSpeed = 9999;
        //创建子弹(因为穿透射线本身会一直存在,所以要自己创建不能用池里的)
        if (_firePoints.Count > 0 && _myUnit != null)
        {
            GameObject rayBullet = BulletManager.CreateUnmanaged(bulletType, _myUnit);
            if(rayBullet)
            {
                m_MyRay = rayBullet.GetComponent<RayPierce>();
                m_MyRay.transform.SetParent(_firePoints[0]);
                // Zero local position and rotation keep the ray exactly on the fire point, so it
                // follows that point.
                m_MyRay.transform.localPosition = Vector3.zero;
                m_MyRay.transform.localEulerAngles = Vector3.zero ;
                m_MyRay.Init(_myUnit);
            }
        }
        base.Start();
    }

    /// <summary>
    /// 开火实现,返回是否成功开火
    /// </summary>
    /// <returns></returns>
    protected override bool FireImp()
    {
        // No ray exists when there was no fire point or unit, or when creation failed; the shot
        // then fails.
        if (m_MyRay == null)
        {
            return false;
        }
        m_MyRay.Attack(attackInfoBuffed);
        //播放枪口特效
        if (firePointEffects[0] != null)
        {
            firePointEffects[0].Play();
        }
        return true;
    }
}
