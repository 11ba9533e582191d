/*
 * An inkfish that changes form after a delay. Action waits until the monster is inside the monster
 * border, enables damage and waits DelayTime, 4 s by default. It then plays animation 1 and, once
 * IsPlaying reports false, swaps the white model for the black one, shows the particle and returns
 * to the move animation. ChildInit restores the white model and hides the black model and particle
 * for reuse.
 */
using UnityEngine;
using System.Collections;

public class InkfishMonsterAI : BaseMonsterAI
{
    public GameObject m_objWhite;
    public GameObject m_objBlack;
    public GameObject m_objParticle;

    protected override void ChildInit()
    {
        m_objParticle.SetActive(false);
        m_objWhite.SetActive(true);
        m_objBlack.SetActive(false);
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        int nId = 3001;
        nId += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nId);
    }

    protected override IEnumerator Action()
    {
        while 
        (
            m_traCache.position.y > m_gpu.m_v3MonsterBorderMax.y 
            ||
            (
            m_traCache.position.x < m_gpu.m_v3MonsterBorderMin.x
            ||
            m_traCache.position.x > m_gpu.m_v3MonsterBorderMax.x
            )
        )
        {
            yield return null;
        }
        m_bd.SetReceiveDamage(true);
        // When present, the value must be a boxed float for the (float) unbox to succeed.
        float fDelayTime = m_hashMonsterData.Contains("DelayTime") ? (float)m_hashMonsterData["DelayTime"] : 4;
        yield return new WaitForSeconds(fDelayTime);
        PlaytAnimation(1, 0.1f);
        // The swap to black happens only after animation 1 has finished.
        while (IsPlaying())
        {
            yield return null;
        }
        m_objParticle.SetActive(true);
        m_objWhite.SetActive(false);
        m_objBlack.SetActive(true);
        PlayMoveAnimation();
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
