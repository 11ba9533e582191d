/*
 * Boss subclass whose BossAttack runs a fixed cycle: four lotus bullet shots, a volley of summoned
 * monsters, then a jump followed by twelve rings of lasers. AttackStop and a one-second pause
 * separate the phases. The spawn data lives in one Hashtable, filled in BossAwake and overwritten
 * before each DuckMonsterDequeue call. The cycle restarts itself at the end and keeps going until
 * the component's coroutines are stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冰莲Boss逻辑 继承于BossAI
/// </summary>
public class BossBYAI : BossAI
{
    /// <summary>
    /// 白色怪物移动速度
    /// </summary>
    private float[] m_fWhiteDuckSpeed = { 6f, 7f, 8f };  
    /// <summary>
    /// Reused for every spawn; SkillTwo rewrites its entries in place before each
    /// DuckMonsterDequeue call.
    /// </summary>
    private Hashtable m_hashDuckData = new Hashtable();

    protected override void BossAwake()
    {
        m_hashDuckData.Add( "MonsterType", 2 );
        m_hashDuckData.Add( "MoveSpeed", 2 );
        m_hashDuckData.Add( "MoveType", 2 );
        m_hashDuckData.Add( "StartPoint", 5 );
        m_hashDuckData.Add( "EndPoint", 20 );
        m_hashDuckData.Add( "SkillOne", 0 );
    }

    protected override IEnumerator BossAttack()
    {
        // SkillOne never clears m_bSkillIsEnd, so the AttackStop that follows passes at once
        // unless a LoopAttack from an earlier cycle is still running.
        yield return StartCoroutine( SkillOne() );

        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );

        yield return StartCoroutine( AttackAnimation( 0.4f ) );
        m_em.BossShootEffectDequeue( m_traFirePoint.position, Vector3.one, false );
        // Not awaited: spawning runs alongside the clip-end wait, and WaitSkillEnd below holds the
        // cycle until spawning finishes.
        StartCoroutine( SkillTwo() );   //生成小怪
        yield return StartCoroutine( MonsterAttackEnd() );

        yield return StartCoroutine( WaitSkillEnd() );

        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );

        yield return StartCoroutine( SkillFour() );
        yield return StartCoroutine( WaitSkillEnd() );

        yield return StartCoroutine( AttackStop() );
        yield return new WaitForSeconds( 1 );

        // Starts a fresh cycle as a new coroutine instead of looping inside this one.
        StartCoroutine( BossAttack() );
    }

    private IEnumerator SkillOne()
    {
        for( int i = 0; i < 4; i++ )
        {
            // Each shot waits 0.3 s, plays the attack clip for 0.4 s, fires, then waits for the
            // clip to end.
            yield return StartCoroutine( ShootLotusBullet() );
        }
    }

    private IEnumerator ShootLotusBullet()
    {
        yield return new WaitForSeconds( 0.3f );
        yield return StartCoroutine( AttackAnimation( 0.4f ) );
        m_em.BossShootEffectDequeue( m_traFirePoint.position, Vector3.one, false );
        GameObject bullet = m_bm.LotusBulletDequeue( m_traFirePoint.position );
        BaseBulletShape bbs = bullet.GetComponent<BaseBulletShape>();
        bbs.Init( 5, 5, 3, true );

        yield return StartCoroutine( MonsterAttackEnd() );
    }

    private IEnumerator SkillTwo()
    {
        m_bSkillIsEnd = false;    //skill startting

        int nRandom = 0;
        for( int i = 0; i < 10; i++ )
        {
            //一对白色怪(左近右远)
            nRandom = Random.Range( 0, 3 );
            m_hashDuckData["MoveSpeed"] = m_fWhiteDuckSpeed[nRandom];
            // The first monster of each pair starts at 5–9 and ends at 20–24; the second starts at
            // 15–19 and ends at 10–14.
            m_hashDuckData["StartPoint"] = Random.Range( 5, 10 );
            m_hashDuckData["EndPoint"] = Random.Range( 20, 25 );
            m_hashDuckData["AttakTime"] = 1;
            m_hashDuckData["Atk1"] = Random.Range( 0, 2 ) == 0 ? 0 : 10;
            m_mm.DuckMonsterDequeue( m_hashDuckData );
            nRandom = Random.Range( 0, 3 );
            m_hashDuckData["MoveSpeed"] = m_fWhiteDuckSpeed[nRandom];
            m_hashDuckData["StartPoint"] = Random.Range( 15, 20 );
            m_hashDuckData["EndPoint"] = Random.Range( 10, 15 );
            m_hashDuckData["AttakTime"] = 1;
            m_hashDuckData["ATK1"] = Random.Range( 0, 2 ) == 0 ? 0 : 10;
            m_mm.DuckMonsterDequeue( m_hashDuckData );
            // Ten pairs, 0.5 s apart, then one more second before the flag is set: twenty spawns
            // over about six seconds.
            yield return new WaitForSeconds( 0.5f );
        }
        yield return new WaitForSeconds( 1 );
        m_bSkillIsEnd = true;   //次级技能结束
    }


    private IEnumerator SkillThree()
    {
        // Alternates rotate speed −120 with following on and −200 with following off, three times
        // each. Each shot takes the attack clip wait plus 2.5 s.
        yield return StartCoroutine( PlumBullet( -120, true ) );
        yield return StartCoroutine( PlumBullet( -200, false ) );
        yield return StartCoroutine( PlumBullet( -120, true ) );
        yield return StartCoroutine( PlumBullet( -200, false ) );
        yield return StartCoroutine( PlumBullet( -120, true ) );
        yield return StartCoroutine( PlumBullet( -200, false ) );
    }

    private IEnumerator PlumBullet( float fRotateSpeed, bool bFollow )
    {
        yield return StartCoroutine( AttackAnimation( 0.4f ) );
        m_em.BossShootEffectDequeue( m_traFirePoint.position, Vector3.one, false );
        GameObject bullet = m_bm.PlumBulletDequeue( m_traFirePoint.position );
        PlumBulletShape pbs = bullet.GetComponent<PlumBulletShape>();
        pbs.Follow( bFollow );
        pbs.RotateSpeed( fRotateSpeed );
        pbs.Init( 5, 8, 7, true );
        StartCoroutine( MonsterAttackEnd() );
        yield return new WaitForSeconds( 2.5f );
    }

    private IEnumerator SkillFour()
    {
        m_bSkillIsEnd = false;
        // Stops the patrol so the jump and the lasers happen in place.
        StopMove();
        yield return StartCoroutine( JumpAnimation() );

        // Repeats the big attack clip until this skill sets m_bSkillIsEnd below.
        StartCoroutine( LoopAttack( true ) );

        yield return new WaitForSeconds( 0.5f );
        m_am.PlayBossBigAttackSound();
        for( int i = 0; i < 12; i++ )
        {
            // Twelve rings with offsets of 0, 20, …, 220 degrees, 0.2 s apart.
            InitBossLaser( 20 * i );
            yield return new WaitForSeconds( 0.2f );
        }
        m_bSkillIsEnd = true;
    }

    private void InitBossLaser( float fAngle )
    {
        GameObject[] bullet = new GameObject[6];
        Transform[] bulletTr = new Transform[6];

        for( int i = 0; i < 6; i++ )
        {
            bullet[i] = m_bm.BossLaserDequeue( m_traFirePoint.position );
            bulletTr[i] = bullet[i].transform;
        }

        // Six lasers at ±45, ±90 and ±135 degrees plus fAngle around the down axis. For example,
        // fAngle 40 gives 85, 130, 175, −5, −50 and −95.
        bulletTr[0].Rotate( Vector3.down, 45 + fAngle );
        bulletTr[1].Rotate( Vector3.down, 90 + fAngle );
        bulletTr[2].Rotate( Vector3.down, 135 + fAngle );

        bulletTr[3].Rotate( Vector3.down, -45 + fAngle );
        bulletTr[4].Rotate( Vector3.down, -90 + fAngle );
        bulletTr[5].Rotate( Vector3.down, -135 + fAngle );

        for( int i = 0; i < 6; i++ )
        {
            BossLaser bl = bullet[i].GetComponent<BossLaser>();
            bl.SetSpeed( 14f );
            bl.Init();
        }
    }
}
