/*
 * Plain monster whose movement is a two-point path. It starts at the stored green turtle position
 * and ends at waypoint 25, with the end x replaced by the start x.
 */
using UnityEngine;

public class RedTurtleMonsterAI : BaseMonsterAI
{	
	protected override void ChildInit ()
	{
		GetMonsterSetting();
		m_bd.Init(m_hashMonsterData, m_monsterSetting, this);
	}
	private void GetMonsterSetting()
	{
		int nIndex = 2801;
		nIndex += GetCurLevel() * 10000;
		m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nIndex);
	}
	protected override void Move()
	{
		Vector3[] v3Points =  new Vector3[2];
		// Requires GreenTurtlePosition in the monster data; a missing key makes the unboxing cast
		// throw.
		v3Points[0] = (Vector3)m_hashMonsterData["GreenTurtlePosition"];
		Vector3 v3EndPoint = m_mm.GetWayPoint(25);
		// Copying x means only y and z change along the path.
		v3EndPoint.x = v3Points[0].x;
		v3Points[1] = v3EndPoint;
		StartCoroutine(MovePath(v3Points));
		PlayMoveAnimation();	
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
