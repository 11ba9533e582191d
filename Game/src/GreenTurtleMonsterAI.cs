/*
 * A level-scaled turtle whose settings row is 2701 + level*10000 (level 2 gives 22701),
 * initialized with the last Init flag false. Its Attack override is empty, and on death it stops,
 * plays the dead effect, closes the collider and recovers.
 */
using UnityEngine;

public class GreenTurtleMonsterAI : BaseMonsterAI
{
    /// <summary>
    /// 初始化
    /// </summary>
    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
    }

    /// <summary>
    /// 获取怪物参数
    /// </summary>
    private void GetMonsterSetting()
    {
        int nId = 2701;
        nId += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nId);
    }

    protected override void Attack() { }

    public override void MonsterOut()
    {
        Stop();
        StopAnimation();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }
}
