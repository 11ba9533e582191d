/*
 * A large duck that loads MONSTER_SETTING row 1201 plus 10000 per clamped level, so level 3 gives
 * 31201. On death it stops its animation and plays the duck death sound before recycling.
 */
using UnityEngine;

public class BigDuckMonsterAI : BaseMonsterAI {

    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
        
    }

    private void GetMonsterSetting()
    {
        int nType = 1201;
        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    public override void MonsterOut()
    {
        Stop();
        StopAnimation();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_bd.CloseCollider();
        m_am.PlayDuckDeadSound();
        RecoverMonster();
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }
}
