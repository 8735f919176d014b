/*
 * Broadside weapon that fires, in one frame, only the fire points on one side of its local x axis;
 * leftOrRightFace picks the side.
 */
using UnityEngine;

/// <summary>
/// 左右火炮,火力点必须沿x轴对称
/// </summary>
public class NormalShooterTwoFace : WeaponNormal {
    public bool leftOrRightFace;//true左false右
	public NormalShooterTwoFace() : base() {}

	public override int attackCount
	{
		get
		{
            // Half the points fire per shot on a symmetric layout; integer division makes 5 points
            // count as 2.
            return _firePoints.Count / 2;
		}
    }

	/// <summary>
	/// 开火实现,返回是否成功开火
	/// </summary>
	/// <returns></returns>
	protected override bool FireImp()
	{
		VSAudioPlayer.Play(VSAudio.FireNormal);
        for (int i = 0; i < _firePoints.Count; i++)
        {
            // Points at exactly x = 0 pass both checks and fire on either side.
            if (_firePoints[i].localPosition.x > 0 && leftOrRightFace)
            {
                continue;
            }
            if (_firePoints[i].localPosition.x < 0 && !leftOrRightFace)
            {
                continue;
            }
            Vector3 normalYDir = _firePoints[i].up;
            BulletManager.CreateBullet(this.bulletType, normalYDir, this._firePoints[i].position, _myUnit, attackInfoBuffed);
            if (firePointEffects[i] != null)
            {
                firePointEffects[i].Play();//播放枪口特效
            }
        }
        return true;
    }

}
