/*
 * Boss subclass whose attack cycle runs four phases in order and then restarts. The phases are
 * random falling bullet waves with aimed shots, two S-shaped streams with aimed bursts, monsters
 * summoned from two fixed spawn setups, and a jump followed by large arc bullets. Each phase
 * clears m_bSkillIsEnd while it runs. Three of the four phases start LoopAttack, which repeats the
 * attack clip until the flag is set again. The cycle waits on AttackStop and a one-second pause
 * between phases.
 */
using System.Collections;
using UnityEngine;

public class BossCNAI : BossAI
{
    /// <summary>
    /// Fixed spawn data for the first monster of each pair: start point 5, end point 24.
    /// </summary>
    private Hashtable m_hashBidRedDuckOneData = new Hashtable();       //召唤大红鸭数据
    /// <summary>
    /// Spawn data for the second monster of each pair: start point 15, end point 14.
    /// </summary>
    private Hashtable m_hashBidRedDuckTwoData = new Hashtable();        //召唤大红鸭数据

    protected override void BossAwake()
    {
        m_hashBidRedDuckOneData.Add("MonsterType", 2);
        m_hashBidRedDuckOneData.Add("MoveType", 2);
        m_hashBidRedDuckOneData.Add("StartPoint", 5);
        m_hashBidRedDuckOneData.Add("EndPoint", 24);

        m_hashBidRedDuckTwoData.Add("MonsterType", 2);
        m_hashBidRedDuckTwoData.Add("MoveType", 2);
        m_hashBidRedDuckTwoData.Add("StartPoint", 15);
        m_hashBidRedDuckTwoData.Add("EndPoint", 14);
    }

