/*
 * Runs a boss that repeats four skills; some of them run as parallel coroutines beside LoopAttack.
 * BossAwake sets the range of sideways force for the physics bullets from the monster border, the
 * middle and target points for the rush, three arc spawn points off each side, and spawn templates
 * for exploding cubes and ice columns. Skills set m_bSkillIsEnd false while running and true when
 * done. SkillFour moves the boss itself through m_traCache and brings it back to where it began.
 * OnPlayEnd keeps the rush texture repeating, and SpecialEvent ends the power effect that SkillTwo
 * leaves in be.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BossXSAI : BossAI
{
    public GameObject m_objRushEffect;
    public TextureAnimation m_taRushEffect;

    /// <summary>
    /// y stays 1; ShootPhysicsBullet overwrites x for each bullet before scaling the vector into a
    /// force.
    /// </summary>
    UnityEngine.Vector3     m_v3Force       = new UnityEngine.Vector3(0.0f, 1.0f, 0.0f);
    UnityEngine.Vector3     m_v3MiddlePosition  = UnityEngine.Vector3.zero;
    UnityEngine.Vector3     m_v3TargetPosition  = UnityEngine.Vector3.zero;

    UnityEngine.Vector3[]     m_v3LeftPosition    = new UnityEngine.Vector3[3];
    UnityEngine.Vector3[]     m_v3RightPosition   = new UnityEngine.Vector3[3];
    /// <summary>
    /// Set in BossAwake to 5% of the monster border's min and max x.
    /// </summary>
    float                   m_fMinFoce      = 0.0f;
    float                   m_fMaxFoce      = 0.0f;

    /// <summary>
    /// Lanes still free in the current CallIceColumn round; the list is refilled at the start of
    /// every round.
    /// </summary>
    List<int>               initPoint     = new List<int>() { 0, 1, 2, 3, 4 };
    Hashtable               m_hashExpCube = new Hashtable();
    Hashtable[]             m_hashIceColumn = new Hashtable[3];
    BaseEffect be;

    /// <summary>
    /// Two three-bullet fans for SkillTwo; each is turned by the sway angle, the left fan the
    /// opposite way from the right.
    /// </summary>
    float[]  m_fLeftAngle    = new float[3] { -60, -30.0f, 0.0f };
    float[]  m_fRightAngle   = new float[3] { 0.0f, 30.0f, 60 };

    //初始化
    protected override void BossAwake()
    {
        //初始化力度
        m_fMinFoce = m_gpu.m_v3MonsterBorderMin.x * 0.05f;
        m_fMaxFoce = m_gpu.m_v3MonsterBorderMax.x * 0.05f;

        m_v3MiddlePosition = m_gpu.ComputePoint(0.5f, 0.5f);
        m_v3MiddlePosition.z = m_traCache.position.z;

        m_v3TargetPosition = m_gpu.ComputePoint(0.5f, 0.05f);
        m_v3TargetPosition.z = m_traCache.position.z;

        for (int i = 0; i < 3; i++)
        {
            // For i = 0 to 2 the second argument is 1.0, 0.9 and 0.8; the first argument is -0.2
            // on the left and 1.2 on the right, beyond the 0 to 1 span used for the other points.
            m_v3LeftPosition[i]     = m_gpu.ComputePoint(-0.2f, 1.0f - i * 0.1f);
            m_v3RightPosition[i]     = m_gpu.ComputePoint(1.2f, 1.0f - i * 0.1f);
        }
        m_hashExpCube.Add("MoveType", 0);
        m_hashExpCube.Add("StartPoint", 30);
        m_hashExpCube.Add("EndPoint", 40);

        for (int i = 0; i < m_hashIceColumn.Length; i++)
        {
            m_hashIceColumn[i]    = new Hashtable();
            m_hashIceColumn[i].Add("MonsterType", i);
            m_hashIceColumn[i].Add("MoveType", 0);
            m_hashIceColumn[i].Add("StartPoint", 0);
            m_hashIceColumn[i].Add("EndPoint", 25);
        }
    }

    protected override IEnumerator BossAttack()
    {
        yield return StartCoroutine(AttackAnimation(0.7f));

        // SkillOne and SkillTwo are started without waiting; this step waits only on LoopAttack.
        StartCoroutine(SkillOne());
        StartCoroutine(SkillTwo());

        yield return StartCoroutine(LoopAttack(false));

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(AttackAnimation(0.7f));

        StartCoroutine(SkillThree());

        yield return StartCoroutine(LoopAttack(false));

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(1.0f);

        yield return StartCoroutine(SkillFour());

        yield return StartCoroutine(AttackStop());

        yield return new WaitForSeconds(1.0f);

        StartCoroutine(BossAttack());
    }

    IEnumerator SkillOne()
    {
        // Three volleys, 0.5 seconds apart, of ten cubes each; cube i runs from lane 30 + i to 40
        // + i, so lanes 30 to 39 lead to 40 to 49.
        for (int nTimes = 0; nTimes < 3; nTimes++)
        {
            for (int i = 0; i < 10; i++)
            {
                m_hashExpCube["StartPoint"] = 30 + i;
                m_hashExpCube["EndPoint"] = 40 + i;

                m_mm.ExpMonsterDequeue(m_hashExpCube);
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator SkillTwo()
    {
        m_bSkillIsEnd = false;

        StopMove();
        be = m_em.BossPowerEffectDequeue(m_traFirePoint.position, Vector3.one, true);

        GameObject bullet               = null;
        Vector3    v3FirePoint = m_traFirePoint.position;

        float   fTime               = 0.0f;
        float   angle               = 0.0f;
        int     nTimes              = 0;
        int     direction           = 1;

        // fTime rises by 0.3 per pass until it reaches 8, giving about 27 passes of six bullets.
        while (fTime < 8.0f)
        {
            fTime += 0.3f;
            nTimes++;

            // The sway angle moves 5 degrees per pass and reverses each time nTimes is a multiple
            // of 7: it climbs 5, 10, … 30, turns back to 25 at pass 7, and reaches -5 at pass 13
            // before turning again.
            direction = nTimes % 7 == 0 ? direction * (-1) : direction;

            angle += (5 * direction);

            for (int i = 0; i < 3; i++)
            {
                bullet = m_bm.BossBulletDequeue(v3FirePoint);
                bullet.transform.localScale = Vector3.one * 3.0f;
                bullet.transform.Rotate(Vector3.up, m_fLeftAngle[i] - angle);
                BossBullet bb = bullet.GetComponent<BossBullet>();
                bb.m_speed = 10.0f;
                bb.Init();
            }

            for (int i = 0; i < 3; i++)
            {
                bullet = m_bm.BossBulletDequeue(v3FirePoint);
                bullet.transform.localScale = Vector3.one * 3.0f;
                bullet.transform.Rotate(Vector3.up, m_fRightAngle[i] + angle);
                BossBullet bb = bullet.GetComponent<BossBullet>();
                bb.m_speed = 10.0f;
                bb.Init();
            }

            yield return new WaitForSeconds(0.3f);
        }
        be.LoopEnd();
        m_bSkillIsEnd = true;
    }

    IEnumerator SkillThree()
    {
        m_bSkillIsEnd = false;

        StopMove();

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);

        int nShootTimes = 5;

        // CallIceColumn runs in parallel for 12 seconds (4 rounds of 3 one-second waits), the same
        // span as the two arc loops below (10 × 1.2 seconds).
        StartCoroutine(CallIceColumn());

        while (nShootTimes > 0)
        {
            nShootTimes--;
            Arc(m_v3LeftPosition, 45.0f);
            Arc(m_v3RightPosition, -45.0f);
            yield return new WaitForSeconds(1.2f);
        }

        // The follow volley is started between the two arc phases and runs alongside the second
        // one.
        StartCoroutine(FollowBullet(0.0f, 1, 0.0f, 3, 0.3f, true));

        nShootTimes = 5;

        while (nShootTimes > 0)
        {
            nShootTimes--;
            Arc(m_v3LeftPosition, 45.0f);
            Arc(m_v3RightPosition, -45.0f);
            yield return new WaitForSeconds(1.2f);
        }

        m_bSkillIsEnd = true;
    }

    void Arc(Vector3 [] v3Point, float angle)
    {
        float[]     arrayfSpeed   =   { 8.0f, 9.0f, 10.0f };

        // One random draw picks which of the three side points the arc bullet spawns at, and a
        // second picks its speed of 8, 9 or 10.
        int nRandNum = UnityEngine.Random.Range(0, 3);

        GameObject bullet           = m_bm.BossArcBulletDequeue(v3Point[nRandNum], Vector3.one * 2f);
        bullet.transform.Rotate(Vector3.up * angle);
        BaseBullet bb               = bullet.GetComponent<BaseBullet>();

        nRandNum                    = UnityEngine.Random.Range(0, 3);
        bb.m_speed                  = arrayfSpeed[nRandNum];

        bb.Init();
    }

    /// <summary>
    /// 黏板
    /// </summary>
    /// <returns></returns>
    IEnumerator CallIceColumn()
    {
        int nTimes = 0;

        while (nTimes < 4)
        {
            nTimes++;

            initPoint = new List<int>() { 0, 1, 2, 3, 4 };

            int nRandomNum = 0;

            for (int i = 0; i < 3; i++)
            {
                Hashtable IceColumn = new Hashtable();

                // Picks one of the three column templates at random, then a lane not yet used this
                // round; the end lane is 25 past the start.
                nRandomNum = UnityEngine.Random.Range(0, 3);
     
                IceColumn = m_hashIceColumn[nRandomNum];

                nRandomNum    = UnityEngine.Random.Range(0, initPoint.Count);


                IceColumn["StartPoint"] = initPoint[nRandomNum];
                IceColumn["EndPoint"]   = initPoint[nRandomNum] + 25;

                initPoint.RemoveAt(nRandomNum);

                m_mm.IceColumnMonsterDequeue(IceColumn);

                yield return new WaitForSeconds(1.0f);
            }
        }
    }

    IEnumerator SkillFour()
    {
        m_bSkillIsEnd = false;

        StopMove();

        yield return StartCoroutine(AttackAnimation(0.7f));

        m_em.BossShootEffectDequeue(m_traFirePoint.position, Vector3.one, false);

        // The physics bullets are released by their own coroutine while the jump and big attack
        // animations play.
        StartCoroutine(ShootPhysicsBullet());
        yield return StartCoroutine(JumpAnimation());
        yield return StartCoroutine(BigAttackAnimation(0.5f));

        m_am.PlayBossBigAttackSound();

        StartCoroutine(LoopAttack(true));

        m_objRushEffect.SetActive(true);
        m_taRushEffect.PlayTexture(this, 1);


        Vector3 v3Original = m_traCache.position;

        // Only x follows the player, so the rush drops to the player's column but keeps the
        // heights computed in BossAwake.
        m_v3MiddlePosition.x = m_traPlayer.position.x;
        m_v3TargetPosition.x = m_traPlayer.position.x;


        float fPercent = 0.0f;

        while (fPercent < 1.0f)
        {
            // At 6 × deltaTime per frame each leg takes about 1/6 second. Vector3.Lerp clamps t to
            // 0..1, so the last frame lands exactly on the end point even when fPercent passes 1.
            fPercent += (Time.deltaTime * 6.0f);
            m_traCache.position = Vector3.Lerp(v3Original, m_v3MiddlePosition, fPercent);

            yield return null;
        }

        fPercent = 0.0f;

        while (fPercent < 1.0f)
        {
            fPercent += (Time.deltaTime * 6.0f);
            m_traCache.position = Vector3.Lerp(m_v3MiddlePosition, m_v3TargetPosition, fPercent);

            yield return null;
        }

        m_objRushEffect.SetActive(false);

        // The landing effect sits 1 unit below the boss and 3 units further along z.
        Vector3 v3EffectPosition = m_traCache.position;
        v3EffectPosition.y      -= 1.0f;
        v3EffectPosition.z      += 3.0f;

        m_em.BossJumpEffectDequeue(v3EffectPosition, UnityEngine.Vector3.one, false);

        yield return new WaitForSeconds(0.5f);

        fPercent = 0.0f;

        while (fPercent < 1.0f)
        {
            // The return leg runs at half the speed, about 1/3 second.
            fPercent += (Time.deltaTime * 3.0f);
            m_traCache.position = Vector3.Lerp(m_v3TargetPosition, v3Original, fPercent);

            yield return null;
        }

        m_bSkillIsEnd = true;
    }

    IEnumerator ShootPhysicsBullet()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject bullet = m_bm.BossPhysicsBulletDequeue(m_traFirePoint.position);
            bullet.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            BossPhysicsBullet bpb = bullet.GetComponent<BossPhysicsBullet>();

            bpb.m_rigCache.useGravity   = true;
            bpb.m_rigCache.isKinematic  = false;


            // Both ends of the range are shifted by 5% of the boss's x. For example, with border x
            // of -10 and 10 and the boss at x 4, min and max are -0.5 and 0.5, fTemp is 0.2, and
            // force falls between -0.7 and 0.3, which leans the throw back toward the middle.
            float fTemp     = m_traCache.position.x * 0.05f;
            float force     = Random.Range(m_fMinFoce - fTemp, m_fMaxFoce - fTemp);

            m_v3Force.x     = force;

            // Integer Range gives 250 to 349, which scales both the sideways force and the upward
            // force set by y = 1.
            bpb.m_rigCache.AddForce(m_v3Force * (Random.Range(250,350)));

            bpb.Init();

            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// When playback 1 ends it is started again, so the rush texture repeats until SkillFour hides
    /// m_objRushEffect.
    /// </summary>
    public override void OnPlayEnd(int nWhichOne)
    {
        base.OnPlayEnd(nWhichOne);

        if (nWhichOne == 1)
        {
            m_taRushEffect.PlayTexture(this, 1);
        }
    }

    protected override void SpecialEvent()
    {
        if (be != null && be.gameObject.activeSelf)
        {
            be.LoopEnd();
        }
    }
}
