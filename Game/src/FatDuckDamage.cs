/*
 * Tints the shield orange and accepts only hits above 50000, with hit effects and skill points
 * turned off. Recovery is guarded by the damage flag.
 */
using UnityEngine;

public class FatDuckDamage : BaseDamage
{
	public MeshRenderer m_mrProtect;
	
	public Transform m_traProtect;
	
	private void Start()
	{
		m_mrProtect.material.SetColor("_TintColor", new Color(1f, 0.5f, 0f, 1f));
	}
	
	protected override void HurtEvent (int nDamage)
	{
		if(m_bIsReceiveDamage && nDamage > 50000)
		{
			m_nCurHp -= nDamage;
		}
	}
	
	protected override void HitEffect ()
	{
		
	}
	
	protected override void AddSkillPoint ()
	{
		
	}
	
	public override void RecoverMonsterBD()
	{
		// Recovery runs only while the flag is set and clears it first, so repeated calls enqueue
		// the duck at most once until the flag is set again.
		if(m_bIsReceiveDamage)
		{
			m_bIsReceiveDamage = false;
			m_traCache.parent = m_mm.GetParent ();
			m_collider.enabled = true;
			m_mm.FatDuckMonsterEnqueue (m_objCache);
		}
	}
}
