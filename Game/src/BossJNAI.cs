/*
 * Runs a boss that loops forever through a gas-bead phase and a fire-whirl phase. BossAttack
 * starts each skill coroutine, then yields on WaitSkillEnd; each skill keeps m_bSkillIsEnd false
 * until it finishes. ShowGasBeads spawns eleven bead monsters into m_listGasBeads. HideGasBeads
 * pulls the survivors back and stores how many there were in m_nGetGasBeadCount, and that count
 * picks the follow-up shot. SpecialEvent takes out whatever beads are still listed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossJNAI : BossAI
{
    public Transform m_traGasBeadParent;
    public GameObject m_objShieldEffect;
    public GameObject m_objHideGasBeadsEffect;
    public GameObject m_objShootGasBeadsEffect;
  
    private int m_nGetGasBeadCount = 0;
    Hashtable m_hashGasBeadMonster = new Hashtable();
    private List<GasBeadMonsterAI> m_listGasBeads = new List<GasBeadMonsterAI>();
    /// <summary>
    /// Local end positions under m_traGasBeadParent, one bead per entry, so each ShowGasBeads
    /// spawns eleven beads.
    /// </summary>
    private Vector3[] m_v3GasBeadPoint = new Vector3[] { new Vector3(-1.5f, 0.4f, 0),
                                             new Vector3(1.5f, 0.4f, 0),
                                             new Vector3(-1.3f, -0.4f, 0),
                                             new Vector3(1.3f, -0.4f, 0),
                                             new Vector3(-2, 0.2f, 0),
                                             new Vector3(2, 0.2f, 0),
                                             new Vector3(0.7f, -1.1f, 0),
                                             new Vector3(-0.7f, -1.1f, 0),
                                             new Vector3(1.3f, -1.4f, 0),
                                             new Vector3(-1.3f, -1.4f, 0),
                                             new Vector3(0, -1.6f, 0) };

    /// <summary>
    /// Y heights of the fire whirls, spaced 2 apart from 0.5 down to -7.5, one whirl per entry.
    /// </summary>
    float[] m_fFireWhirlPoint = new float[] { 0.5f, -1.5f, -3.5f, -5.5f, -7.5f };
    /// <summary>
    /// Shuffle pool of ±1 directions; ShowFireWhirl adds one entry per whirl and then draws every
    /// entry back out.
    /// </summary>
    private List<int> m_lsitDirection = new List<int>();
    private List<FireWhirlBullet> m_listFireWhirl = new List<FireWhirlBullet>();

    /// <summary>
    /// The beads get 5 seconds between being shown and being hidden, and the last line starts a
    /// fresh BossAttack so the cycle repeats.
    /// </summary>
    protected override IEnumerator BossAttack()
    {
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(ShowGasBeads());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(5);

        StartCoroutine(HideGasBeads());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());

        m_objHideGasBeadsEffect.SetActive(false);
        // The survivor count picks the response: 0 gives a 3 second pause, 1 to 5 the ten-bead
        // volley, and 6 or more the twenty-bead volley under a shield.
        if (m_nGetGasBeadCount <= 0)
        {
            yield return new WaitForSeconds(3f);
        }
        else if (m_nGetGasBeadCount > 0 && m_nGetGasBeadCount < 6)
        {
            m_objShootGasBeadsEffect.SetActive(true);
            StartCoroutine(ShootTenGasBeads());
        }
        else
        {
            m_objShootGasBeadsEffect.SetActive(true);
            StartCoroutine(ShootTwentyGasBeads());
        }
        yield return StartCoroutine(WaitSkillEnd());

        m_objShootGasBeadsEffect.SetActive(false);
        yield return new WaitForSeconds(5);

        StartCoroutine(ShowFireWhirl());
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(3);
        StartCoroutine(BossAttack());
    }

    /// <summary>
    /// 顯示氣泡產生怪物
    /// </summary>
    IEnumerator ShowGasBeads()
    {
        m_bSkillIsEnd = false;
        StopMove();

        yield return StartCoroutine(AttackAnimation(0.2f));
        StartCoroutine(LoopAttack(false));
        for (int i = 0; i < m_v3GasBeadPoint.Length; i++)
        {
            // Each bead gets the boss reference, is parented under m_traGasBeadParent and starts
            // at its origin before tweening out.
            GasBeadMonsterAI gasBead = m_mm.GasBeadMonsterDequeue(m_hashGasBeadMonster) as GasBeadMonsterAI;
            gasBead.SetBoss(m_objCache);
            gasBead.transform.parent = m_traGasBeadParent;
            gasBead.transform.localPosition = Vector3.zero;
            // One-second tween to its slot; the 1 second wait below matches it, so the skill ends
            // once the beads are in place.
            TweenPosition.Begin(gasBead.gameObject, 1, m_v3GasBeadPoint[i]);
            m_listGasBeads.Add(gasBead);
        }
        yield return new WaitForSeconds(1f);
        m_bSkillIsEnd = true;
    }

    void GasBeadDead(GasBeadMonsterAI gasBead)
    {
        m_listGasBeads.Remove(gasBead);
    }

    /// <summary>
    /// 隱藏氣泡產生的怪物
    /// </summary>
    IEnumerator HideGasBeads()
    {
        m_bSkillIsEnd = false;
        StopMove();

        yield return StartCoroutine(AttackAnimation(0.2f));
        m_objHideGasBeadsEffect.SetActive(true);
        StartCoroutine(LoopAttack(false));

        // Iterates a snapshot so the list may change during the loop without breaking the
        // enumeration.
        GasBeadMonsterAI[] gasBeads = m_listGasBeads.ToArray();
        foreach (GasBeadMonsterAI gasBead in gasBeads)
        {
            gasBead.DeadSkillOff();
            TweenPosition tp = TweenPosition.Begin(gasBead.gameObject, 1, Vector3.zero);
            // When the bead reaches the parent origin, HideGasBead takes it out of play.
            tp.onFinished = HideGasBead;
        }

        yield return new WaitForSeconds(1f);
        // Read after the 1 second pull-in tween; beads already removed from m_listGasBeads, e.g.
        // by GasBeadDead, are not counted, so killing more beads leads to a weaker volley.
        m_nGetGasBeadCount = m_listGasBeads.Count;
        m_listGasBeads.Clear();

        yield return new WaitForSeconds(1f);
        m_bSkillIsEnd = true;
    }

    void HideGasBead(UITweener tweener)
    {
        tweener.SendMessage("MonsterOut");
    }

    /// <summary>
    /// 打出氣泡(10個氣泡)
    /// </summary>
    IEnumerator ShootTenGasBeads()
    {
        m_bSkillIsEnd = false;
        // Ten beads at 0.5 second spacing take about 5 seconds, at speed 5.
        for (int i = 0; i < 10; i++)
        {
            GameObject objGasBead = m_bm.GasBeadBulletDequeue(m_traGasBeadParent.position);
            GasBeadsBullet gasBead = objGasBead.GetComponent<GasBeadsBullet>();
            gasBead.Curve();
            gasBead.m_speed = 5;
            gasBead.Init();
            yield return new WaitForSeconds(0.5f);
        }
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 打出氣泡(20個氣泡)
    /// </summary>
    IEnumerator ShootTwentyGasBeads()
    {
        m_bSkillIsEnd = false;
        // Damage is switched off and the shield shown for the 20 shots at 0.3 second spacing,
        // about 6 seconds, and both are restored before the flag is set.
        m_bd.SetReceiveDamage(false);
        m_objShieldEffect.SetActive(true);
        for (int i = 0; i < 20; i++)
        {
            GameObject objGasBead = m_bm.GasBeadBulletDequeue(m_traGasBeadParent.position);
            GasBeadsBullet gasBead = objGasBead.GetComponent<GasBeadsBullet>();
            gasBead.Curve();
            gasBead.m_speed = 7;
            gasBead.Init();
            yield return new WaitForSeconds(0.3f);
        }
        m_objShieldEffect.SetActive(false);
        m_bd.SetReceiveDamage(true);
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 出現火柱
    /// </summary>
    IEnumerator ShowFireWhirl()
    {
        m_bSkillIsEnd = false;
        StopMove();

        yield return StartCoroutine(AttackAnimation(0.2f));
        StartCoroutine(LoopAttack(false));

        // The start sign is random, and flipping it once per whirl gives an alternating set; e.g.
        // starting at 1, the pool gets -1, 1, -1, 1, -1.
        int nDirection = UnityEngine.Random.Range(0, 2) == 1 ? 1 : -1;
        for (int i = 0; i < m_fFireWhirlPoint.Length; i++)
        {
            nDirection *= (-1);
            m_lsitDirection.Add(nDirection);
        }

        //出現時間有些微時間差，以抱持火柱的出現位置一致
        Vector3 position = Vector3.zero;
        // X is read once before the staggered spawns, so all whirls line up in one column even if
        // the boss moves.
        position.x = m_traCache.position.x;
        m_listFireWhirl.Clear();
        for (int i = 0; i < m_fFireWhirlPoint.Length; i++)
        {
            position.y = m_fFireWhirlPoint[i];
            GameObject objFireWhirl = m_bm.FireWhirlBulletDequeue(position);
            FireWhirlBullet fwb = objFireWhirl.GetComponent<FireWhirlBullet>();
            // Draws a random slot, then removes one entry of that value; since only ±1 are stored,
            // five draws empty the pool, keeping the mix of directions fixed while randomizing
            // their order.
            int nRandom = UnityEngine.Random.Range(0, m_lsitDirection.Count);
            nRandom = m_lsitDirection[nRandom];
            m_lsitDirection.Remove(nRandom);
            fwb.SetDirection(nRandom);
            fwb.ShowFireWhirl();
            m_listFireWhirl.Add(fwb);
            yield return new WaitForSeconds(0.3f);
        }

        // Init runs only after all five whirls have appeared 0.3 seconds apart, so they start
        // moving together.
        for (int i = 0; i < m_fFireWhirlPoint.Length; i++)
        {
            m_listFireWhirl[i].Init();
        }

        m_bSkillIsEnd = true;
    }

    protected override void SpecialEvent()
    {
        // Iterates a snapshot so the loop stays valid if taking beads out changes m_listGasBeads.
        GasBeadMonsterAI[] objGasBead = m_listGasBeads.ToArray();
        foreach (GasBeadMonsterAI gasBead in objGasBead)
        {
            gasBead.DeadSkillOff();
            gasBead.MonsterOut();
        }
    }
}
