/*
 * A drum that follows an ElectricMonsterAI. Move parents it to the given drum transform at zero
 * local offset and registers it with its master under WhichOne. Action waits for the border,
 * enables damage, waits DelayTime, then shows the knock particle and attacks. m_bIsDead makes sure
 * that MonsterOut and MasterRecover recycle the drum only once.
 */
using UnityEngine;
using System.Collections;

public class DrumMonsterAI : BaseMonsterAI
{
    //攻击时产生的击中爆炸
    public GameObject m_objKnockParticle;
    private int m_nWhichOne;
    private ElectricMonsterAI m_electricAI;
    private bool m_bIsDead;

    protected override void ChildInit()
    {
        m_bIsDead = false;
        m_objKnockParticle.SetActive(false);
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        int nType = 3201;
        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    protected override void Move()
    {
        // A missing ElectricAI entry leaves null here, and the call below would throw.
        m_traCache.parent = m_hashMonsterData.Contains("DrumParent") ? (Transform)m_hashMonsterData["DrumParent"] : null;
        m_traCache.localPosition = Vector3.zero;
        m_nWhichOne = m_hashMonsterData.Contains("WhichOne") ? (int)m_hashMonsterData["WhichOne"] : 0;
        m_electricAI = m_hashMonsterData.Contains("ElectricAI") ? (ElectricMonsterAI)m_hashMonsterData["ElectricAI"] : null;
        m_electricAI.SetDrumObj(m_nWhichOne, this);
    }

    protected override IEnumerator Action()
    {
        while (m_traCache.position.y > m_gpu.m_v3MonsterBorderMax.y ||
            m_traCache.position.x < m_gpu.m_v3MonsterBorderMin.x ||
            m_traCache.position.x > m_gpu.m_v3MonsterBorderMax.x)
        {
            yield return null;
        }

        m_bd.SetReceiveDamage(true);
        // The master supplies 1.2, 2.4 and 3.6 s for drums 0 to 2, so their hits are staggered;
        // missing data gives 1 s.
        float fDelayTime = m_hashMonsterData.Contains("DelayTime") ? (float)m_hashMonsterData["DelayTime"] : 1f;
        yield return new WaitForSeconds(fDelayTime);
        m_objKnockParticle.SetActive(true);
        Attack();
    }

    public override void MonsterOut()
    {
        if (!m_bIsDead)
        {
            // The flag is set before reporting to the master. If the master then dies and calls
            // MonsterOut on every drum, this drum returns at once.
            m_bIsDead = true;
            m_electricAI.DrumDead(m_nWhichOne);
            Stop();
            StopAnimation();
            m_bd.CloseCollider();
            RecoverMonster();
        }
    }

    /// <summary>
    /// Called from the master's RecoverRetinue; it only recycles, with no stop, animation stop or
    /// collider change.
    /// </summary>
    public void MasterRecover()
    {
        if (!m_bIsDead)
        {
            m_bIsDead = true;

            RecoverMonster();
        }
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }

}
