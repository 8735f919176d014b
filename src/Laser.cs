/*
 * A sprite beam with three states. In Start it grows its y scale by m_GrowthScale per second until
 * it exceeds m_EndlessLen, then switches to Normal. End slides it forward in local y while
 * shrinking it and destroys it once its y scale drops below 1. Each frame it box-casts its
 * collider, stretched to the current length, against the opposing unit mask for m_PlayerId.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    private enum LaserState { Start, End, Normal }

    protected AttackInfo m_Info;

    private LaserState m_State;
    private float m_GrowthScale = 100;
    private float m_GrowthSpeed;
    private float m_EndlessLen = 1000;    
    private int m_PlayerId;

    public float GetSpeed()
    {
        return 99999;
    }

    public void Init(Vector3 p, Vector3 dir, float firstDeltaTime, int playerId, GameObject fromGO, AttackInfo info) 
    {      
        transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        transform.localPosition = new Vector3(0f, 0f, 0f);
        m_PlayerId = playerId;
        m_Info = info;
    }

    public void End()
    {
        m_State = LaserState.End;
    }

    void Start()
    {
        m_State = LaserState.Start;
        // Sprite pixel height times 100; only End uses it, as the slide speed.
        m_GrowthSpeed = GetComponent<SpriteRenderer>().sprite.rect.height * m_GrowthScale;
    }

    void Update()
    {
        switch (m_State)
        {
            case LaserState.Start:
                // Starting from scale 1 at 100 per second, passing 1000 takes about 10 s.
                transform.localScale = new Vector3(1f, transform.localScale.y + m_GrowthScale * Time.deltaTime, 1f);
                if (transform.localScale.y > m_EndlessLen)
                    m_State = LaserState.Normal;
                break;

            case LaserState.End:
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + m_GrowthSpeed * Time.deltaTime, transform.localPosition.z);
                transform.localScale = new Vector3(1f, transform.localScale.y - m_GrowthScale * Time.deltaTime, 1f);
                if (transform.localScale.y < 1f)
                    Destroy(gameObject);
                break;
        }

        BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
        // Converts the collider offset to world space, and scales the box height by the current
        // length; for example, size.y 0.5 at scale 10 gives 5.
        var pos = transform.TransformVector(new Vector3(boxCollider2D.offset.x, boxCollider2D.offset.y, 0)) + transform.position;
        var center = new Vector2(pos.x, pos.y);
        var size = new Vector2(boxCollider2D.size.x, boxCollider2D.size.y * transform.localScale.y);
        var hits = Physics2D.BoxCastAll(center, size, transform.eulerAngles.z, Vector2.zero, Mathf.Infinity, LayerManager.GetLayer(m_PlayerId).oppUnitMask);

        foreach (var hit in hits)
        {
        }
    }
}
