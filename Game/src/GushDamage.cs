/*
 * Records the monster type at init and uses it at recovery to choose between two pools. Hits call
 * m_mh.Show at full health and subtract from health and m_mh.
 */
using UnityEngine;

public class GushDamage : BaseDamage
{
	private int m_nMonsterType;
	
	protected override void ChildInitData()
	{
		m_nMonsterType = m_hashMonsterData.Contains("MonsterType")? (int)m_hashMonsterData["MonsterType"] : 0;
	}
	
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
		m_mh.HpReduce(nDamage);
	}

	protected override void FirstBlood ()
	{
		if(m_nCurHp == m_nTotalHp)
		{
			m_mh.Show();
		}
	}

	public override void RecoverMonsterBD()
	{
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		// Type 0 goes back to the gush pool; any nonzero type goes to the cross gush pool.
		if(m_nMonsterType == 0)
		{
			m_mm.GushMonsterEnqueue(m_objCache);
		}
		else
		{
			m_mm.CrossGushMonsterEnqueue(m_objCache);
		}
	}
}
