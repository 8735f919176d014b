/*
 * Area attack effect spawned at a point. Init places and sizes it, plays its model animation and
 * audio, then starts _TakeAttack. After a short delay, _TakeAttack gathers enemy colliders in the
 * radius and deals damage once: shields first, then remaining units, skipping ignored ones and
 * those covered by another shield. Update hands the object back to BulletManager as soon as the
 * model's animation stops playing. New must have run before Init, because Init uses the model New
 * stores.
 */
using System.Collections;
using UnityEngine;

public class AOE : MonoBehaviour, IBullet
{
    #region loaded infos

    public bool shake;

    public float effectDuration;
    #endregion
	
	protected const float TAKE_ATTACK_DELAY = 0.15f;

    protected float m_EffectTimer;

    protected AttackInfo m_Info;
    protected AttackUtils.AttackRangeFilter m_Filter = new AttackUtils.AttackRangeFilter();
    protected Unit m_Unit;
    protected int m_Faction;

    protected int m_PlayerId;

    Model model;

    public virtual void New(Model model, InfoBullet infoBullet, int faction)
    {
        this.model = model;
        m_Faction = faction;
        shake = infoBullet.param.GetBool("shake", false);
    }

    public void Init(Vector3 p, Vector3 dir, Unit fromUnit, int playerId, AttackInfo info)
    {
        m_Info = info;

        transform.position = p;

		// The scale is the diameter, so a radius of 3 gives a 6 by 6 footprint; z stays 1.
		transform.localScale = new Vector3 (2 * info.aoeRadius, 2 * info.aoeRadius, 1);

        m_EffectTimer = effectDuration;
        m_Unit = fromUnit;
        m_PlayerId = playerId;

        model.PlayAnim();

        StartCoroutine( _TakeAttack() );

        VSAudioPlayer.Play(VSAudio.EffectAOE);
    }

    protected virtual void Update()
    {
        if (!model.IsAnimPlaying())
        {
            BulletManager.Free(gameObject);
        }
    }

    protected virtual IEnumerator _TakeAttack()
    {
        yield return new WaitForSeconds(TAKE_ATTACK_DELAY);

        // The filter is a field reused across attacks, so it is cleared before each attack so
        // picks from an earlier run do not gate this one.
        m_Filter.Clear();

        // With a zero direction the cast does not travel; it returns colliders overlapping the
        // circle at the effect's position, limited to the player's opposing unit layer.
        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, m_Info.aoeRadius, Vector2.zero, float.PositiveInfinity,
            LayerManager.GetLayer(m_PlayerId).oppUnitMask);

	    TargetPick pick;
		for (int i = 0; i < hits.Length; ++i) {
			pick = TargetPick.From (ref hits [i]);
			pick.ToShield();

			//bypass the filter to attack all shield.
			if(pick.shield != null && m_Filter.Test(ref pick))
				m_Info.AttackOn(pick, transform.position, m_Unit, "NONE", m_Faction);
		}
	    	// This second pass handles everything that is not a shield, since shields were already
	    	// struck in the loop above.
	    	for (int i = 0; i < hits.Length; ++i) {
		        pick = TargetPick.From(ref hits[i]);
				pick.ToShield();
				if(pick.shield != null)
					continue;
                if (pick)
		        {
		            Unit unit = pick.GetOwnUnit();
                    if (m_Info.IsIgnore(unit)) continue;

                    //shield will eat the attack.
					if(unit.IsProjectByOtherShield())
						continue;

                    if (m_Filter.Test(ref pick))
						m_Info.AttackOn(pick, transform.position, m_Unit, "NONE", m_Faction);
		        }
		}
	}
}
