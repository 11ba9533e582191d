/*
 * Runs a boss that repeats four skills in a fixed order, with a pause and AttackStop between
 * skills. BossAwake computes ten target points in a row and two shoot points on either side, all
 * moved to the fire point's depth. SkillTwo and SkillThree share a pattern: in each of five rounds
 * they fire a mirrored pair from the shoot points at moving targets, plus two bullets near the
 * boss aimed at where the player stood when the skill began. be holds the latest power effect so
 * SpecialEvent can end its loop.
 */
using UnityEngine;
using System.Collections;

public class BossTXAI : BossAI
{
    Vector3[]   m_v3TargetPoints    = new Vector3[10];  //目标点
    Vector3[]   m_v3ShootPoints     = new Vector3[2];   //发射点
    BaseEffect be;

    //初始化
    protected override void BossAwake()
    {
        for (int i = 0; i < m_v3TargetPoints.Length; i++)
        {
            // For i from 0 to 9 the first argument runs 0.05, 0.15, … 0.95 at a fixed 0.95, and z
            // is replaced by the fire point's z.
            m_v3TargetPoints[i]   = m_gpu.ComputePoint(0.05f + i * 0.1f, 0.95f);
            m_v3TargetPoints[i].z = m_traFirePoint.position.z;
        }

        m_v3ShootPoints[0]      = m_gpu.ComputePoint(0.05f, 0.5f);
        m_v3ShootPoints[0].z    = m_traFirePoint.position.z;

        m_v3ShootPoints[1]      = m_gpu.ComputePoint(0.95f, 0.5f);
        m_v3ShootPoints[1].z    = m_traFirePoint.position.z;
    }

    /// <summary>
    /// Order: SkillOne, SkillTwo, SkillThree, SkillFour, with waits of 1, 2, 1 and 0.5 seconds
    /// after AttackStop.
    /// </summary>
    protected override IEnumerator BossAttack()
    {
        yield return new WaitForSeconds(0.5f);

        yield return StartCoroutine(SkillOne());

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(SkillTwo());

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(2.0f);

        yield return StartCoroutine(SkillThree());

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(SkillFour());

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(0.5f);

        // Starting a new coroutine instead of looping lets this one end while the cycle carries
        // on.
        StartCoroutine(BossAttack());
    }

    /// <summary>
    /// 跳跳超超人
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillOne()
    {
        m_bSkillIsEnd = false;

        StopMove();

        yield return StartCoroutine(AttackAnimation(0.4f));

        be = m_em.BossPowerEffectDequeue(m_traFirePoint.position, Vector3.one, true);
        StartCoroutine(LoopAttack(false));

        // The player position is captured once, so every spiral arm is aimed around where the
        // player stood at the start.
        Vector3 v3PlayerPosition    = m_traPlayer.position;

        float   fTime               = 0.0f;
        float   [] fAngle= new float[3]{ 0, 120.0f, 240.0f};

        // fTime rises by 0.1 each pass, giving about 50 passes spaced 0.1 seconds apart, roughly 5
        // seconds of fire.
        while (fTime < 5.0f)
        {
            fTime += 0.1f;

            for (int i = 0; i < 3; i++)
            {
                // All three arms turn by -20 degrees per pass while staying 120 apart; after the
                // first pass they sit at -20, 100 and 220.
                fAngle[i] -= 20;
                GameObject bullet = m_bm.BossBulletDequeue(m_traFirePoint.position);

                bullet.transform.LookAt(v3PlayerPosition, m_traPlayer.forward);
                bullet.transform.Rotate(Vector3.up, fAngle[i]);

                BaseBullet bb = bullet.GetComponent<BaseBullet>();
                bb.m_speed = m_fBulletSpeed;
                bb.Init();
            }
            yield return new WaitForSeconds(0.1f);
        }
        be.LoopEnd();
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 章鱼渣渣匣
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillTwo()
    {
        m_bSkillIsEnd = false;

        StopMove();

        yield return StartCoroutine(AttackAnimation(0.4f));

        StartCoroutine(LoopAttack(false));

        Vector3 v3PlayerPosition  = m_traPlayer.position;

        int     nTimes = 0;

        // nLeft is 1 when the player is to the right of the fire point and -1 otherwise; it sets
        // which way the offsets in CallLongBullet sweep.
        int     nLeft = (m_traFirePoint.position.x) < (m_traPlayer.position.x) ? 1 : -1;

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);

        while (nTimes < 5)
        {
            Vector3 v3TempPosition = m_traFirePoint.position;

            PatternLongBullet(nTimes);
            // The second bullet is 2 units higher and uses -nLeft, so the two bullets sweep in
            // opposite directions as nTimes grows.
            CallLongBullet(v3TempPosition, nLeft, nTimes, v3PlayerPosition);

            v3TempPosition.y += 2;
            CallLongBullet(v3TempPosition, -nLeft, nTimes, v3PlayerPosition);
            nTimes++;

            yield return new WaitForSeconds(0.3f);
        }

        m_bSkillIsEnd = true;
    }

    void CallLongBullet(Vector3 v3FirePoint, int nLeft, int nTimes, Vector3 v3PlayerPosition)
    {
        // For nTimes 0 to 4 the offset is -3, -1.5, 0, 1.5 and 3, times nLeft, so successive
        // rounds walk across the boss.
        v3FirePoint.x += (nTimes - 2) * 1.5f * nLeft;

        GameObject bullet = m_bm.LongBulletDequeue(v3FirePoint);
        bullet.transform.LookAt(v3PlayerPosition, m_traPlayer.forward);

        BaseBulletShape bbs = bullet.GetComponent<BaseBulletShape>();
        bbs.Init(5, 0, 9, true);
    }

