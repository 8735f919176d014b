/*
 * A straight-moving projectile. Init places it and records speed, range and attack info. Update
 * moves it along m_Direction on each unpaused frame and frees it once its range is used up or it
 * has collided. The first collision applies the attack and flags it for removal, and the next
 * Update returns it to BulletManager.
 */
using UnityEngine;

public class Bullet : MonoBehaviour, IBullet
{
    protected AttackInfo m_AttackInfo;

    protected Vector3 m_Direction;

    protected float m_LeftDistance;    
    protected Unit m_myUnit;
    protected int m_PlayerId;
    protected int m_Faction;

    protected bool m_DestroySelf;


    protected float speed;
    protected float rotateSpeed;
    protected float distance;

    protected string hitEffect;

    public virtual void New(Model mode, InfoBullet infoBullet, int faction)
    {
        m_Faction = faction;
    }


    public virtual void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo attackInfo)
    {
        gameObject.layer = LayerManager.GetLayer(fromUnit).flyerLayer;

        speed = attackInfo.bulletSpeed;
        rotateSpeed = attackInfo.bulletRotateSpeed;
        distance = attackInfo.bulletDistance;

        hitEffect = attackInfo.hitEffect;

        m_Direction = dir;
        m_Direction.z = 0;
        m_myUnit = fromUnit;
        transform.position = p;
        transform.up = dir;
        m_AttackInfo = attackInfo;
        m_PlayerId = fromUnit.playerId;

        // Range varies by ±5%; for example, a distance of 100 gives 95 to 105.
        m_LeftDistance = distance * Random.Range(0.95f, 1.05f);
        m_DestroySelf = false;
    }

    protected virtual void _SelfDestory()
    {
        // The effect is spawned only when the range runs out; on a collision, AttackOn was already
        // given the effect name.
        if (!m_DestroySelf)
        {
            if (GetComponent<BoxCollider2D>())
            {
                // Distance from the centre to the collider's front edge; for example, a box 2 tall
                // with offset 0.5 puts the effect 1.5 ahead.
                var distance = GetComponent<BoxCollider2D>().size.y - GetComponent<BoxCollider2D>().offset.y;
                EffectManager.CreateHitEffect(hitEffect, m_Faction, transform.position + m_Direction * distance);
            }
            else if (GetComponent<CircleCollider2D>())
            {
                var distance = GetComponent<CircleCollider2D>().radius - GetComponent<CircleCollider2D>().offset.y;
                EffectManager.CreateHitEffect(hitEffect, m_Faction, transform.position + m_Direction * distance);
            }
            else
            {
                EffectManager.CreateHitEffect(hitEffect, m_Faction, transform.position);
            }
        }

        BulletManager.Free(this.gameObject);
    }

    protected virtual void Update()
    {
        if (Common.pause) return;

        float delta = Time.deltaTime * speed;

        transform.position += m_Direction * delta;

        m_LeftDistance -= delta;
        // The collision flag is checked here, so the bullet is freed on the frame after it hits.
        if (m_LeftDistance < 0 || m_DestroySelf)
        {
            _SelfDestory();
            return;
        }
    }

    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        // Further contacts before the bullet is freed are ignored.
        if (m_DestroySelf)
            return;

        var pick = TargetPick.From(coll);

        m_AttackInfo.AttackOn(pick, transform.position, m_myUnit, hitEffect, m_Faction);

        m_DestroySelf = true;
    }
}
