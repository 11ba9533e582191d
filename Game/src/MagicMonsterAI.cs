/*
 * Waits until the monster is inside the play borders, makes it damageable, and grows a particle
 * orb over a configurable delay. Then it detaches the orb and passes it to the MagicBullet
 * component to fire. ChildInit puts the orb back under the monster at its small starting size on
 * each init, so every charge starts from the same state.
 */
using UnityEngine;
using System.Collections;

public class MagicMonsterAI : BaseMonsterAI
{
	public GameObject m_objParcile;
	public ParticleSystem m_ps;

	private Transform m_traParcile;

	private MagicBullet m_magicBullet;

	protected override void MonsterAwake ()
	{
		m_traParcile = m_objParcile.transform;
		m_magicBullet = m_objParcile.GetComponent<MagicBullet>();		
	}
	protected override void ChildInit ()
	{
		m_objParcile.SetActive(false);
		m_traParcile.parent = m_traCache;
		m_traParcile.localPosition = new Vector3(0,1f,0);		
		// The reset size matches the start value of the Lerp in Action.
		m_ps.startSize = 0.08f;
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	private void GetMonsterSetting()
	{
		// The setting row is 4201 plus 10000 per level, so level 2 reads row 24201 of table 24.
		int nIndex = 4201;
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
	}
	protected override IEnumerator Action ()
	{
		// Waits while the monster is above the top border or outside either horizontal border.
		while (m_traCache.position.y > m_gpu.m_v3MonsterBorderMax.y ||
			(m_traCache.position.x < m_gpu.m_v3MonsterBorderMin.x || m_traCache.position.x > m_gpu.m_v3MonsterBorderMax.x))
		{
			yield return null;
		}
		
		m_bd.SetReceiveDamage(true);				
		
		m_objParcile.SetActive(true);
		float fDelayTime = m_hashMonsterData.Contains("DelayTime") ? (float)m_hashMonsterData["DelayTime"] : 4f;
		// speed is the reciprocal of the delay, so percent reaches 1 after fDelayTime seconds;
		// with the default 4 it rises about 0.25 per second.
		float percent = 0,speed = 1/fDelayTime;
		
		while(percent < 1)
		{
			percent += Time.deltaTime * speed;
			m_ps.startSize = Mathf.Lerp(0.08f,0.3f,percent);
			m_traParcile.localScale = Vector3.Lerp(Vector3.one * 0.05f,Vector3.one * 0.2f,percent);
			yield return null;
		}
		// Unparenting lets the orb move separately from the monster once it is fired.
		m_traParcile.parent = null;			
		float fStopFireTime = m_hashMonsterData.Contains("StopFireTime") ? (float)m_hashMonsterData["StopFireTime"] : 3;
		m_magicBullet.Init(2f, fStopFireTime, m_traCache);
	}
	
	public override void MonsterOut ()
	{				
		Stop();
		StopAnimation();
		m_bd.CloseCollider();
		RecoverMonster();
	}
	public override void PlayMoveAnimation () 
	{
		PlaytAnimationCrossFade(0,0.3f);
	}
}
