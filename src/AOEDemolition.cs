/*
 * Demolition variant of the area attack: it keeps the base placement and lifetime but overrides
 * _TakeAttack. Enemies are found through the source unit's layer rather than the player id.
 * Shields are hit first, then units that are not special and not covered by another shield. After
 * the enemy damage, a second cast over the source unit's own unit layer kills every friendly
 * collider in the radius that carries both SimpleUnit and AOEHolder.
 */
using System.Collections;
using UnityEngine;

public class AOEDemolition : AOE
{
    protected override IEnumerator _TakeAttack()
    {
        yield return new WaitForSeconds(TAKE_ATTACK_DELAY);

        m_Filter.Clear();

        RaycastHit2D[] hits = Physics2D.CircleCastAll(transform.position, m_Info.aoeRadius, Vector2.zero, float.PositiveInfinity,
            LayerManager.GetLayer(m_Unit).oppUnitMask);

        TargetPick pick;
		for (int i = 0; i < hits.Length; ++i) {
			pick = TargetPick.From (ref hits [i]);
			pick.ToShield();

			//bypass the filter to attack all shield.
			if(pick.shield != null && m_Filter.Test(ref pick))
				m_Info.AttackOn(pick, transform.position, m_Unit, "NONE", m_Faction);
		}
		for (int i = 0; i < hits.Length; ++i) {
	        pick = TargetPick.From(ref hits[i]);
			pick.ToShield();

			//shield is the special thing, it can avoid attack.
			if(pick.shield != null)
				continue;

			if (pick)
	        {
	            Unit unit = pick.GetOwnUnit();
	            // Special units take no damage from this variant.
	            if (!unit.isSpecial)
	            {
					//shield will eat the attack.
					if(unit.IsProjectByOtherShield())
						continue;

					if (m_Filter.Test(ref pick))
	                    m_Info.AttackOn(pick, transform.position, m_Unit, "NONE", m_Faction);
	            }
	        }
		}

        // Runs only after all enemy hits above have been dealt.
        RaycastHit2D[] hits_my = Physics2D.CircleCastAll(transform.position, m_Info.aoeRadius, Vector2.zero, float.PositiveInfinity,
            LayerManager.GetLayer(m_Unit).unitMask);
        for (int i = 0; i < hits_my.Length; ++i)
        {
            if (hits_my[i].collider.GetComponent<SimpleUnit>() && hits_my[i].collider.GetComponent<AOEHolder>())
            {
                hits_my[i].collider.GetComponent<SimpleUnit>().Die();
            }
        }
    }
}
