/*
 * Monster with an empty attack that loads row 3401 plus 10000 per level and passes true as the
 * last argument of m_bd.Init. On death it plays the death effect and recovers.
 */
using UnityEngine;

public class ShellMonsterAI : BaseMonsterAI
{	
	protected override void ChildInit ()
	{
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
	}
	private void GetMonsterSetting()
	{
		int nIndex = 3401;
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
	}
	protected override void Attack ()
	{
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
