/*
 * An ice column that explodes when killed. MonsterOut stops it, closes its collider, restores HP,
 * calls MonstersRmove and starts DeadPower. DeadPower sets Bomb, shows the particle and after 0.15
 * s enables every kill collider. It then polls the animator each frame, shows the tails once
 * normalizedTime passes 0.1, and when normalizedTime reaches 1 turns off the colliders, particle,
 * Bomb flag and tails before recovering.
 */
using UnityEngine;
using System.Collections;

public class IceColumnMonsterAI : BaseMonsterAI
{

    public GameObject m_objParticle;
    public GameObject[] m_objParticleTails;
    public Animator m_animatorCache;
    public Collider[] m_colliderKillMonsters;

    /// <summary>
    /// A one-shot guard so the tails are enabled only once per explosion; DeadPower resets it at
    /// the start.
    /// </summary>
    private bool bShowTail = true;

    protected override void ChildInit()
    {
        m_bCanSlowDown = false;
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
        m_am.PlayIceColumnDropSound();
    }

    private void GetMonsterSetting()
    {
        int nId = 3601;
        nId += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nId);
    }

    public override void MonsterOut()
    {
        Stop();
        m_bd.CloseCollider();
        m_bd.RecoverHP();
        m_bd.MonstersRmove();
        StartCoroutine(DeadPower());
    }

    private IEnumerator DeadPower()
    {
        bShowTail = true;
        m_animatorCache.SetBool("Bomb", true);
        m_objParticle.SetActive(true);
        yield return new WaitForSeconds(0.15f);
        foreach (Collider killMonster in m_colliderKillMonsters)
        {
            killMonster.enabled = true;
        }
        // Read once before the loop and refreshed on each pass, so the loop ends on the first
        // frame where normalizedTime is 1 or more.
        AnimatorStateInfo info = m_animatorCache.GetCurrentAnimatorStateInfo(0);
        while (info.normalizedTime < 1)
        {
            info = m_animatorCache.GetCurrentAnimatorStateInfo(0);
            if (info.normalizedTime > 0.1f && bShowTail)
            {
                bShowTail = false;
                foreach (GameObject tail in m_objParticleTails)
                {
                    tail.SetActive(true);
                }
            }
            yield return null;
        }
        foreach (Collider killMonster in m_colliderKillMonsters)
        {
            killMonster.enabled = false;
        }
        m_objParticle.SetActive(false);
        m_animatorCache.SetBool("Bomb", false);
        foreach (GameObject tail in m_objParticleTails)
        {
            tail.SetActive(false);
        }
        RecoverMonster();
    }

    protected override void Attack() { }

    public override void Fast() { }

    public override void Normal() { }
}
