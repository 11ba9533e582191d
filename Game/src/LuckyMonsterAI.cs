/*
 * A lucky monster with the fixed settings row 201, which is not scaled by level. It sets
 * m_bCanSlowDown to false and passes false as the last Init flag. On death it stops movement and
 * animation, plays the dead effect, closes the collider and recovers; its move animation
 * crossfades over 0.25 s.
 */
using UnityEngine;

public class LuckyMonsterAI : BaseMonsterAI
{

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void ChildInit()
    {
        m_bCanSlowDown = false;
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
    }

    /// <summary>
    /// 获取怪物参数
    /// </summary>
    private void GetMonsterSetting()
    {
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, 201);
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.25f);
    }

    public override void MonsterOut()
    {
        Stop();
        StopAnimation();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }
}
