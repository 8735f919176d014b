/*
 * Makes a summoned unit fade in over 0.5 s with a 999999 defence buff, then keep pace with its
 * summoner. initOffset, taken at Init or Reinit, is the unit's spawn position relative to the
 * summoner. The move handler compares the current y gap with that offset to decide whether to walk
 * on alone, match the summoner's speed, or stop and fight. While the summoner's unit is gone or
 * the summoner's summonEnable is set, movement falls back to the inherited handler.
 */
using UnityEngine;

public class VSUnitAI_Attacker1 : VSUnitAI_Summoned
{
    Vector3 initOffset;
    tk2dSprite sprite;
    VSUnitAI_Super SuperSummoner;
    bool defenceBuffOn;

    /// <summary>
    /// iTween calls this and _OnCompleteAlpha by method name on this gameObject, so renaming either
    /// one breaks the fade.
    /// </summary>
    void _OnUpdateAlpha(float v)
    {
        if (sprite != null) sprite.color = VSUtils.Alpha(sprite.color, v);
    }

    void _OnCompleteAlpha()
    {
        if(sprite != null)
        sprite.color = VSUtils.Alpha(sprite.color, 1f);
        // Takes back the defence added in Init or Reinit; defenceBuffOn keeps the add and remove
        // paired when a fade is cancelled.
        unit.defenceBuffAdd -= 999999;
        defenceBuffOn = false;
    }

    public override void Init(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Init(enemyBase, player, chl, summoner);
        SuperSummoner = summoner as VSUnitAI_Super;
        // Example: a unit spawned 50 below its summoner gets initOffset.y -50.
        initOffset = this.unit.position - summoner.unit.position;
        unit.defenceBuffAdd += 999999;
        defenceBuffOn = true;

        sprite = this.GetComponent<tk2dSprite>();
        // Stopping the previous tween drops its oncomplete, so Reinit checks defenceBuffOn to
        // avoid adding the defence buff a second time in the middle of a fade.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0,
                "to", 1,
                "time", 0.5f,
                "onupdate", "_OnUpdateAlpha",
                "oncomplete", "_OnCompleteAlpha"
            ));
    }

    /// <summary>
    /// Takes initOffset again from the current positions and restarts the fade from fully
    /// transparent.
    /// </summary>
    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        base.Reinit(enemyBase, player, chl, summoner);
        SuperSummoner = summoner as VSUnitAI_Super;
        initOffset = this.unit.position - summoner.unit.position;
        if (!defenceBuffOn)
        {
            unit.defenceBuffAdd += 999999;
            defenceBuffOn = true;
        }
        sprite = this.GetComponent<tk2dSprite>();
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
                "from", 0,
                "to", 1,
                "time", 0.5f,
                "onupdate", "_OnUpdateAlpha",
                "oncomplete", "_OnCompleteAlpha"
            ));
    }
    
    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (this._summoner == null || this._summoner.unit == null)
        {
            return base.CmdUpdate_VSMove(cmd, firstIn);
        }
        if (this.SuperSummoner.summonEnable)
        {
            return base.CmdUpdate_VSMove(cmd, firstIn);
        }

        int excCond = 0;

        // Moving up, with the summoner at y 0 and initOffset.y -50: below -150 counts as behind
        // (-1), above 50 as ahead (1), and anything in between as in formation (0). Moving down,
        // the checks are mirrored.
        if (this.moveEndPosY > 0f)
        {
            if (this.unit.position.y < this._summoner.unit.position.y + initOffset.y - 100f)
            {
                excCond = -1;
            }
            else if (this.unit.position.y > this._summoner.unit.position.y + initOffset.y + 100f)
            {
                excCond = 1;
            }

        }
        else if (this.moveEndPosY < 0f)
        {            
            if (this.unit.position.y > this._summoner.unit.position.y + initOffset.y + 100f)
            {
                excCond = -1;
            }
            else if (this.unit.position.y < this._summoner.unit.position.y + initOffset.y - 100f)
            {
                excCond = 1;
            }
        }

        // When behind, the speed buff is zeroed and the unit walks on toward moveEndPosY at its
        // own speed with its weapons off.
        if (excCond < 0)
        {
            //这波执行条件不满足，需要停一下
            this.unit.engine.moveSpeedBuffAdd = 0f;
            this.unit.MoveTo(new Vector3(this.unit.position.x, moveEndPosY, 1f));
            this.unit.Fire(FireControl.Release);                        
        }
        else if (excCond > 0)
        {
            //这波可以横穿                       
            this.unit.engine.moveSpeedBuffAdd = 0f;//buff速率归0,真速度计算主人带着继续正常走。
            // When ahead, the unit holds position and fights a unit in range, or else the base, or
            // else the turret, without calling AimTarget. With nothing to fight, it faces its
            // direction of travel.
            m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
            if (m_AttackTargetUnit != null)
            {                
                this.unit.MoveTo(Vector3.zero);
                this.unit.targetLocked = m_AttackTargetUnit;                
                this.unit.Fire(FireControl.Hold);
            }
            else
            {
                Unit t;
                m_AttackTargetUnit = t = _CanAttckEnemyBase();
                if (t != null)
                {
                    this.unit.MoveTo(Vector3.zero);
                    this.unit.targetLocked = m_AttackTargetUnit;                    
                    this.unit.Fire(FireControl.Hold);
                }
                else if ((m_AttackTargetUnit = _CanAttckEnemyTurret()) != null)
                {
                    this.unit.MoveTo(Vector3.zero);
                    this.unit.targetLocked = m_AttackTargetUnit;                    
                    this.unit.Fire(FireControl.Hold);
                }
                else
                {
                    this.unit.MoveTo(Vector3.zero);
                    this.unit.Fire(FireControl.Release);
                    this.unit.FaceTo(this.moveEndPosY > 0 ? Vector3.up : Vector3.down);
                }
            }
        }
        else
        {
            // Example: a summoner speed of 80 and an own speed of 60 give a buff of 20.
            this.unit.engine.moveSpeedBuffAdd = this._summoner.unit.engine.moveSpeed - this.unit.engine.moveSpeed; //宝宝的速度要变成和主人的速度一样
            this.unit.MoveTo(new Vector3(this.unit.position.x, moveEndPosY, 1f));
            this.unit.Fire(FireControl.Release);
        }
            
        return true;
    }    
}
