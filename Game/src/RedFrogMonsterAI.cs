/*
 * Plain monster that loads row 1601 plus 10000 per level, so level 3 uses 31601. On death it plays
 * the death effect and recovers.
 */
using UnityEngine;

public class RedFrogMonsterAI : BaseMonsterAI
{
	protected override void ChildInit ()
	{
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	private void GetMonsterSetting()
	{
		int nIndex = 1601;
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
