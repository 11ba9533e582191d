/*
 * Runs a boss whose attack cycle repeats forever while Action runs its own scripted stage of
 * spawned monsters. Action first sends two blocking monsters and waits until both are inactive. It
 * then calls SkillOne again and again to release randomised waves of fat-duck monsters. BossAwake
 * fills four template hashtables, one for each pair of MonsterType (0 or 1) and MoveType (0 or 1);
 * SkillOne overwrites their lanes and speed before each spawn. be keeps the power effect from
 * SkillThree so SpecialEvent can end its loop, and SpecialEvent also sends MonsterOut to every
 * monster in the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossTPAI : BossAI
{
    public UnityEngine.Animation aa;

    /// <summary>
    /// SkillOne gives each fat duck one of these speeds, picked at random by index 0 to 2.
    /// </summary>
    float[]     m_fFatDuckSpeed     = new float[] { 12.0f, 14.0f, 16.0f };   //胖鸭汤子蹦床爆弹珠
    Hashtable   m_hashNFatDuckOne   = new Hashtable();
    Hashtable   m_hashNFatDuckTwo   = new Hashtable();
    Hashtable   m_hashFFatDuckOne   = new Hashtable();
    Hashtable   m_hashFFatDuckTwo   = new Hashtable();
    /// <summary>
    /// Set by SkillThree and checked by SpecialEvent, so an interrupted skill doesn't leave the
    /// looping effect running.
    /// </summary>
    BaseEffect be;
    //初始化
    protected override void BossAwake()
    {
        m_hashNFatDuckOne.Add("MonsterType", 0);
        m_hashNFatDuckOne.Add("MoveType", 0);
        m_hashNFatDuckOne.Add("StartPoint", 0);
        m_hashNFatDuckOne.Add("EndPoint", 25);
        m_hashNFatDuckOne.Add("MoveSpeed", 15);

        m_hashNFatDuckTwo.Add("MonsterType", 1);
        m_hashNFatDuckTwo.Add("MoveType", 0);
        m_hashNFatDuckTwo.Add("StartPoint", 0);
        m_hashNFatDuckTwo.Add("EndPoint", 25);
        m_hashNFatDuckTwo.Add("MoveSpeed", 15);

        m_hashFFatDuckOne.Add("MonsterType", 0);
        m_hashFFatDuckOne.Add("MoveType", 1);
        m_hashFFatDuckOne.Add("StartPoint", 0);
        m_hashFFatDuckOne.Add("EndPoint", 25);
        m_hashFFatDuckOne.Add("MoveSpeed", 15);

        m_hashFFatDuckTwo.Add("MonsterType", 1);
        m_hashFFatDuckTwo.Add("MoveType", 1);
        m_hashFFatDuckTwo.Add("StartPoint", 0);
        m_hashFFatDuckTwo.Add("EndPoint", 25);
        m_hashFFatDuckTwo.Add("MoveSpeed", 15);
    }

    /// <summary>
    /// Fires three ellipse-bullet volleys, each after a 1.1 second attack animation and 0.5 seconds
    /// apart, then pauses, runs SkillThree and pauses again.
    /// </summary>
    protected override IEnumerator BossAttack()
    {
        yield return StartCoroutine(AttackAnimation(1.1f));

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
        SkillTwo();

        yield return StartCoroutine(MonsterAttackEnd());


        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(AttackAnimation(1.1f));

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
        SkillTwo();

        yield return StartCoroutine(MonsterAttackEnd());

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(AttackAnimation(1.1f));

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
        SkillTwo();

        yield return StartCoroutine(MonsterAttackEnd());

        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(SkillThree());

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(2.0f);

        // A fresh coroutine is started here instead of looping in place, so the current one ends
        // and the cycle restarts.
        StartCoroutine(BossAttack());
    }

    /// <summary>
    /// 胖鸭汤
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillOne()
    {
        // Builds a pool of 16 entries, each template four times, and releases them in waves every
        // 2 seconds until the pool is empty, then pauses 4 seconds.
        Hashtable fatDuck = new Hashtable();
        List<Hashtable> fatDucks = new List<Hashtable>();

        List<int> startPoints = new List<int>() { 0, 1, 2, 3, 4 };

        for (int i = 0; i < 4; i++)
        {
            fatDucks.Add(m_hashNFatDuckOne);
            fatDucks.Add(m_hashNFatDuckTwo);
            fatDucks.Add(m_hashFFatDuckOne);
            fatDucks.Add(m_hashFFatDuckTwo);
        }

        int nRandomNum   = 0;
        int nRandomCount = 0;
        int nRandomMonster = 0;
        int nRandomSpeed = 0;

        while (fatDucks.Count > 0)
        {
            // Integer Range excludes its upper bound, so a wave has 2 to 4 ducks, capped by what
            // is left. With at most 4 draws from 5 lanes, startPoints never runs out.
            nRandomCount = UnityEngine.Random.Range(2, 5);

            if (nRandomCount > fatDucks.Count)
                nRandomCount = fatDucks.Count;

            // Lanes are refilled every wave, so start lanes are distinct only within one wave.
            startPoints = new List<int>() { 0, 1, 2, 3, 4 };

            for (int i = 0; i < nRandomCount; i++)
            {
                nRandomMonster = UnityEngine.Random.Range(0, fatDucks.Count);
                fatDuck = fatDucks[nRandomMonster];
                fatDucks.RemoveAt(nRandomMonster);

                nRandomNum = UnityEngine.Random.Range(0, startPoints.Count);

                fatDuck["StartPoint"] = startPoints[nRandomNum];
                // The end lane is 25 past the start, so start lane 3 gives end lane 28.
                fatDuck["EndPoint"]   = startPoints[nRandomNum] + 25;

                startPoints.RemoveAt(nRandomNum);

                nRandomSpeed = UnityEngine.Random.Range(0, 3);

                fatDuck["MoveSpeed"] = m_fFatDuckSpeed[nRandomSpeed];

                m_mm.FatDuckMonsterDequeue(fatDuck);
            }

            yield return new WaitForSeconds(2.0f);
        }

        yield return new WaitForSeconds(4.0f);
    }

    /// <summary>
    /// 空气炸蛋
    /// </summary>
    void SkillTwo()
    {
        // Places one ellipse bullet 2 units left of the fire point and a second 2 units right of
        // it, since x goes to -2 and then +4.
        Vector3 v3TempPos = m_traFirePoint.position;

        v3TempPos.x -= 2;

        GameObject bullet = m_bm.EllipseBulletDequeue(v3TempPos);

        EllipseBulletShape ebs = bullet.GetComponent<EllipseBulletShape>();

        ebs.Follow(true);
        ebs.Init(10, 4.0f, 4.0f, true);


        v3TempPos.x += 4;

        bullet = m_bm.EllipseBulletDequeue(v3TempPos);

        ebs = bullet.GetComponent<EllipseBulletShape>();

        ebs.Follow(true);
        ebs.Init(10, 4.0f, 4.0f, true);
    }

    /// <summary>
    /// 汤匙螺旋弆、黏板
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillThree()
    {  
        // m_bSkillIsEnd stays false until the 3 second wait below ends.
        m_bSkillIsEnd = false;

        StopMove();

        yield return StartCoroutine(JumpAnimation());
        yield return StartCoroutine(BigAttackAnimation(0.2f));

        m_am.PlayBossBigAttackSound();

        be = m_em.BossPowerEffectDequeue(m_traFirePoint.position, Vector3.one, true);
        StartCoroutine(LoopAttack(true));

        for (int i = 0; i < 4; i++)
        {
            GameObject  bullet  = m_bm.HelixBulletDequeue(m_traFirePoint.position);
            HelixBulletShape    hbs     =   bullet.GetComponent<HelixBulletShape>();
            // Four helix bullets start at 0, 90, 180 and 270 degrees, spread evenly around the
            // fire point.
            hbs.SetStartAngle(90 * i);
            hbs.Init(30, 0.0f, 5.0f, true);
        }

        yield return new WaitForSeconds(3.0f);
        be.LoopEnd();

        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 过关中怪物动作
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator Action()
    {
        // The same hashtable is reused: the left blocker runs lane 0 to 25 and, after the edit,
        // the right one runs lane 4 to 29.
        Hashtable hash = new Hashtable();
        hash.Add("MoveType", 0);
        hash.Add("StartPoint", 0);
        hash.Add("EndPoint", 25);

        BaseMonsterAI left = m_mm.ImpedeMonsterDequeue(hash);

        GameObject objLeft = left.gameObject;

        hash["StartPoint"] = 4;
        hash["EndPoint"] = 29;

        BaseMonsterAI right = m_mm.ImpedeMonsterDequeue(hash);

        GameObject objRight = right.gameObject;

        // Polls every 0.5 seconds and moves on only once both blockers are inactive.
        while (objLeft.activeSelf || objRight.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
        }

        while (true)
        {
            yield return StartCoroutine(SkillOne());
        }
    }

    protected override void SpecialEvent()
    {
        if (be != null && be.gameObject.activeSelf)
        {
            be.LoopEnd();
        }

        List<BaseMonsterAI> allMonster = m_mm.GetAllMonsterInScene();

        // MonsterOut is called on an array copied beforehand, so the set of monsters visited is
        // fixed before the first call.
        BaseMonsterAI[] araMonster = new BaseMonsterAI[allMonster.Count];

        for (int i = 0; i < allMonster.Count; i++)
        {
            araMonster[i] = allMonster[i];
        }

        for (int i = 0; i < araMonster.Length; i++)
        {
            araMonster[i].MonsterOut();
        }
    }
}
