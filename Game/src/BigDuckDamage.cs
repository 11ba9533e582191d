/*
 * Shows the HP bar on the first hit at full HP and subtracts each hit from HP and the bar.
 * Recovery zeroes the local position, reparents under the manager, re-enables the collider and
 * returns the object to the big-duck pool.
 */
using UnityEngine;

public class BigDuckDamage : BaseDamage {

	
	// 攻击时进行初始化操作
	protected override void FirstBlood ()
	{
		if (m_nCurHp == m_nTotalHp) {
			m_mh.Show ();
		}
	}
	
	// 受到伤害事件
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
		m_mh.HpReduce (nDamage);
	}
	
	// 子类有特殊回收机制
	public override void RecoverMonsterBD ()
	{
		m_traCache.localPosition = Vector3.zero;
		m_traCache.parent = m_mm.GetParent();
		
		m_collider.enabled = true;
		
		m_mm.BigDuckMonsterEnqueue (m_objCache);
	}
}
