/*
 * Decoy that appears at the stored frog position and is launched upward with a random sideways
 * force. It recovers itself after three seconds unless it is killed first; in that case MonsterOut
 * cancels the timer.
 */
using UnityEngine;
using System.Collections;

public class NinjaWoodMonsterAI : BaseMonsterAI
{
	public GameObject m_objParticle;
	public Rigidbody m_rigidbody;		
	
	protected override void ChildInit ()
	{
		m_objParticle.SetActive (false);
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	protected override void Move()
	{		
		// Requires NinjaFrogPosition in the data; a missing key returns null from the Hashtable
		// and the unboxing cast throws.
		m_traCache.position = (Vector3)m_hashMonsterData["NinjaFrogPosition"];
		m_objParticle.SetActive (true);
		float fRandom = Random.Range (-30,30);
		// Clearing velocity makes every launch start from rest, so each gets the same upward push
		// of 130.
		m_rigidbody.velocity = Vector3.zero;
		m_rigidbody.AddForce (new Vector3(fRandom,130,0));	
		
		// Started by name so that StopCoroutine("AutoRecoverMonster") in MonsterOut can cancel it.
		StartCoroutine ("AutoRecoverMonster");						
	}	
	protected override void Attack ()
	{
	}
	private void GetMonsterSetting()
	{
		int nIndex = 2101;
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
	}
	public override void MonsterOut ()
	{						
		StopCoroutine ("AutoRecoverMonster");
		Stop();
		StopAnimation();		
		m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);				
		m_bd.CloseCollider();
		RecoverMonster();							
	}
	private IEnumerator AutoRecoverMonster()
	{
		yield return new WaitForSeconds(3f);
		RecoverMonster();
	}
}
