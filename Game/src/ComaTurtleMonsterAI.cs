/*
 * A turtle that cannot attack and takes stat row 2901 plus 10000 per clamped level. It moves
 * straight down from GreenTurtlePosition to the height of waypoint 25, keeping its starting x.
 */
using UnityEngine;

public class ComaTurtleMonsterAI : BaseMonsterAI
{

    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        int nType = 2901;
        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    protected override void Move()
    {
        Vector3[] v3Paths = new Vector3[2];
        // The data must hold a boxed Vector3 under this key; unboxing a missing entry, which is
        // null, throws.
        v3Paths[0] = (Vector3)m_hashMonsterData["GreenTurtlePosition"];
        Vector3 v3End = m_mm.GetWayPoint(25);
        // The end point keeps the start x, so the path is vertical and only its y comes from
        // waypoint 25.
        v3End.x = v3Paths[0].x;
        v3Paths[1] = v3End;
        StartCoroutine(MovePath(v3Paths));
        PlayMoveAnimation();
    }

    protected override void Attack()
    {
    }

    public override void MonsterOut()
    {
        Stop();
        StopAnimation();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(1,0.3f);
    }
}