    void PatternLongBullet(int nTimes)
    {
        GameObject bulletLeft = m_bm.LongBulletDequeue(m_v3ShootPoints[0]);
        GameObject bulletRight = m_bm.LongBulletDequeue(m_v3ShootPoints[1]);
        // The left shooter aims at target 9 - nTimes and the right at target nTimes: at nTimes 0
        // they aim at targets 9 and 0, and at nTimes 4 at 5 and 4, so the aims cross inward.
        // Callers pass 0 to 4, which keeps both indices inside the array.
        bulletLeft.transform.LookAt(m_v3TargetPoints[9 - nTimes], m_traPlayer.forward);
        bulletRight.transform.LookAt(m_v3TargetPoints[nTimes], m_traPlayer.forward);

        BaseBulletShape bbsLeft = bulletLeft.GetComponent<BaseBulletShape>();
        BaseBulletShape bbsRight = bulletRight.GetComponent<BaseBulletShape>();

        bbsLeft.Init(5, 0, 9, true);
        bbsRight.Init(5, 0, 9, true);
    }

    /// <summary>
    /// 螺牛
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillThree()
    {
        // Same round structure as SkillTwo but with bend bullets, rounds 0.5 seconds apart, and a
        // power effect that ends after the last round.
        m_bSkillIsEnd = false;

        StopMove();

        yield return StartCoroutine(JumpAnimation());
        yield return StartCoroutine(BigAttackAnimation(0.2f));

        m_am.PlayBossBigAttackSound();

        be = m_em.BossPowerEffectDequeue(m_traFirePoint.position, Vector3.one, true);
        StartCoroutine(LoopAttack(true));

        int     nLeft   = (m_traFirePoint.position.x) < (m_traPlayer.position.x) ? 1 : -1;
        Vector3 v3PlayerPosition    = m_traPlayer.position;

        int nTimes = 0;

        while (nTimes < 5)
        {
            Vector3 v3TempPosition = m_traFirePoint.position;

            PatternBendBullet(nTimes);
            CallBendBullet(v3TempPosition, nLeft, nTimes, v3PlayerPosition);

            v3TempPosition.y += 2;
            CallBendBullet(v3TempPosition, -nLeft, nTimes, v3PlayerPosition);
            nTimes++;

            yield return new WaitForSeconds(0.5f);
        }

        be.LoopEnd();
        m_bSkillIsEnd = true;
    }

    void CallBendBullet(Vector3 v3FirePoint, int nLeft, int nTimes, Vector3 v3PlayerPosition)
    {
        v3FirePoint.x += (nTimes - 2) * 1.5f * nLeft;      

        GameObject bullet = m_bm.BengBulletDequeue(v3FirePoint);
        bullet.transform.LookAt(v3PlayerPosition, m_traPlayer.forward);

        BengBulletShape bbs = bullet.GetComponent<BengBulletShape>();
        // The bend bullet gets the player's captured position and the side sign, the same sign
        // used for its x offset.
        bbs.SetParameter(v3PlayerPosition, nLeft);
        bbs.Init(5, 0, 9, true);
    }

    void PatternBendBullet(int nTimes)
    {
        GameObject bulletLeft = m_bm.BengBulletDequeue(m_v3ShootPoints[0]);
        GameObject bulletRight = m_bm.BengBulletDequeue(m_v3ShootPoints[1]);

        bulletLeft.transform.LookAt(m_v3TargetPoints[9 - nTimes], m_traPlayer.forward);
        bulletRight.transform.LookAt(m_v3TargetPoints[nTimes], m_traPlayer.forward);

        BengBulletShape bbsLeft     = bulletLeft.GetComponent<BengBulletShape>();
        BengBulletShape bbsRight    = bulletRight.GetComponent<BengBulletShape>();


        // Each shooter's bend bullet gets its own target point, with +1 for the left shooter and
        // -1 for the right.
        bbsLeft.SetParameter(m_v3TargetPoints[9 - nTimes], 1);
        bbsRight.SetParameter(m_v3TargetPoints[nTimes], -1);

        bbsLeft.Init(5, 0, 9, true);
        bbsRight.Init(5, 0, 9, true);
    }

    /// <summary>
    /// 螺圈圈
    /// </summary>
    /// <returns></returns>
    IEnumerator SkillFour()
    {
        m_bSkillIsEnd = false;

        StopMove();

        yield return StartCoroutine(JumpAnimation());

        yield return StartCoroutine(BigAttackAnimation(0.2f));

        m_am.PlayBossBigAttackSound();

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);

        StartCoroutine(LoopAttack(true));

        // Three rings, 0.5 seconds apart, each of 20 bullets turned 18 degrees apart, which covers
        // a full 360 degrees.
        for (int nTimes = 0; nTimes < 3; nTimes++)
        {
            for (int i = 0; i < 20; i++)
            {
                GameObject bullet = m_bm.BossBulletDequeue(m_traFirePoint.position);
                bullet.transform.Rotate(Vector3.up, 18 * i);

                BaseBullet bb = bullet.GetComponent<BaseBullet>();
                bb.m_speed = m_fBulletSpeed;
                bb.Init();
            }

            yield return new WaitForSeconds(0.5f);
        }
        m_bSkillIsEnd = true;
    }

    protected override void SpecialEvent()
    {
        if (be != null && be.gameObject.activeSelf)
        {
            be.LoopEnd();
        }
    }
}
