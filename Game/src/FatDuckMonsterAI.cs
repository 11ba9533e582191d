/*
 * A monster that drops in after a warning. Move places it at the path start with its collider
 * closed, raises the warning top and line to the monster border height, aims the line at the next
 * waypoint, and starts three coroutines: the flashing Warn, the spinning top and, for move type 1,
 * horizontal tracking of the player. When Warn finishes it stops the other two by name, swaps the
 * warnings for the duck body and the drop effect, reopens the collider, hands movement to SetPath
 * and enables damage.
 */
using UnityEngine;
using System.Collections;

public class FatDuckMonsterAI : BaseMonsterAI
{
    #region 字段变量
    /// <summary>
    /// Warn alternates indexes 0 and 1 on the warning line, so at least two materials are needed.
    /// </summary>
    public Material[] m_matWarns;
    public GameObject m_objFatDuck;
    public GameObject m_objWarnTop;
    public GameObject m_objWarnLine;
    public GameObject m_objEffect;

    private MeshRenderer m_mrWarn = null;
    private Transform m_traPlayer = null;
    private Transform m_traWarnTop = null;
    private Transform m_traWarnLine = null;
    private Transform m_traEffect = null;
    #endregion 字段变量结束

    protected override void MonsterAwake()
    {
        // Cached once here; FollowPlayer ends its loop if this later becomes null.
        m_traPlayer = MainManage.GetPlayer();
        m_mrWarn = m_objWarnLine.GetComponentInChildren<MeshRenderer>();
        m_traWarnTop = m_objWarnTop.transform;
        m_traWarnLine = m_objWarnLine.transform;
        m_traEffect = m_objEffect.transform;
    }

    protected override void ChildInit()
    {
        m_bCanSlowDown = false;
        GetMonsterSetting();
        // Body and effect stay hidden until Warn finishes, so only the warnings show during the
        // warning phase.
        m_objFatDuck.SetActive(false);
        m_objEffect.SetActive(false);
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
    }

    private void GetMonsterSetting()
    {
        // A missing MonsterType counts as 0, and any value other than 0 or 1 leaves nId at 0
        // before the level offset; for example, type 1 at level 2 gives 1302 + 20000 = 21302.
        int nType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;
        int nId = 0;
        switch (nType)
        {
            case 0:
                nId = 1301;
                break;
            case 1:
                nId = 1302;
                break;
        }
        nId += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nId);
    }

    protected override void Move()
    {
        // Closed for the whole warning phase; Warn reopens it after the drop.
        m_bd.CloseCollider();
        Vector3[] v3Paths = m_mm.GetPath(m_nStartPoint, m_nEndPoint);
        // The first waypoint is flattened to height 0 before the monster is placed on it.
        v3Paths[0].y = 0;
        m_traCache.position = v3Paths[0];
        // Each warning object keeps its current x and z; only its height is set to the top of the
        // monster border.
        AppointPosition(m_traWarnTop, m_objWarnTop);
        AppointPosition(m_traWarnLine, m_objWarnLine);
        // Uses the second waypoint, so the path must hold at least two points.
        m_traWarnLine.LookAt(v3Paths[1], m_traWarnLine.up);
        MainManage.GetAudioManage().PlayFatDuckWarnSound();
        StartCoroutine(Warn());
        // Started by name so that Warn can stop this coroutine and FollowPlayer with
        // StopCoroutine(string).
        StartCoroutine("WarnTopRotate");
        if (m_nMoveType == 1)
            StartCoroutine("FollowPlayer");
    }

    private void AppointPosition(Transform traTarget, GameObject objTarget)
    {
        objTarget.SetActive(true);

        Vector3 v3Position = traTarget.position;
        v3Position.y = m_gpu.m_v3MonsterBorderMax.y;
        traTarget.position = v3Position;
    }

    /// <summary>
    /// 警告攻击目标
    /// </summary>
    private IEnumerator Warn()
    {
        int nNum = 0;
        for (int i = 0; i < 5; ++i)
        {
            m_mrWarn.material = m_matWarns[nNum];
            // nNum goes 0,1,0,1,0 over the five passes, so the line flashes for about 1 s at 0.2 s
            // per step.
            nNum = (++nNum) % 2;
            yield return new WaitForSeconds(0.2f);
        }
        StopCoroutine("WarnTopRotate");
        StopCoroutine("FollowPlayer");
        m_objWarnLine.SetActive(false);
        m_objWarnTop.SetActive(false);
        m_objFatDuck.SetActive(true);
        m_bd.OpenCollider();

        m_objEffect.SetActive(true);
        // A duck that follows the player gets a reset effect rotation; any other duck faces its
        // effect toward the end waypoint.
        if(m_nMoveType == 1)
        {
            m_traEffect.localEulerAngles = Vector3.zero;
        }
        else
        {
            Vector3 lookAt = m_mm.GetWayPoint(m_nEndPoint);
            m_traEffect.LookAt(lookAt, m_traEffect.up);
        }
        MainManage.GetAudioManage().PlayFatDuckDropSound();
        SetPath();
        // Damage is accepted only after the drop has happened.
        m_bd.SetReceiveDamage(true);
    }

    /// <summary>
    /// 警告顶部旋转
    /// </summary>
    private IEnumerator WarnTopRotate()
    {
        while (true)
        {
            // Turns 100 degrees per second about the local up axis.
            m_traWarnTop.Rotate(Vector3.up * 100 * Time.deltaTime, Space.Self);
            yield return null;
        }
    }

    /// <summary>
    /// 跟随玩家
    /// </summary>
    private IEnumerator FollowPlayer()
    {
        // Captured once, so y and z stay fixed at the start position while only x is changed.
        Vector3 v3OriginalPosition = m_traCache.position;
        while (true)
        {
            if (m_traPlayer == null)
                yield break;
            // Only x is tracked, at 5 units per second, with a 0.05 dead zone against jitter; for
            // example, with the duck at x=2 and the player at x=0 the difference is 2, so x drops
            // by 5*deltaTime each frame.
            float fDifference = v3OriginalPosition.x - m_traPlayer.position.x;
            if (Mathf.Abs(fDifference) > 0.05f)
            {
                v3OriginalPosition.x = fDifference > 0 ? v3OriginalPosition.x - Time.deltaTime * 5.0f : v3OriginalPosition.x + Time.deltaTime * 5.0f;
                m_traCache.position = v3OriginalPosition;
            }
            yield return null;
        }
    }

    public override void MonsterOut()
    {
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }

    /// <summary>
    /// Fast and Normal are empty, so speed changes have no effect on this monster.
    /// </summary>
    public override void Fast() { }
    public override void Normal() { }
}
