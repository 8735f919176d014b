/*
 * A slow orb that flies toward a locked target's position, or to a point bulletDistance (±5%)
 * ahead. While flying it pulses in scale and alpha and damages everything within its current
 * radius every dsc seconds. Arrival is declared once the destination is passed or reached and more
 * than 1 s has elapsed; it resets m_Timer and starts a 3.15 s charge. In the last 1.15 s of the
 * charge the radius shrinks to half, alpha rises and attack steps up. At the end it spawns an AOE
 * with 1.5× radius and double attack, then frees itself.
 */
using UnityEngine;

public class BulletIon : Bullet
{
    public string aoeName = "AOE";

    protected AttackInfo m_Info;
    protected AttackInfo m_AOEInfo = new AttackInfo();

    protected float m_Angle;
    private Vector3 m_DestPos;


    private bool m_Arrive;
    private float m_Timer;

    protected float m_DestroyTimer;

    private float m_AttackCDTimer;

    private SpriteRenderer sprite;

    AttackUtils.AttackRangeFilter m_Filter = new AttackUtils.AttackRangeFilter();
    /// <summary>
    /// Starting fraction of aoeRadius for the scale, also used as the depth of the alpha pulse.
    /// </summary>
    private const float startRadiusScale = 0.2f;
    private int baseAttack;

    private RaycastHit2D[] _hits = new RaycastHit2D[96];
    private SkillAttackDown skillAttackDown;

    private Color orignColor;

    public override void New(Model model, InfoBullet infoBullet, int faction)
    {
        base.New(model, infoBullet, faction);
        sprite = GetComponent<SpriteRenderer>();
        orignColor = sprite.color;
    }

    public override void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        base.Init(p, dir, fromUnit, playerId, info);
        m_Info = info.Copy();
        // Taken before the charge raises m_Info.attack, so the final AOE doubles the base attack.
        m_AOEInfo = m_Info.Copy();

        baseAttack = m_Info.attack;

        m_AOEInfo.aoeEffect = aoeName;
        m_AOEInfo.aoeRadius *= 1.5f;
        m_AOEInfo.attack *= 2;
        // _TakeAttack uses this skill's name to buff only units that do not already carry it.
        skillAttackDown = (SkillAttackDown)fromUnit.skillList.Get("AttackDown");

        m_Angle = VSUtils.DirToAngle(m_Direction);

        if (info.targetLocked)
        {
            m_DestPos = info.targetLocked.position;
        }
        else
            m_DestPos = p + m_Info.bulletDistance * UnityEngine.Random.Range(0.95f, 1.05f) * dir;

        // Starts at 20% of aoeRadius and grows during the first 0.5 s.
        transform.localScale = new Vector3(startRadiusScale * info.aoeRadius, startRadiusScale * info.aoeRadius, 1);

