/*
 * A level-scaled frog whose settings row is 1501 + level*10000 (level 1 gives 11501), initialized
 * with the last Init flag true. On death it stops movement and animation, plays the dead effect,
 * closes the collider and recovers.
 */
using UnityEngine;

public class GreenFrogMonsterAI : BaseMonsterAI
{

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    /// <summary>
    /// 获取怪物参数
    /// </summary>
    private void GetMonsterSetting()
    {
        int nId = 1501;
        nId += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nId);
    }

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
