/*
 * Runs a repeating two-phase boss attack. First CallFish fills whichever of six positions around
 * the boss are empty. Then ShieldShoot raises every living fish's shield and makes the boss immune
 * while it fires. m_fishs and m_hashFishs are parallel arrays indexed by position. FishDead clears
 * a position by finding the fish's data table, and the next CallFish refills it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Boss that calls a ring of blue and red fish, shields them while it fires, and lets them go
/// when it dies. Each fish carries its own data table, which FishDead uses to find it.
/// </summary>
public class BossSyAI : BossAI
{
    /// <summary>
    /// Fish are parented here and move from its origin out to their offsets.
    /// </summary>
    public Transform m_traFishParent;

    /// <summary>
    /// Local offsets under m_traFishParent, one fish per entry; odd entries are red fish.
    /// </summary>
    private Vector3[] m_v3FishPoint = new Vector3[] { new Vector3(-1.5f, 0.3f, 0),
                                             new Vector3(1.5f, 0.3f, 0),
                                             new Vector3(-1.2f, -0.8f, 0),
                                             new Vector3(1.2f, -0.8f, 0),
                                             new Vector3(-0.5f, -1.5f, 0),
                                             new Vector3(0.5f, -1.5f, 0) };

    private FishMonsterAI[] m_fishs = new FishMonsterAI[6];         // 每个位置上活着的鱼
    private Hashtable[] m_hashFishs = new Hashtable[6];             // 它们的数据

    /// <summary>
    /// Each cycle waits 0.5 s, calls fish, waits 2 s, shields and fires, then waits 3 s.
    /// </summary>
    protected override IEnumerator BossAttack()
    {
        yield return new WaitForSeconds(0.5f);

        // The skill starts without being awaited and WaitSkillEnd follows it; each skill clears
        // m_bSkillIsEnd on entry and sets it when done.
        StartCoroutine(CallFish());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(2f);

        StartCoroutine(ShieldShoot());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(3f);

        // A fresh coroutine starts the next cycle and this one then ends, so only one cycle runs
        // at a time.
        StartCoroutine(BossAttack());
    }

    /// <summary>
    /// 召唤鱼：只补上空出来的位置
    /// </summary>
    IEnumerator CallFish()
    {
        m_bSkillIsEnd = false;
        StopMove();

        yield return StartCoroutine(AttackAnimation(0.2f));
        StartCoroutine(LoopAttack(false));
        for (int i = 0; i < m_v3FishPoint.Length; i++)
        {
            // Occupied positions are skipped, so a later call replaces only the fish that FishDead
            // cleared.
            if (m_fishs[i] != null)
            {
                continue;
            }
            Hashtable hashFish = new Hashtable();
            // The table gives the fish a reference to the boss, and the same table is the key
            // FishDead searches for.
            hashFish.Add("Boss", this);
            // Odd positions 1, 3 and 5 get red fish; for example, position 3 is red and moves to
            // (1.2, -0.8, 0).
            if (i % 2 == 1)
            {
                hashFish.Add("RedFish", true);
            }
            FishMonsterAI fish = m_mm.FishMonsterDequeue(hashFish) as FishMonsterAI;
            fish.transform.parent = m_traFishParent;
            // Each fish starts at the parent's origin and tweens for 1 s; the 1 s wait below lets
            // the tweens finish before the skill ends.
            fish.transform.localPosition = Vector3.zero;
            TweenPosition.Begin(fish.gameObject, 1, m_v3FishPoint[i]);
            m_fishs[i] = fish;
            m_hashFishs[i] = hashFish;
        }
        yield return new WaitForSeconds(1f);
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 鱼开盾，Boss 连射；有鱼护着时 Boss 不受伤
    /// </summary>
    IEnumerator ShieldShoot()
    {
        m_bSkillIsEnd = false;
        StopMove();

        // bShield becomes true only if some position holds a fish; with none left, the boss takes
        // damage through this attack.
        bool bShield = false;
        foreach (FishMonsterAI fish in m_fishs)
        {
            if (fish != null)
            {
                fish.OpenShield();
                bShield = true;
            }
        }
        m_bd.SetReceiveDamage(!bShield);

        yield return StartCoroutine(AttackAnimation(0.2f));
        StartCoroutine(LoopAttack(false));
        yield return StartCoroutine(FollowBullet(0f, 3, 1f, 3, 0.3f, true));

        foreach (FishMonsterAI fish in m_fishs)
        {
            if (fish != null)
            {
                fish.CloseShield();
            }
        }
        // After firing, shields close on every fish still in place and the boss can be damaged
        // again.
        m_bd.SetReceiveDamage(true);
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 鱼死了，空出它的位置
    /// </summary>
    public void FishDead(Hashtable hashFish)
    {
        // Array.IndexOf compares the tables by reference, since Hashtable keeps object equality. A
        // table that is not in the array, or one already cleared, gives -1 and nothing changes.
        int nPoint = System.Array.IndexOf(m_hashFishs, hashFish);
        if (nPoint >= 0)
        {
            m_fishs[nPoint] = null;
            m_hashFishs[nPoint] = null;
        }
    }

    /// <summary>
    /// Boss 死时所有的鱼一起离场；先关盾，否则鱼不会离开
    /// </summary>
    protected override void SpecialEvent()
    {
        // The loop walks a copy of the array, so positions cleared while fish leave do not change
        // it.
        FishMonsterAI[] fishs = (FishMonsterAI[])m_fishs.Clone();
        foreach (FishMonsterAI fish in fishs)
        {
            if (fish != null)
            {
                fish.CloseShield();
                fish.MonsterOut();
            }
        }
    }
}
