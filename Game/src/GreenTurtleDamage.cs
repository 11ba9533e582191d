/*
 * Turns a hit turtle into another turtle at the same spot: a red turtle for a PlayerBullet hit, a
 * coma turtle for any other hit. Each hurt call removes a fixed 10000 health, whatever the damage.
 */
using UnityEngine;
using System.Collections;


public class GreenTurtleDamage : BaseDamage
{
	private Hashtable m_hashNextTurtleData = new Hashtable();
	
	private void Start()
	{
		m_hashSpecialDamage.Add("PlayerBullet", "PlayerBullet");
	}
	
	protected override void HurtEvent (int nDamage)
	{
		m_nCurHp -= 10000;
	}

	protected override bool ToDamage (DamageData dd)
	{
		if(m_hashNextTurtleData.Contains("GreenTurtlePosition"))
		{
			// The same table is reused on every hit, so each spawn request carries the latest
			// position under one key.
			m_hashNextTurtleData["GreenTurtlePosition"] = m_traCache.position;
		}
		else
		{
			m_hashNextTurtleData.Add("GreenTurtlePosition", m_traCache.position);
		}
		
		if(m_hashSpecialDamage.Contains(dd.m_strType))
		{
			m_mm.RedTurtleMonsterDequeue(m_hashNextTurtleData);
		}
		else
		{
			m_mm.ComaTurtleMonsterDequeue(m_hashNextTurtleData);
		}
		return true;
	}
	
	public override void RecoverMonsterBD()
	{
		m_traCache.localPosition = Vector3.zero;
		m_traCache.parent = m_mm.GetParent ();
		m_collider.enabled = true;
		m_mm.GreenTurtleMonsterEnqueue (m_objCache);
	}
}
