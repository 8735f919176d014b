/*
 * Common base for the base skills: it holds the cast targeting data (channel, position, radius)
 * and the owning player, and wraps Skill.Cast with announcements and side effects. On every cast
 * it plays a sound and posts a scrolling message, with a different message key for player 0 and
 * for the other side. For player 0 with CommonReinforce tech above 0, it also spawns guard units
 * at the fleet base's level and star. It then raises onCastNotify and defers to the base cast.
 */
using UnityEngine;

public delegate void VSBaseSkillCastNotifyDelegate(BaseSkill skill);

public abstract class BaseSkill : Skill
{
    public enum CastType
    {
        Channel,
        Position,
        Click,
    }

    /// <summary>
    /// Called with this skill right before base.Cast runs; when it is null, no notification is
    /// sent.
    /// </summary>
    public VSBaseSkillCastNotifyDelegate onCastNotify = null;

   /// <summary>
    /// 技能技能点消耗
   /// </summary>
    public int skillPoint;

    public CastType castType;
    public int castChannel;
    public Vector3 castPosition;
    public float castRadius;

    public int playerId;
    /// <summary>
    /// Subclasses use this to pick which side of the field to spawn from, the sign of y and the
    /// facing direction.
    /// </summary>
    public bool isPlayer0 { get { return playerId == 0; } }
    
    public override bool Cast()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.SkillCast);
        if (isPlayer0)
        {
            // The skill name is localized through the "Skill" core table and inserted into the
            // scene-formatted "MyCastSkillBase" message.
            string sbMsg = CibaLocalization.FormatScene("MyCastSkillBase", CibaLocalization.GetCore("Skill", name));
            CibaMsgScrollManager.ShowMsg(sbMsg);

            int techLevel = VSWorldData.tech.GetTech(VSTechType.CommonReinforce);
            if (techLevel > 0)
            {
                VSPlayerUnitInfo guardInfo = new VSPlayerUnitInfo();
                VSPlayerUnitInfo doctorInfo = new VSPlayerUnitInfo();

                guardInfo.name = "Human_Guard";
                guardInfo.level = VSWorldData.fleet.baseInfo.level;
                guardInfo.star = VSWorldData.fleet.baseInfo.star;

                doctorInfo.name = "Human_Medic";
                doctorInfo.level = VSWorldData.fleet.baseInfo.level;
                doctorInfo.star = VSWorldData.fleet.baseInfo.star;

                VS2BattleMain battle = VS2BattleMain.instance;
                // Spawns one guard in each of channels 0, 1 and 2, passing 200 and false to
                // CreateUnit.
                for (int channel = 0; channel < 3; ++channel)
                {
                    for (int i = 0; i < 1; ++i)
                        battle.CreateUnit(0, guardInfo, channel, 200, false);
                }
            }
        }
        else
        {
            string sbMsg = CibaLocalization.FormatScene("EnemyCastSkillBase", CibaLocalization.GetCore("Skill", name));
            CibaMsgScrollManager.ShowMsg(sbMsg);
        }

        // The notification fires before base.Cast, so listeners see the skill before the base
        // class handles the cast.
        if (onCastNotify != null)
            onCastNotify(this);
        return base.Cast();
    }
}
