/*
 * Tints every renderer with a material chosen by duck type. The duck calls m_mh.Show when first
 * hit at full health, subtracts hits from health and m_mh, and is pooled on recovery.
 */
using UnityEngine;

public class DuckDamage : BaseDamage
{
	public MeshRenderer[] m_mrsCache;
	
	protected override void ChildInitData()
	{
		// A missing MonsterType key means type 0, so the material name is "Duck0".
		int nDuckType = m_hashMonsterData.Contains("MonsterType")? (int)m_hashMonsterData["MonsterType"] : 0;
		for(int i = 0; i < m_mrsCache.Length; i++)
		{
			m_mrsCache[i].material = m_mm.GetMonsterMaterial("Duck" + nDuckType);
		}
	}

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
		m_mm.DuckMonsterEnqueue (m_objCache);
	}
}
