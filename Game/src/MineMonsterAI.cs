/*
 * Monster with an empty attack whose screen transform is shrunk to almost zero at each init. Its
 * setting row is a fixed 701 that does not change with level.
 */
using UnityEngine;

public class MineMonsterAI : BaseMonsterAI
{
	public Transform m_traMineScreen;
	protected override void ChildInit ()
	{
		m_traMineScreen.localScale = Vector3.one * 0.001f;
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this,false);
	}
	private void GetMonsterSetting()
	{
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, 701);
	}
	protected override void Attack ()
	{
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
	private void SkillKill()
	{
	}
}
