/*
 * Weapon that fires one bullet from every fire point in the same frame, each along its point's up
 * direction, with one fire sound for the whole volley.
 */
using UnityEngine;

/// <summary>
/// 齐射方式
/// </summary>
public class NormalShooterTogether : WeaponNormal {
	public NormalShooterTogether() : base() {}

	public override int attackCount
	{
		get
		{
            return _firePoints.Count;
		}
    }

	/// <summary>
	/// 开火实现,返回是否成功开火
	/// </summary>
	/// <returns></returns>
	protected override bool FireImp()
	{
		// With no fire points, no sound plays and the shot still counts as fired.
		if(_firePoints.Count == 0)
		{
			return true;
		}
		VSAudioPlayer.Play(VSAudio.FireNormal);
		for(int i = 0; i < _firePoints.Count; i++)
		{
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
