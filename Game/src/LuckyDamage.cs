/*
 * Uses the monster type as a lucky number that picks the material and is passed to the dropped
 * item. Hits lower health only.
 */
using UnityEngine;

public class LuckyDamage : BaseDamage
{
	public MeshRenderer m_mrCache;
	
	private int m_nLuckyNum;
	
	protected override void ChildInitData()
	{
		m_nLuckyNum = m_hashMonsterData.Contains("MonsterType")? (int)m_hashMonsterData["MonsterType"] : 0;
		m_mrCache.material = m_mm.GetMonsterMaterial ("Lucky" + m_nLuckyNum);
	}

	protected override void SetDropOut(GameObject objItem)
	{
		// The base drop handling is replaced: the dropped item gets only the lucky number.
		ItemLucky itemLucky = objItem.GetComponent<ItemLucky> ();
		itemLucky.SetLucky (m_nLuckyNum);
	}

	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
	}
	
	public override void RecoverMonsterBD()
	{		
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.LuckyEnqueue (m_objCache);
	}
}
