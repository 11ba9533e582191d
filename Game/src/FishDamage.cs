/*
 * Subtracts each hit from health with no health display. Recovery zeroes position, reparents,
 * re-enables the collider and enqueues the fish.
 */
using UnityEngine;

public class FishDamage : BaseDamage
{
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
	}
	
	public override void RecoverMonsterBD()
	{
		m_traCache.localPosition = Vector3.zero;
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.FishMonsterEnqueue (m_objCache);
	}
}
