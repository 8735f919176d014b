/*
 * Active skill that fires a large missile at the chosen position and, once it lands, builds a
 * shooting guard there. state is 1 while the missile flies, and OnUpdate records its position each
 * frame. After the missile deactivates, state is 2 while a coroutine waits 0.25 s, and it becomes
 * 3 once the guard exists. In state 3 the skill cancels when the guard is null or dead.
 * OnStartCast also picks the channel whose x is nearest the cast position.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class SkillBaseShootGuard : BaseSkill
{
    public float hpRecoverPercent;
    public float radius;

    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "BigPositionAOEMissile";
    private string unitName = "Human_ShootGuard";
    private float lifeDuration;
    /// <summary>
    /// Drives OnUpdate: 1 while the missile flies, 2 while waiting to build the guard, 3 once the
    /// guard exists.
    /// </summary>
    private int state;
    private MissilePositionAOE _bullet;
    private Unit _shootGuard;
    private Vector3 _buildPoint;
    private int _channel;

    protected override void OnEndCast()
    {

    }

    protected override void OnStartCast()
    {
        // Clearing z keeps both target and source on the play plane.
        castPosition.z = 0;
        attackInfo.positionDest = castPosition;

        Vector3 posSrc = castPosition;
        if (isPlayer0)
        {
            posSrc.y = -VSConst.battleVSBasePosY - 400;
        }
        else
        {
            posSrc.y = VSConst.battleVSBasePosY + 400;
        }

        Vector3 up = new Vector3(0, isPlayer0 ? 1 : -1, 0);
        // The cast requires the configured bullet type to produce a MissilePositionAOE.
        _bullet = (MissilePositionAOE)BulletManager.CreateBullet(flyerTypeName, up, posSrc, unit, attackInfo);
        state = 1;

        int channel = 0;
        float minDis = 99999;
        // Nearest-channel search. With channel xs of -300, 0 and 300 and a cast x of 120, the
        // distances 420, 120 and 180 select channel 1; on a tie the earlier channel wins because
        // the test is strict.
        for (int i = 0; i < VSConst.battleVSmoveChannelPosX.Length; ++i)
        {
            if (Mathf.Abs(castPosition.x - VSConst.battleVSmoveChannelPosX[i]) < minDis)
            {
                channel = i;
                minDis = Mathf.Abs(castPosition.x - VSConst.battleVSmoveChannelPosX[i]);
            }
        }
        _channel = channel;

    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.Active;
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Position);

        attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star, attrCharGain);

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);
        // The AOE radius is read as a float from "aoeRadius" into castRadius.
        castRadius = VSUtils.ReadAttrFloat(skillBaseAttrNode, "aoeRadius", 0);
        lifeDuration = VSUtils.ReadAttrFloat(skillBaseAttrNode, "lifeDuration", 0);
    }

    public override void OnUpdate()
    {
        if (state == 1)
        {
            // An inactive bullet object counts as landed; _buildPoint then holds the last position
            // seen while it was active.
            if (!_bullet.gameObject.activeSelf)
            {
                state = 2;  // 炮弹落地，创建卫士
                VS2BattleMain.instance.StartCoroutine(_CreateShootGuard());
                // Dropping the reference prevents state 1 logic from touching the old bullet
                // again.
                _bullet = null;
            }
            else
            {
                _buildPoint = _bullet.transform.position;
            }
        }
        else if (state == 3)
        {
            // 卫士出现，检查是否死亡
            if (_shootGuard == null || !_shootGuard.isAlive)
            {
                Cancel();
            }
        }

        base.OnUpdate();
    }

    private System.Collections.IEnumerator _CreateShootGuard()
    {
        yield return new WaitForSeconds(0.25f);
        VS2BattleMain m = VS2BattleMain.instance;
        _shootGuard = m.CreateUnit(unit.playerId,new VSPlayerUnitInfo(unitName,level,star),_channel,-400,true);
        // The guard is moved to the recorded landing point, not the channel spawn point, and faces
        // up for player 0 and down otherwise.
        _shootGuard.ResetPosition(_buildPoint, unit.playerId == 0? Vector3.up: Vector3.down);
        // The spawned unit must carry VSUnitAI_ShootGuard; lifeDuration comes from XML.
        _shootGuard.GetComponent<VSUnitAI_ShootGuard>().InitShootGuard(lifeDuration);

        state = 3;
    }

}
