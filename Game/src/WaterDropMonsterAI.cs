/*
 * Picks its setting row from the MonsterType entry, which defaults to 0, and shows its protect
 * object only for type 0. ChildInit hides the object first so a reused instance does not keep it.
 */
using UnityEngine;

public class WaterDropMonsterAI : BaseMonsterAI
{
	public GameObject m_objProtect;

	protected override void ChildInit ()
	{
		m_objProtect.SetActive(false);		
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	private void GetMonsterSetting()
	{
		int nMonsterType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;
		int nIndex = 0;
		// Types 1, 2 and 3 map to rows 2401, 2402 and 2501. Any other type leaves nIndex at 0, so
		// only the level offset remains; for example, level 1 gives 10000.
		switch(nMonsterType)
		{
		case 0:
			nIndex = 2301;
			m_objProtect.SetActive(true);	
			break;
		case 1:
			nIndex = 2401;
			break;
		case 2:
			nIndex = 2402;
			break;
		case 3:
			nIndex = 2501;
			break;
		}
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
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
