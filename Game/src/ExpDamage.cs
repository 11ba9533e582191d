/*
 * Picks a cube material by type. Only type 0 takes damage and pays out score, experience and a
 * possible health item on death; other types never lose health.
 */
using UnityEngine;

public class ExpDamage : BaseDamage
{
	public MeshRenderer m_mrCache;
	
	private int m_nMonsterType;
	
	protected override void ChildInitData()
	{
		m_nMonsterType = m_hashMonsterData.Contains("MonsterType")? (int)m_hashMonsterData["MonsterType"] : 0;
		m_mrCache.material = m_mm.GetMonsterMaterial ("Cube" + m_nMonsterType);
	}
	
	protected override void HurtEvent (int nDamage)
	{
		if(m_nMonsterType == 0)
		{
			m_nCurHp -= nDamage;
		}
	}
	
	protected override void DeadEvent ()
	{
		// This replaces the base death handling. Rewards, the health drop when m_mm.DropOutHp
		// allows it, and MonsterOut happen only for a type 0 cube that can receive damage.
		if(m_bIsReceiveDamage && m_nMonsterType == 0)
		{
			if(m_mm.DropOutHp())
			{
				m_im.HpDequeue(m_traCache.position, false, 0);
			}
			
			m_gpu.AddScore(m_monsterSetting.n_GET_SCORE);
			m_gpu.AddExp(m_monsterSetting.n_GET_EXP);
			m_bma.MonsterOut();
		}
	}
	
	public override void RecoverMonsterBD()
	{
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.ExpMonsterEnqueue (m_objCache);
	}
}
