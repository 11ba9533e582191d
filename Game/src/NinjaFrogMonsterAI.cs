/*
 * Once inside the borders it becomes damageable, and after one second it stops its normal
 * movement. It then sinks slowly and starts a repeating cycle: spawn a wood decoy at its current
 * spot, jump to a random point, and attack. ShadowAvatar restarts itself at the end of each cycle,
 * so the loop runs until its coroutines are stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NinjaFrogMonsterAI : BaseMonsterAI
{
	public GameObject m_objParticle;		
	/// <summary>
	/// The same table is reused for every decoy, with NinjaFrogPosition overwritten each cycle;
	/// this is the key NinjaWoodMonsterAI.Move reads.
	/// </summary>
	private Hashtable m_hashNinjaWoodData = new Hashtable();

	protected override void ChildInit ()
	{
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	private void GetMonsterSetting()
	{
		int nIndex = 2001;
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
	}
	protected override IEnumerator Action ()
	{		
		while (m_traCache.position.y > m_gpu.m_v3MonsterBorderMax.y ||
			(m_traCache.position.x < m_gpu.m_v3MonsterBorderMin.x || m_traCache.position.x > m_gpu.m_v3MonsterBorderMax.x))
		{
			yield return null;
		}		
		m_bd.SetReceiveDamage(true);
			
		yield return new WaitForSeconds(1f);
		Stop();
		StartCoroutine(SlowMove());					
		StartCoroutine(ShadowAvatar());		
	}
	private IEnumerator ShadowAvatar()
	{		
		if(m_hashNinjaWoodData.Contains("NinjaFrogPosition"))
			m_hashNinjaWoodData["NinjaFrogPosition"] = m_traCache.position;
		else
			m_hashNinjaWoodData.Add("NinjaFrogPosition", m_traCache.position);
		m_mm.NinjaWoodMonsterDequeue(m_hashNinjaWoodData);	
		
		// x is a fraction from 0 to 1 and y from 0.4 to 1 of ComputePoint's range.
		float fRandomX = Random.Range(0f,1f);
		float fRandomY = Random.Range(0.4f,1f);
		m_traCache.position = m_gpu.ComputePoint(fRandomX, fRandomY);
		m_objParticle.SetActive (true);
		// Each cycle takes about two seconds: one with the particle on before the attack, one
		// after it.
		yield return new WaitForSeconds(1f);				
		base.Attack();
		yield return new WaitForSeconds(1f);
		
		m_objParticle.SetActive (false);
		StartCoroutine(ShadowAvatar());
	}	
	private IEnumerator SlowMove()
	{
		while (true) 
		{	
			// Sinks at 0.1 units per second along the local down direction.
			m_traCache.Translate(-Vector3.up * Time.deltaTime * 0.1f);
			yield return null;
		}
	}
	
	public override void MonsterOut ()
	{
		Stop();
		StopAnimation();
		m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
		m_bd.CloseCollider();
		RecoverMonster();			
	}
	public override void PlayMoveAnimation () 
	{
		PlaytAnimationCrossFade(0,0.3f);
	}
}
