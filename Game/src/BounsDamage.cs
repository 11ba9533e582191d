/*
 * Gives a bonus target a material chosen by its type. A type 1 target is tripled in size and takes
 * no damage while high up. Recovery reparents the target and returns it to its pool.
 */
using System.Collections;
using UnityEngine;

public class BounsDamage : BaseDamage
{
	public MeshRenderer m_mrCache;

	protected override void ChildInitData()
	{
		int nBonusType = m_hashMonsterData.Contains("MonsterType")? (int)m_hashMonsterData["MonsterType"] : 0;
		m_mrCache.material = m_mm.GetMonsterMaterial ("Bonus" + nBonusType);
		if(nBonusType == 1)
		{
			m_traCache.localScale = Vector3.one * 3.0f;
			StartCoroutine(DoNotReceiveDamage());
		}
		else
		{
			m_traCache.localScale = Vector3.one;
		}
	}

	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= nDamage;
	}

	public override void RecoverMonsterBD()
	{
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.BounsMonsterEnqueue (m_objCache);
	}
	
	IEnumerator DoNotReceiveDamage()
	{
		yield return new WaitForSeconds (0.1f);
		Vector3 position = MainManage.GetGamePlayUI().ComputePoint(0.8f,0.8f);
		// Damage stays off every frame while the target is above the point ComputePoint returns
		// for (0.8, 0.8), and turns on once the target falls below it.
		while(m_traCache.position.y > position.y)
		{
			m_bIsReceiveDamage = false;
			yield return null;
		}

		m_bIsReceiveDamage = true;
	}
}
