/*
 * Runs the two item-triggered attacks, a bomb and a missile barrage, on behalf of a base unit.
 * Init must run first: it copies the unit's faction, player and style. It also loads both attack
 * definitions at the unit's level plus levelAdd and at its main frame part's star. Both attacks
 * run as coroutines on VS2BattleMain because this class is not a MonoBehaviour.
 */
using UnityEngine;
using System.Collections;

class VSItemSkill
{
	int missilesCount;
	int faction;
	int playerId;
	Style style;

	Unit unitBase;
	AttackInfo attackInfoBomb = new AttackInfo();
	AttackInfo attackInfoMissiles = new AttackInfo();
	string missilesTypeName = "BulletMissile";

    public void Init(Unit unitBase, int levelAdd)
    {
		this.unitBase = unitBase;
	    faction = unitBase.faction;
	    playerId = unitBase.playerId;
	    style = unitBase.style;

		string sname;
		System.Xml.XmlElement xmlBase;
		System.Xml.XmlElement xmlAttack;
		System.Xml.XmlElement xmlMove;
		System.Xml.XmlElement xmlSupply;
		SkillDefine.GetSkillInfo("ItemBomb", out xmlBase, out xmlAttack, out xmlMove, out xmlSupply, out sname);
		attackInfoBomb.LoadSkill(xmlAttack, xmlMove, xmlSupply, unitBase.mainFrame.GetComponent<Part>(), unitBase.level + levelAdd, unitBase.mainFrame.GetComponent<Part>().star, null);

		string sname2;
		System.Xml.XmlElement xmlBase2;
		System.Xml.XmlElement xmlAttack2;
		System.Xml.XmlElement xmlMove2;
		System.Xml.XmlElement xmlSupply2;
		SkillDefine.GetSkillInfo("ItemMissiles", out xmlBase2, out xmlAttack2, out xmlMove2, out xmlSupply2, out sname2);
		int star = unitBase.mainFrame.GetComponent<Part>().star;
		attackInfoMissiles.LoadSkill(xmlAttack2, xmlMove2, xmlSupply2, unitBase.mainFrame.GetComponent<Part>(), unitBase.level + levelAdd, star, null);
		attackInfoMissiles.missileType = MissileType.Normal;
		attackInfoMissiles.hitEffect = VSUtils.ReadAttrStr(xmlAttack2, "hitEffect", string.Empty);
		missilesTypeName = VSUtils.ReadAttrStr(xmlAttack2, "bullet", missilesTypeName);
		// The missile count is the attack count plus the supply count per star, e.g. 3 + 2 × 2
		// stars = 7.
		missilesCount = VSUtils.ReadAttrInt(xmlAttack2, "count", 0) + VSUtils.ReadAttrInt(xmlSupply2, "count", 0) * star;
	}

	public void CreateBomb(Vector3 pos)
	{
		VS2BattleMain.instance.StartCoroutine(_CreateBomb(pos));
	}

	System.Collections.IEnumerator _CreateBomb(Vector3 pos)
	{
		// The blast lands half a second after pickup.
		yield return new WaitForSeconds(0.5f);
		BulletManager.CreateAOE(attackInfoBomb.aoeEffect, pos, attackInfoBomb, unitBase, faction, playerId);
	}

	public void CreateMissiles(Vector3 pos)
	{
		int index = 0;
		float gap = 99999;
		// Snaps the launch point to the nearest movement channel's x, and sets y to 100 below the
		// negated base y.
		for(int i = 0; i < VSConst.battleVSmoveChannelPosX.Length; ++i)
		{
			if(Mathf.Abs(pos.x - VSConst.battleVSmoveChannelPosX[i]) < gap)
			{
				index = i;
				gap = Mathf.Abs(pos.x - VSConst.battleVSmoveChannelPosX[i]);
			}
		}
		pos.x = VSConst.battleVSmoveChannelPosX[index];
		pos.y = -VSConst.battleVSBasePosY - 100;

		VS2BattleMain.instance.StartCoroutine(_CreateMissiles(pos));
	}

	System.Collections.IEnumerator _CreateMissiles(Vector3 pos)
	{
		// Spreads the launches so the last one leaves 2 seconds after the first, e.g. 5 missiles
		// are 0.5 s apart.
		float time = 2.0f / (missilesCount - 1);
		for(int i = 0; i < missilesCount; ++i)
		{
			float range = 300;
			// Each missile starts within 300 units to either side and up to 100 units below, and
			// flies straight up.
			Vector3 tempPos = new Vector3(Random.Range(pos.x - range, pos.x + range), Random.Range(pos.y - 100, pos.y), -1.0f);
			Vector3 tempDir = new Vector3(0, 1, 0);
			BulletManager.CreateBullet(missilesTypeName, tempDir, tempPos, unitBase, attackInfoMissiles);
			yield return new WaitForSeconds(time);
		}
	}
}