    protected override IEnumerator BossAttack()
    {
        yield return StartCoroutine( AttackAnimation( 0.6f ) );
        m_em.BossShootEffectDequeue( m_traFirePoint.position, Vector3.one, false );
        // This skill starts its own LoopAttack, so the cycle next waits for the attack clip name
        // to change and for LoopAttack to finish.
        yield return StartCoroutine( ShootSixBullets() );

        yield return StartCoroutine( IsPlayAttackAnimation() );
        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );
        yield return StartCoroutine( ShootS() );

        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );

        yield return StartCoroutine( AttackAnimation( 0.6f ) );
        m_em.BossShootEffectDequeue( m_traFirePoint.position, Vector3.one, false );
        // Runs alongside the clip-end wait; WaitSkillEnd holds the cycle until both rounds and the
        // 3 s tail are done.
        StartCoroutine( CallBigRedDuck() );
        StartCoroutine( MonsterAttackEnd() );
        yield return StartCoroutine( WaitSkillEnd() );

        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );

        yield return StartCoroutine( SkillFour() );
        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );
        StartCoroutine( BossAttack() );
    }

    private IEnumerator ShootSixBullets()
    {
        m_bSkillIsEnd = false;
        StopMove();
        StartCoroutine( LoopAttack( false ) );

        System.Collections.Generic.List<Vector3> v3FirePoints = new System.Collections.Generic.List<Vector3>();
        Vector3 v3FirePoint = Vector3.zero;
        int nRandom = 0;
        float fRandomX = 0;
        int nRandomNum = 0;
        BaseBullet bb = null;

        // A budget of 30 picks shared across waves; each pick fires two bullets, so 60 bullets in
        // all.
        int nBulletCount = 30;
        int nTimes = 1;

        while( nBulletCount > 0 )
        {
            // Each wave takes 1 to 4 picks, and the last wave is clamped to what remains. For
            // example, with 2 left and a roll of 3, it fires 2 and ends the loop.
            nRandom = Random.Range( 1, 5 );

            if( nRandom <= nBulletCount )
            {
                nBulletCount -= nRandom;
            }
            else
            {
                nRandom = nBulletCount;
                nBulletCount = 0;
            }

            v3FirePoints.Clear();

            for( int i = 0; i < 6; i++ )
            {
                v3FirePoint = m_traFirePoint.position;
                fRandomX = Random.Range( -0.5f, 0.5f );
                // Six columns at x offsets −5, −3, −1, 1, 3 and 5 from the fire point, each
                // jittered by up to half a unit and placed 5 units above it.
                v3FirePoint.x += -5 + i * 2 + fRandomX;
                v3FirePoint.y += 5;
                v3FirePoints.Add( v3FirePoint );
            }


            for( int i = 0; i < nRandom; i++ )
            {
                nRandomNum = Random.Range( 0, v3FirePoints.Count );
                v3FirePoint = v3FirePoints[nRandomNum];
                // Removing the used point stops a wave from firing twice from one column; at most
                // 4 of the 6 columns are taken.
                v3FirePoints.RemoveAt( nRandomNum );
                int speed = Random.Range(6, 9);
                for (int j = 0; j < 2; j++)
                {
                    bb = m_bm.BossBulletDequeue(v3FirePoint).GetComponent<BaseBullet>();
                    bb.m_speed = speed;
                    bb.Init();
                    // The second bullet of a pick starts half a unit lower, so each column fires a
                    // short pair.
                    v3FirePoint.y -= 0.5f;
                }
            }

            // One aimed burst of three fires on the third wave, and another after the last wave.
            if( nTimes == 3 )
            {
                StartCoroutine( FollowBullet( 0, 1, 0, 3, 0.3f, true ) );
            }
            nTimes++;
            yield return new WaitForSeconds( 0.3f );
        }

        StartCoroutine( FollowBullet( 0, 1, 0, 3, 0.3f, true ) );
        // Set as soon as the last wave fires; the aimed burst started above may still be shooting.
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 发射S形 左右两道 象征双手
    /// </summary>
    private IEnumerator ShootS()
    {
        m_bSkillIsEnd = false;
        yield return StartCoroutine( AttackAnimation( 0.6f ) );
        m_em.BossShootEffectDequeue( m_traFirePoint.position, Vector3.one, false );

        StopMove();
        // The left and right streams run in parallel. Only the left one sets the skill flag, 0.5 s
        // after its thirtieth pair, about 9.5 s in.
        StartCoroutine( ShootLSBullets() );
        StartCoroutine( ShootRSBullets() );
        // After 1 s, fires five bursts of three aimed bullets.
        StartCoroutine( FollowBullet( 1, 5, 1, 3, 0.3f, true ) );
        // Awaited, so ShootS returns only after LoopAttack sees the skill end and restarts the
        // patrol.
        yield return StartCoroutine( LoopAttack( false ) );
    }

    private IEnumerator ShootLSBullets()
    {
        BaseBullet bb = null;
        Vector3 v3FirePoint = m_traFirePoint.position;
        v3FirePoint.y += 4;
        v3FirePoint.x -= 2;
        for( int i = 0; i < 30; i++ )
        {
            bb = m_bm.BossBulletDequeue( v3FirePoint ).GetComponent<BaseBullet>();
            bb.m_speed = 6;
            bb.MoveS( true );
            bb.Init();

            bb = m_bm.BossBulletDequeue( v3FirePoint ).GetComponent<BaseBullet>();
            bb.m_speed = 6;
            // The second bullet of each pair is turned 20 degrees about the down axis; the right
            // stream mirrors this about the up axis.
            bb.transform.Rotate( Vector3.down * 20 );
            bb.MoveS( true );
            bb.Init();

            yield return new WaitForSeconds( 0.3f );
        }
        yield return new WaitForSeconds( 0.5f );
        m_bSkillIsEnd = true;
    }

    private IEnumerator ShootRSBullets()
    {
        BaseBullet bb = null;
        Vector3 v3FirePoint = m_traFirePoint.position;
        v3FirePoint.y += 4;
        v3FirePoint.x += 2;
        for( int i = 0; i < 30; i++ )
        {
            bb = m_bm.BossBulletDequeue( v3FirePoint ).GetComponent<BaseBullet>();
            bb.m_speed = 6;
            bb.MoveS( false );
            bb.Init();

            bb = m_bm.BossBulletDequeue( v3FirePoint ).GetComponent<BaseBullet>();
            bb.m_speed = 6;
            bb.transform.Rotate( Vector3.up * 20 );
            bb.MoveS( false );
            bb.Init();

            yield return new WaitForSeconds( 0.3f );
        }
    }

    private IEnumerator CallBigRedDuck()
    {
        m_bSkillIsEnd = false;
        // Two rounds, 1.5 s apart, each spawning one monster from each setup. The flag is set 3 s
        // after the last round's wait.
        for( int i = 0; i < 2; i++ )
        {
            m_mm.DuckMonsterDequeue( m_hashBidRedDuckOneData );
            m_mm.DuckMonsterDequeue( m_hashBidRedDuckTwoData );
            yield return new WaitForSeconds( 1.5f );
        }
        yield return new WaitForSeconds( 3 );
        m_bSkillIsEnd = true;
    }

    private IEnumerator SkillFour()
    {
        m_bSkillIsEnd = false;
        StopMove();
        //jump
        yield return StartCoroutine( JumpAnimation() );
        // The big attack clip gets 0.5 s before the sound plays and the repeating big attack loop
        // starts.
        yield return StartCoroutine( BigAttackAnimation( 0.5f ) );

        m_am.PlayBossBigAttackSound();
        StartCoroutine( LoopAttack( true ) );
        //Boss 大型子弹
        for( int i = 0; i < 3; i++ )
        {
            // Three volleys 0.4 s apart, each an arc bullet plus an aimed burst of three without
            // the muzzle effect.
            ShootArcBullet();
            StartCoroutine( FollowBullet( 0, 1, 0, 3, 0.3f, false ) );
            yield return new WaitForSeconds( 0.4f );
        }
        m_bSkillIsEnd = true;
    }

    /// <summary>
    /// 弧形大子弹
    /// </summary>
    private void ShootArcBullet()
    {
        Vector3 v3FirePoint = m_traFirePoint.position;
        v3FirePoint.y += 5;
        // Dequeued 5 units above the fire point with a scale of five on each axis, then aimed at
        // the player and fired at speed 16.
        GameObject bullet = m_bm.BossArcBulletDequeue( v3FirePoint, Vector3.one * 5f );
        bullet.transform.LookAt( m_traPlayer, m_traPlayer.forward );
        BaseBullet bb = bullet.GetComponent<BaseBullet>();
        bb.m_speed = 16;
        bb.Init();
    }
}
