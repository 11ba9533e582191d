/*
 * A flying fish that uses the fixed settings row 801, which is not scaled by level, and passes
 * true as the last Init flag. Move mirrors the model for some start points and then follows
 * SetPath. Attack is empty.
 */
using UnityEngine;

public class FlyingFishMonsterAI : BaseMonsterAI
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
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, 801);
    }

    protected override void Move()
    {
        //飞鱼初始位置再15后且走逆时针则变右方
        if (m_nStartPoint > 14 && m_nMoveType == 2)
        {
            m_traCache.localScale = new Vector3(-1, 1, 1);
        }
        else
            m_traCache.localScale = Vector3.one;
        SetPath();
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
