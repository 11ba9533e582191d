/*
 * A hit at full health calls m_mh.Show, and each hit lowers health and m_mh. Recovery zeroes
 * position, reparents and enqueues the inkfish.
 */
using UnityEngine;

public class InkfishDamage : BaseDamage
{
	protected override void FirstBlood()
	{
		if(m_nCurHp == m_nTotalHp)
		{
			m_mh.Show ();
		}
	}

	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
		
		m_mh.HpReduce(nDamage);
	}
	
	public override void RecoverMonsterBD()
	{
		m_traCache.localPosition = Vector3.zero;
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.InkfishMonsterEnqueue (m_objCache);
	}
}