        // The first damage tick comes one dsc after launch.
        m_AttackCDTimer = m_Info.dsc;
        m_Timer = 0;
        m_Arrive = false;
        VSAudioPlayer.Play(VSAudio.FireIon);
    }

    protected override void _SelfDestory()
    {
        BulletManager.Free(this.gameObject);
    }

    private void Update()
    {
        if (Common.pause) return;

        if (m_DestroySelf)
        {
            return;
        }

        m_Timer += Time.deltaTime;

        {
            if (m_Arrive)
            {
                if (m_Timer < 3.15f)
                {
                    if (m_Timer > 2)
                    {
                        // Attack rises by 50% per started half second after 2 s. For example,
                        // m_Timer 2.3 gives times 1 and 1.5× base, 2.7 gives 2×, and 3.1 gives
                        // 2.5×.
                        var times = Mathf.CeilToInt((m_Timer - 2) / 0.5f);
                        m_Info.attack = Mathf.CeilToInt(baseAttack * (1f + 0.5f * times));
                    }
                }
            }
        }

        float aoeRadius = 0;
        {
            if (m_Arrive)
            {
                if (m_Timer < 3.15f)
                {
                    if (m_Timer > 2)
                    {
                        // Over 2 s to 3.15 s the radius falls linearly from full to half, while
                        // the scale pulses up to 7.5% larger with a 0.1 s ramp.
                        float time = (m_Timer - 2) / (3.15f - 2);
                        aoeRadius = m_Info.aoeRadius * Mathf.Lerp(1, 0.5f, time);
                        float cha = Mathf.PingPong(m_Timer - 0.5f, 0.1f) / 0.1f;
                        float toDeal = aoeRadius * (1f + 0.075f * cha);
                        transform.localScale = new Vector3(toDeal, toDeal, 1);
                    }
                    else
                    {
                        aoeRadius = m_Info.aoeRadius;
                        float cha = Mathf.PingPong(m_Timer - 0.5f, 0.25f) / 0.25f;
                        float toDeal = aoeRadius * (1f - 0.05f * cha);
                        transform.localScale = new Vector3(toDeal, toDeal, 1);
                    }
                }
            }
            else
            {
                // During the first 0.5 s of flight the radius grows from 0.2 to 1 of aoeRadius;
                // after that the scale dips by up to 5%.
                if (m_Timer < 0.5f)
                {
                    float time = m_Timer / 0.5f;
                    aoeRadius = m_Info.aoeRadius * Mathf.Lerp(startRadiusScale, 1, time);
                    transform.localScale = new Vector3(aoeRadius, aoeRadius, 1);
                }
                else
                {
                    aoeRadius = m_Info.aoeRadius;
                    float cha = Mathf.PingPong(m_Timer - 0.5f, 0.25f) / 0.25f;
                    float toDeal = aoeRadius * (1f - 0.05f * cha);
                    transform.localScale = new Vector3(toDeal, toDeal, 1);
                }
            }
        }

        {
            if (m_Arrive)
            {
                if (m_Timer < 3.15f)
                {
                    if (m_Timer > 2)
                    {
                        float time = (m_Timer - 2) / (3.15f - 2);

                        sprite.color = VSUtils.Alpha(sprite.color, Mathf.Lerp(orignColor.a, 1, time));
                    }
                    else
                    {
                        float cha = Mathf.PingPong(m_Timer - 0.5f, 1f);
                        sprite.color = VSUtils.Alpha(sprite.color, (1f - startRadiusScale * cha) * orignColor.a);
                    }
                }
            }
            else
            {
                if (m_Timer < 0.5f)
                {
                    float time = m_Timer / 0.5f;
                    // Alpha fades in from half to the sprite's original alpha during the first 0.5
                    // s.
                    sprite.color = VSUtils.Alpha(sprite.color, Mathf.Lerp(0.5f, 1, time) * orignColor.a);
                }
                else
                {
                    float cha = Mathf.PingPong(m_Timer - 0.5f, 1f);
                    sprite.color = VSUtils.Alpha(sprite.color, (1f - startRadiusScale * cha) * orignColor.a);
                }
            }
        }

        if (!m_Arrive)
        {
            var toDest = m_DestPos - transform.position;
            toDest.z = 0;
            // A dot product of zero or less means the orb has passed the destination. Otherwise it
            // must be within speed × 0.1 of it, compared squared; for example, speed 20 means
            // within 2 units. Before 1 s has elapsed, meeting this condition makes the orb stop
            // moving and wait.
            if (Vector3.Dot(toDest, m_Direction) <= 0 || (transform.position - m_DestPos).sqrMagnitude < speed * speed * 0.1f * 0.1f)
            {
                if (m_Timer > 1)
                {
                    m_Arrive = true;
                    m_Timer = 0;
                }
            }

            else
            {
                // Turning toward the destination is limited by rotateSpeed.
                VSUtils.RotateToDir(toDest, ref m_Angle, rotateSpeed);

                m_Direction = VSUtils.AngleToDir(m_Angle);
                m_Direction.z = 0;
                float delta = Time.deltaTime * speed;
                transform.position += m_Direction * delta;
            }
        }

        if (m_Arrive)
        {
            if (m_Timer < 3.15f)
            {
                float time = m_Timer / 3.15f;
                // Spin ramps from 0 to 90 degrees per second during the charge; during flight it
                // is a constant -180.
                float speed = Mathf.Lerp(0, 90, time);
                transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
            }
        }
        else
        {
            float speed = -180;
            transform.Rotate(new Vector3(0, 0, speed * Time.deltaTime));
        }

        if (m_Arrive && m_Timer > 3.15f)
        {
            // Setting the flag makes any later Update return at once.
            m_DestroySelf = true;
            BulletManager.CreateAOE(aoeName, transform.position, m_AOEInfo, m_myUnit, m_Faction, m_PlayerId);
            BulletManager.Free(this.gameObject);
            return;
        }

        m_AttackCDTimer -= Time.deltaTime;
        if (m_AttackCDTimer < 0)
        {
            // Adding dsc keeps the overshoot, so ticks stay on a steady interval.
            m_AttackCDTimer += m_Info.dsc;

            // Uses the radius computed this frame; it is 0 after arrival once m_Timer reaches
            // 3.15.
            _TakeAttack(transform.position, aoeRadius);
        }
    }

    private void _TakeAttack(Vector3 pos, float r)
    {
        // The filter is cleared on each tick, so it only applies across this tick's two passes.
        m_Filter.Clear();

        var unitMask = LayerManager.GetLayer(m_myUnit).oppUnitMask;

        // With a zero direction the circle cast acts as an overlap test around the orb.
        var hitCount = Physics2D.CircleCastNonAlloc(pos, r, Vector2.zero, _hits, Mathf.Infinity, unitMask);

        TargetPick targetPick = TargetPick.none;

        //算护盾
        for (int i = 0; i < hitCount; i++)
        {
            // The first pass attacks only picks that resolve to a shield.
            targetPick = TargetPick.From(ref _hits[i]);
            targetPick.ToShield();

            if (targetPick.shield != null && m_Filter.Test(ref targetPick))
            {
                m_Info.AttackOn(targetPick, transform.position, m_myUnit, "NONE", m_Faction);

                var other = targetPick.GetOwnUnit();
                if (other.buffList.Get(skillAttackDown.name) == null)
                {
                    Buff.CreateAndAdd(other, skillAttackDown);
                }
            }
        }

        //算本体
        for (int i = 0; i < hitCount; i++)
        {
            targetPick = TargetPick.From(ref _hits[i]);
            targetPick.ToShield();

            // The second pass skips shields and units protected by another unit's shield.
            if (targetPick.shield != null)
                continue;

            if (targetPick)
            {
                var other = targetPick.GetOwnUnit();
                if (other.IsProjectByOtherShield())
                    continue;

                if (m_Filter.Test(ref targetPick))
                {
                    m_Info.AttackOn(targetPick, transform.position, m_myUnit, "NONE", m_Faction);

                    if (other.buffList.Get(skillAttackDown.name) == null)
                        Buff.CreateAndAdd(other, skillAttackDown);                    
                }
            }
        }


    }
}
