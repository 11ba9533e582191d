/*
 * Runs a boss that alternates a fan of long bullets with four-beam laser attacks while side
 * spawners keep releasing steel monsters. BossAwake precomputes three row positions per side
 * through m_gpu. Action starts one endless spawn coroutine per enabled row, using that row's speed
 * and cooldown entries. BossAttack runs the bullet fan, then a laser burst, then a laser burst
 * combined with the fan, and restarts itself after each round. SpecialEvent calls RecoverSteel on
 * every steel monster the monster manager reports.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 鋼鐵怪人Boss
/// </summary>
public class BossJXAI : BossAI
{

    /// <summary>
    /// Indexed by row 0 to 2; speed is passed to each spawned monster, and CD is the seconds
    /// between spawns for that row.
    /// </summary>
    private float[] m_fLeftSpeed = { 3, 1, 2 };
    private float[] m_fRightSpeed = { 3.5f, 1.5f, 2.5f };

    private float[] m_fLeftCD = { 2, 5, 3 };
    private float[] m_fRightCD = { 2, 4, 3 };

    private Vector3[] m_v3LeftPosition = new Vector3[3];
    private Vector3[] m_v3RightPosition = new Vector3[3];

    protected override void BossAwake()
    {
        //前中後一二三排
        for (int i = 0; i < 3; i++)
        {
            // Rows step 0.25 down: left y is 0.63, 0.38, 0.13 at x -0.1; right y is 0.53, 0.28,
            // 0.03 at x 1.1.
            m_v3LeftPosition[i] = m_gpu.ComputePoint(-0.1f, 0.63f - i * 0.25f);
            m_v3RightPosition[i] = m_gpu.ComputePoint(1.1f, 0.53f - i * 0.25f);
        }
    }

    protected override IEnumerator BossAttack()
    {
        yield return StartCoroutine(AttackAnimation(0.3f));
        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
        FiveLongBullet();
        yield return StartCoroutine(MonsterAttackEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(1f);

        StartCoroutine(InitBossLaser(false));
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(1f);

        StartCoroutine(InitBossLaser(true));
        yield return StartCoroutine(WaitSkillEnd());
        yield return StartCoroutine(AttackStop());
        yield return new WaitForSeconds(1f);
        StartCoroutine(BossAttack());
    }

    private void FiveLongBullet()
    {
        //0~2前排左治右  3~5後排左治右
        GameObject[] objLongBullets = new GameObject[6];
        Transform[] tarLongBullets = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            objLongBullets[i] = m_bm.LongBulletDequeue(m_traFirePoint.position);
            tarLongBullets[i] = objLongBullets[i].transform;
        }
        // The front row turns 12, 36 and 60 degrees one way about the vertical axis; rotating
        // about down mirrors these for the back row, giving a symmetric fan of six.
        tarLongBullets[0].Rotate(Vector3.up * 12);
        tarLongBullets[1].Rotate(Vector3.up * 36);
        tarLongBullets[2].Rotate(Vector3.up * 60);

        tarLongBullets[3].Rotate(Vector3.down * 12);
        tarLongBullets[4].Rotate(Vector3.down * 36);
        tarLongBullets[5].Rotate(Vector3.down * 60);

        for (int i = 0; i < 6; i++)
        {
            LongBulletShape lbs = objLongBullets[i].GetComponent<LongBulletShape>();
            lbs.Init(5, 0, m_fBulletSpeed, true);
        }

        StartCoroutine(FollowBullet(0.5f, 1, 0f, 2, 0.3f, false));
    }

    private IEnumerator InitBossLaser(bool bTogether)
    {
        m_bSkillIsEnd = false;
        StopMove();
        GameObject[] objBossLasers = new GameObject[4];
        Transform[] traBossLasers = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            objBossLasers[i] = m_bm.BossLaserDequeue(m_traFirePoint.position);
            traBossLasers[i] = objBossLasers[i].transform;
        }

        // Lasers 0 and 2 sit at x = 2 and lasers 1 and 3 at x = -2, all aimed at the player; 2 and
        // 3 are then swung 60 degrees in opposite directions.
        Vector3 initPoint0 = traBossLasers[0].position;
        initPoint0.x = 2;
        traBossLasers[0].position = initPoint0;
        traBossLasers[0].LookAt(m_traPlayer, m_traPlayer.forward);

        traBossLasers[2].position = initPoint0;
        traBossLasers[2].LookAt(m_traPlayer, m_traPlayer.forward);
        traBossLasers[2].Rotate(Vector3.down, -60);

        initPoint0.x -= 4;
        traBossLasers[1].position = initPoint0;
        traBossLasers[1].LookAt(m_traPlayer, m_traPlayer.forward);

        traBossLasers[3].position = initPoint0;
        traBossLasers[3].LookAt(m_traPlayer, m_traPlayer.forward);
        traBossLasers[3].Rotate(Vector3.down, 60);

        // The lasers are initialised before the jump animation, so they are active while the boss
        // winds up.
        for (int i = 0; i < 4; i++)
        {
            BossLaser boss = objBossLasers[i].GetComponent<BossLaser>();
            boss.Init();
        }

        yield return StartCoroutine(JumpAnimation());
        StartCoroutine(LoopAttack(true));
        yield return new WaitForSeconds(0.5f);
        m_am.PlayBossBigAttackSound();
        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);
        // With bTogether the bullet fan fires alongside the lasers, which makes the third attack
        // of each round the combined one.
        if (bTogether) FiveLongBullet();

        yield return new WaitForSeconds(0.5f);
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 呼叫鋼鐵怪人
    /// </summary>
    protected override IEnumerator Action()
    {
        for (int i = 0; i < 3; i++)
        {
            StartCoroutine(CallSteelMonster(i, true, m_fLeftSpeed[i], m_v3LeftPosition[i], m_fLeftCD[i]));
            StartCoroutine(CallSteelMonster(i, false, m_fRightSpeed[i], m_v3RightPosition[i], m_fRightCD[i]));
        }
        yield return null;
    }

    IEnumerator CallSteelMonster(int nNum, bool bLeft, float speed, Vector3 position, float cd)
    {
        // These two exits leave four spawners: left rows 0 and 1 and right rows 1 and 2; e.g. left
        // row 0 spawns at speed 3 every 2 seconds.
        if (nNum == 0 && !bLeft) yield break;
        if (nNum == 2 && bLeft) yield break;
        while (true)
        {
            MainManage.GetMonsterManage().SteelMonsterDequeue(bLeft, speed, position);
            yield return new WaitForSeconds(cd);
        }
    }

    protected override void SpecialEvent()
    {
        List<SteelMonsterAI> listSteels = m_mm.GetAllSteelInScene();
        // Copies into an array so the loop does not depend on listSteels staying unchanged while
        // RecoverSteel runs.
        SteelMonsterAI[] steels = new SteelMonsterAI[listSteels.Count];
        for (int i = 0; i < listSteels.Count; i++) steels[i] = listSteels[i];
        for (int i = 0; i < steels.Length; i++)
            steels[i].RecoverSteel();
    }

}
