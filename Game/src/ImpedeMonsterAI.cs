/*
 * A monster with boss-row stats that bobs up and down and lobs bubbles. MonsterAwake computes the
 * top and bottom heights once. Move places the monster at the path start and starts a Down/Up
 * ping-pong in which each iTween move names the other as its oncomplete. Action waits until the
 * monster is inside the border, then enables damage and starts an endless Attack loop in which
 * Shoot pauses the tween, fires three bubbles and resumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ImpedeMonsterAI : BaseMonsterAI
{
    private BulletManage m_bm = null;
    private Vector3 m_v3Top = Vector3.zero;
    private Vector3 m_v3Bottom = Vector3.zero;
    /// <summary>
    /// Reused for every bubble: y stays 1 and only x is rewritten.
    /// </summary>
    private Vector3 m_v3Force = new Vector3(0, 1, 0);

    protected override void MonsterAwake()
    {
        // Only the height and depth of these points are kept; Move overwrites x with the spawn x.
        m_v3Top = m_gpu.ComputePoint(0, 0.8f);
        m_v3Bottom = m_gpu.ComputePoint(0, 0.6f);
        m_bm = MainManage.GetBulletManage();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    /// <summary>
    /// 获取怪物参数
    /// </summary>
    private void GetMonsterSetting()
    {
        BOSS_SETTING boss = ConstDataHelp.Get<BOSS_SETTING>(30, 1040101);
        m_monsterSetting.n_HP = boss.n_HP;
        m_monsterSetting.n_GET_SCORE = boss.n_GET_SCORE;
        m_monsterSetting.n_GET_EXP = boss.n_GET_EXP;
        m_monsterSetting.f_MOVE_SPEED = boss.n_MOVE_SPEED;
    }

    public override void GoddessBomb()
    {
        DamageData damageData = new DamageData();
        damageData.m_strType = "GoddessBomb";
        damageData.m_fPercentDamage = 0.2f;
        m_bd.DamagePercent(damageData);
    }

    public override void MonsterOut()
    {
        Stop();
        StopAnimation();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    /// <summary>
    /// 移动
    /// </summary>
    protected override void Move()
    {
        Vector3[] v3Paths = m_mm.GetPath(m_nStartPoint, m_nEndPoint);
        m_traCache.position = v3Paths[0];   

        // Both ends share the spawn x, so the bobbing stays in that vertical column.
        m_v3Top.x = v3Paths[0].x;
        m_v3Bottom.x = v3Paths[0].x;

        Down();
    }

    /// <summary>
    /// 下移
    /// </summary> 
    private void Down()
    {
        // Speed-based, so the duration is the distance divided by m_fMoveSpeed; when the move
        // ends, iTween calls Up by name, which in turn calls Down, and the loop runs until the
        // tween is stopped.
        iTween.MoveTo(m_objCache, iTween.Hash("position", m_v3Bottom, "speed", m_fMoveSpeed, "easetype", iTween.EaseType.linear, "oncomplete", "Up"));
    }

    /// <summary>
    /// 上移
    /// </summary>
    private void Up()
    {
        iTween.MoveTo(m_objCache, iTween.Hash("position", m_v3Top, "speed", m_fMoveSpeed, "easetype", iTween.EaseType.linear, "oncomplete", "Down"));
    }

    /// <summary>
    /// 动作
    /// </summary>
    protected override IEnumerator Action()
    {
        // Waits while the monster is above the top border or outside the horizontal border.
        while
        (
            m_traCache.position.y > m_gpu.m_v3MonsterBorderMax.y
            ||
            (
                m_traCache.position.x < m_gpu.m_v3MonsterBorderMin.x
                ||
                m_traCache.position.x > m_gpu.m_v3MonsterBorderMax.x
            )
        )
        {
            yield return null;
        }
        m_bd.SetReceiveDamage(true);
        StartCoroutine(Attack(0));
        yield return null;
    }

    /// <summary>
    /// 攻击
    /// </summary>
    protected IEnumerator Attack(float delay)
    {
        yield return new WaitForSeconds(3f);
        // The next Attack starts only after Shoot has completed, so volleys never overlap and each
        // is preceded by 3 s.
        yield return StartCoroutine(Shoot());
        StartCoroutine(Attack(0));
    }

    /// <summary>
    /// 射击
    /// </summary>
    private IEnumerator Shoot()
    {
        iTween.Pause(m_objCache);
        // Bubbles are pushed toward x=0: at x=-2 the sideways force is drawn from 0 to 1, and on
        // the right side from -1 to 0.
        float fMinFoce = m_traCache.position.x < 0 ? 0 : -1;
        float fMaxFoce = m_traCache.position.x < 0 ? 1 : 0;
        StartCoroutine("KeepMove");
        for (int i = 0; i < 3; ++i)
        {
            GameObject bullet = m_bm.BubbleBulletDequeue(m_traFirePoint.position);
            BubbleBullet bb = bullet.GetComponent<BubbleBullet>();
            // The body is made dynamic with gravity, since a kinematic rigidbody ignores AddForce.
            bb.m_rigCache.useGravity = true;
            bb.m_rigCache.isKinematic = false;
            float force = Random.Range(fMinFoce, fMaxFoce);
            m_v3Force.x = force;
            // The integer overload of Random.Range excludes its maximum, so the multiplier is 550
            // to 649.
            bb.m_rigCache.AddForce(m_v3Force * Random.Range(550, 650));
            bb.Init();
            m_am.PlayImpedeShootSound();
            yield return new WaitForSeconds(0.5f);
        }
        // KeepMove runs only while the tween is paused for the volley, about 1.5 s.
        StopCoroutine("KeepMove");
        iTween.Resume(m_objCache);
    }

    private IEnumerator KeepMove()
    {
        while (true)
        {
            m_traCache.localPosition += Vector3.one * 0.01f * Time.deltaTime;
            yield return null;
        }
    }
}
