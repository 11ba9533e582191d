/*
 * Shows the HP bar on the first hit at full HP and subtracts each hit from HP and the bar.
 * Recovery reparents the object, re-enables its collider and requeues it in the bomb pool without
 * resetting its position.
 */
using UnityEngine;

// 炸弹伤害实现
public class BombDamage : BaseDamage {

	// 受到伤害事件
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
		m_mh.HpReduce (nDamage);
	}

	// 攻击时进行初始化操作
	protected override void FirstBlood()
	{
		if (m_nCurHp == m_nTotalHp) {
			m_mh.Show ();
		}
	}

	// 子类有特殊回收机制
	public override void RecoverMonsterBD ()
	{
		m_traCache.parent = m_mm.GetParent();
		
		m_collider.enabled = true;
		
		m_mm.BombMonsterEnqueue (m_objCache);
	}
}
