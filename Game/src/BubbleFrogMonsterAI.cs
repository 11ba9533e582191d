/*
 * A frog monster with stat row 1901 plus 10000 per clamped level. Its attack fires one pooled
 * bubble bullet from the fire point at the BulletSpeed from the data, which defaults to 5. Death
 * stops the animation, shows the effect and recycles.
 */
using UnityEngine;

public class BubbleFrogMonsterAI : BaseMonsterAI {

    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        int nType = 1901;
        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    protected override void Attack()
    {
        // Called once from Action, or after every hop when MoveType is 4.
        GameObject objBullet = MainManage.GetBulletManage().FrogBubbleBulletDequeue(m_traFirePoint.position);
        FrogBubbleBullet bullet = objBullet.GetComponent<FrogBubbleBullet>();
        bullet.m_speed = m_fBulletSpeed;
        bullet.Init();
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
        PlaytAnimationCrossFade(0,0.3f);
    }
}
