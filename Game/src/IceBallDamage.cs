/*
 * Subtracts hits from health and m_mh and calls m_mh.Show at full health. Recovery reparents
 * without resetting position.
 */
using UnityEngine;

public class IceBallDamage : BaseDamage
{
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
		
		m_mh.HpReduce(nDamage);
	}

	protected override void FirstBlood()
	{
		if(m_nCurHp == m_nTotalHp)
		{
			m_mh.Show ();
		}
	}
	
	public override void RecoverMonsterBD()
	{
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.IceBallMonsterEnqueue (m_objCache);
	}
}
