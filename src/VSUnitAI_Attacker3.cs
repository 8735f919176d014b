/*
 * Keeps a unit summoned by VSUnitAI_BossH2 in formation with that boss. Init and Reinit record the
 * unit's offset from the summoner, add 999999 to defenceBuffAdd and start a half-second fade in
 * whose completion takes the bonus off again. While the boss's summonEnable is true, or the
 * summoner is gone, the base class movement applies. Otherwise the unit stays within 100 units in
 * y of its slot by catching up, by waiting and attacking, or by matching the boss's speed.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// h2 출현 유닛
/// </summary>
public class VSUnitAI_Attacker3 : VSUnitAI_Summoned
{
    private Vector3 initOffset;
    private SpriteRenderer sprite;
    private VSUnitAI_BossH2 h2Summoner;
    /// <summary>
    /// Stops Init or Reinit from adding the bonus a second time before _OnCompleteAlpha has removed
    /// it.
    /// </summary>
    private bool fadeBuffActive;

    /// <summary>
    /// iTween calls this method and _OnCompleteAlpha by name, so renaming either one breaks the
    /// fade.
    /// </summary>
    private void _OnUpdateAlpha(float v)
    {
        if (sprite != null)
        {
            sprite.color = VSUtils.Alpha(sprite.color, v);
        }
    }

    private void _OnCompleteAlpha()
    {
        sprite.color = VSUtils.Alpha(sprite.color, 1f);

        unit.defenceBuffAdd -= 999999;
        fadeBuffActive = false;
    }

    public override void Init(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        // This is an explicit cast, so a summoner that is not a VSUnitAI_BossH2 throws here.
        h2Summoner = (VSUnitAI_BossH2)summoner;

        base.Init(enemyBase, player, chl, summoner);

        initOffset = unit.position - summoner.unit.position;

        if (!fadeBuffActive)
        {
            unit.defenceBuffAdd += 999999;
            fadeBuffActive = true;
        }

        sprite = GetComponent<SpriteRenderer>();

        // Stopping an unfinished fade skips its oncomplete, so the bonus stays on and
        // fadeBuffActive stays true; the new fade then removes the bonus only once.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
           "from", 0, "to", 1, "time", 0.5f,
           "onupdate", "_OnUpdateAlpha",
           "oncomplete", "_OnCompleteAlpha"
           ));
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl, VSUnitAI_Summoner summoner)
    {
        h2Summoner = (VSUnitAI_BossH2)summoner;

        base.Reinit(enemyBase, player, chl, summoner);

        initOffset = unit.position - summoner.unit.position;

        if (!fadeBuffActive)
        {
            unit.defenceBuffAdd += 999999;
            fadeBuffActive = true;
        }

        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash(
           "from", 0, "to", 1, "time", 0.5f,
           "onupdate", "_OnUpdateAlpha",
           "oncomplete", "_OnCompleteAlpha"
           ));
    }

    protected override bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (_summoner == null || _summoner.unit == null)
        {
            return base.CmdUpdate_VSMove(cmd, firstIn);
        }

        if (h2Summoner.summonEnable)
        {
            return base.CmdUpdate_VSMove(cmd, firstIn);
        }

        // The value is -1 behind the band, 1 ahead of it, and 0 inside it or when moveEndPosY is
        // 0. Moving up with summoner y 200 and initOffset.y -150, the centre is 50: y -60 gives -1
        // and y 160 gives 1.
        int bossAreaTry = 0;
        if (moveEndPosY > 0)
        {
            if (unit.position.y < _summoner.unit.position.y + initOffset.y -  100f)
            {
                bossAreaTry = -1;
            }
            else if (unit.position.y > _summoner.unit.position.y + initOffset.y + 100f)
            {
                bossAreaTry = 1;
            }
        }
        else if (moveEndPosY < 0)
        {
            if (unit.position.y > _summoner.unit.position.y + initOffset.y + 100f)
            {
                bossAreaTry = -1;
            }
            else if (unit.position.y < _summoner.unit.position.y + initOffset.y - 100f)
            {
                bossAreaTry = 1;
            }
        }

        Vector3 dist = _summoner.unit.position - unit.position;

        if (bossAreaTry < 0)
        {
            unit.engine.moveSpeedBuffAdd = 0f;

            unit.MoveTo(new Vector3(unit.position.x, moveEndPosY, 1f));
            unit.Fire(FireControl.Release);
        }
        else if (bossAreaTry > 0)
        {
            // When ahead, the unit stops and holds fire on a detected unit, then the enemy base,
            // then a turret, in that order; with none of these it waits facing its travel
            // direction.
            unit.engine.moveSpeedBuffAdd = 0f;

            m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                unit.targetLocked = m_AttackTargetUnit;
                unit.Fire(FireControl.Hold);
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyBase();
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                unit.targetLocked = m_AttackTargetUnit;
                unit.Fire(FireControl.Hold);
                return true;
            }

            m_AttackTargetUnit = _CanAttckEnemyTurret();
            if (m_AttackTargetUnit != null)
            {
                unit.MoveTo(Vector3.zero);
                unit.targetLocked = m_AttackTargetUnit;
                unit.Fire(FireControl.Hold);
                return true;
            }

            unit.MoveTo(Vector3.zero);
            unit.Fire(FireControl.Release);
            unit.FaceTo(moveEndPosY > 0 ? Vector3.up : Vector3.down);
        }
        else
        {
            // The speed buff is the summoner's moveSpeed minus this unit's, so 120 and 100 give
            // 20.
            unit.engine.moveSpeedBuffAdd = _summoner.unit.engine.moveSpeed - unit.engine.moveSpeed;

            unit.MoveTo(new Vector3(unit.position.x, moveEndPosY, 1f));
            unit.Fire(FireControl.Release);
        }
        return true;
    }
}
