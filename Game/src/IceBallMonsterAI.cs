/*
 * A falling ice ball that flashes while alive and explodes when killed instead of recovering at
 * once. MonsterOut stops it, closes its collider, restores HP, calls MonstersRmove and starts
 * DeadPower. DeadPower sets the Bomb animation, starts the fade after 0.1 s and enables the kill
 * collider, then waits until the animation has reached its end and FadeHideIceBall has set bHide
 * before turning everything off and recovering. ChildInit restores the white tint and the tail for
 * reuse.
 */
using UnityEngine;
using System.Collections;

public class IceBallMonsterAI : BaseMonsterAI
{
    public MeshRenderer[] m_mrIceBalls = null;
    public GameObject m_objTail;
    public GameObject m_objParticle;
    public Animator m_animatorCache;
    public Collider m_colliderKillMonster;

    /// <summary>
    /// Written by FadeHideIceBall and polled by DeadPower to know when the fade has ended.
    /// </summary>
    private bool bHide = false;

    protected override void ChildInit()
    {
        foreach (MeshRenderer mr in m_mrIceBalls)
        {
            // Accessing material gives each renderer its own material instance, so tint changes do
            // not alter the shared asset.
            mr.material.SetColor("_TintColor", Color.white);
        }
        m_objTail.SetActive(true);
        m_bCanSlowDown = false;
        GetMonsterSetting();
        m_am.PlayIceColumnDropSound();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
        StartCoroutine(IceBallTwinkle());
    }

    private void GetMonsterSetting()
    {
        int nId = 3501;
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
        m_animatorCache.SetBool("Bomb", true);
        m_objTail.SetActive(false);
        m_objParticle.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(FadeHideIceBall());
        m_colliderKillMonster.enabled = true;
        // First waits for the Bomb state to finish one pass, then, separately, for the fade to
        // finish.
        while(m_animatorCache.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
        {
            yield return null;
        }
        while (!bHide)
        {
            yield return null;
        }
        m_colliderKillMonster.enabled = false;
        m_objParticle.SetActive(false);
        m_animatorCache.SetBool("Bomb", false);
        RecoverMonster();
    }

    private IEnumerator FadeHideIceBall()
    {
        // Cleared at the start of each fade so that a true value from an earlier explosion does
        // not end DeadPower's wait early.
        bHide = false;
        Color color = Color.white;
        while (color.a > 0)
        {
            // Alpha drops by 1 per second, so the fade from 1 to 0 or below takes about one
            // second.
            color.a -= Time.deltaTime;
            foreach (MeshRenderer mr in m_mrIceBalls)
            {
                mr.material.SetColor("_TintColor", color);
            }
            yield return null;
        }
        bHide = true;
    }

    private IEnumerator IceBallTwinkle()
    {
        Color color = Color.white;
        float fTemp = 1;
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            // fTemp alternates between 1 and -1, so green and blue go 1, 0, 1, ... every 0.3 s and
            // the tint flips between white (1,1,1) and red (1,0,0).
            color.g -= fTemp;
            color.b -= fTemp;
            fTemp *= -1;
            foreach (MeshRenderer mr in m_mrIceBalls)
            {
                mr.material.SetColor("_TintColor", color);
            }
        }
    }

    protected override void Attack() { }
    public override void Fast() { }
    public override void Normal() { }
}
