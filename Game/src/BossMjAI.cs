/*
 * Runs a boss that fires three lightning bullets, then a spread of five diffusion light bullets,
 * and repeats. Start instantiates one sheep-fish monster, whose AI receives the damage percent and
 * is taken out in SpecialEvent. The diffusion bullets are kept in m_objDiffusionLightBullets so
 * SpecialEvent can destroy those still active.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// shee&fish Boss
/// </summary>
public class BossMjAI : BossAI
{
    public GameObject m_preSheepFishMonster;
    private SheepFishMonsterAI m_sfmAI;

    /// <summary>
    /// Paired by index, these give three horizontal bands for the SkillOne targets: left, middle
    /// and right.
    /// </summary>
    private float[] m_fMinRange = { -0.05f, 0.35f, 0.85f };
    private float[] m_fMaxRange = { 0.15f, 0.55f, 1.05f };

    //跟實際物件的角度好像是反的
    private float[] m_fAngle = {-25,          10,    60,   120,   250};
    /// <summary>
    /// Holds the last five bullets from SkillTwo; entries stay null until SkillTwo first runs,
    /// hence the null check in SpecialEvent.
    /// </summary>
    private GameObject[] m_objDiffusionLightBullets = new GameObject[5];

    void Start()
    {
        GameObject newSSMonster = Instantiate(m_preSheepFishMonster) as GameObject;
        m_sfmAI = newSSMonster.GetComponent<SheepFishMonsterAI>();
    }

    /// <summary>
    /// 綿羊魚攻擊
    /// </summary>
    protected override IEnumerator BossAttack()
    {
        yield return StartCoroutine(AttackAnimation(0.6f));
        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
        // SkillOne is not awaited; the boss waits on MonsterAttackEnd instead.
        StartCoroutine(SkillOne());
        yield return StartCoroutine(MonsterAttackEnd());
        yield return new WaitForSeconds(1);

        yield return StartCoroutine(SkillTwo());

        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(1);
        StartCoroutine(BossAttack());
    }

    /// <summary>
    /// 射出三角型閃電子彈
    /// </summary>
    /// <returns></returns>
    private IEnumerator SkillOne()
    {
        Vector3 v3TargetPoint = Vector3.zero;
        GameObject bullet = null;
        for (int i = 0; i < 3; i++)
        {

            bullet = m_bm.TriangleLightningBulletDequeue(m_traFirePoint.position);
            TriangleLightningBullet tlb = bullet.GetComponent<TriangleLightningBullet>();
            // Bullet i aims inside band i, e.g. bullet 1 at x between 0.35 and 0.55, at a height
            // of 0.55 to 0.65.
            v3TargetPoint = m_gpu.ComputePoint( Random.Range(m_fMinRange[i], m_fMaxRange[i]), Random.Range(0.55f, 0.65f));
            tlb.SetTargetPoint(v3TargetPoint);
            tlb.Init();
        }
        yield return null;
    }

    /// <summary>
    /// 月亮長出綿羊魚兵
    /// </summary>
    private IEnumerator SkillTwo()
    {
        m_bSkillIsEnd = false;
        StopMove();

        yield return StartCoroutine(JumpAnimation());
        StartCoroutine(LoopAttack(true));

        yield return new WaitForSeconds(0.5f);
        m_am.PlayBossBigAttackSound();
        for (int i = 0; i < m_objDiffusionLightBullets.Length; i++)
        {
            m_objDiffusionLightBullets[i] = m_bm.DiffusionLightBulletDequeue(m_traFirePoint.position);
            DiffusionLightBullet dlb = m_objDiffusionLightBullets[i].GetComponent<DiffusionLightBullet>();
            // Rotate is relative, so the pooled bullet's angle is zeroed first; otherwise the new
            // angle would add onto its previous one.
            m_objDiffusionLightBullets[i].transform.localEulerAngles = Vector3.zero;
            dlb.Init();
            // The integer Range gives -10 to 9, so bullet 0 ends up between -35 and -16 degrees.
            float randomAngle = m_fAngle[i] + Random.Range(-10, 10);
            m_objDiffusionLightBullets[i].transform.Rotate(Vector3.forward * randomAngle);
        }
        yield return new WaitForSeconds(4);
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 給予綿羊魚兵屬性
    /// </summary>
    /// <param name="percent"></param>
    protected override void RetinueDamagePercent(float percent)
    {
        m_sfmAI.RetinueDamagePercent(percent);
    }

    protected override void SpecialEvent()
    {
        m_sfmAI.MonsterOut();
        m_sfmAI.MonsterOut();
        for (int i = 0; i < m_objDiffusionLightBullets.Length; i++)
        {
            // Skips slots never filled and bullets already inactive.
            if (m_objDiffusionLightBullets[i] != null && m_objDiffusionLightBullets[i].activeSelf)
            {
                m_objDiffusionLightBullets[i].SendMessage("Destroy");
            }
        }
    }
}
