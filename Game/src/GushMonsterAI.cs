/*
 * A stationary water-jet monster. ChildInit reads MonsterType, where 0 is a straight jet and 1 a
 * rotating jet, picks the level-scaled row, and for the straight type tilts the jet by
 * AttackDirection steps of -45 degrees. Attack reads DelayTime, Duration and AttackCD from the
 * spawn data and starts DelayAttack. Each DelayAttack cycle waits, grows the water columns,
 * shrinks them, hides the particles, turns the rotating type a further 45 degrees and then starts
 * the next cycle with the cooldown as its delay.
 */
using UnityEngine;
using System.Collections;

public class GushMonsterAI : BaseMonsterAI
{
    /// <summary>
    /// 关键点
    /// </summary>
    public Transform m_traGush = null;
    public Animator m_AnimatorCache = null;
    public GameObject[] m_objParticles;
    public GameObject[] m_objWaters;

    /// <summary>
    /// Collapsed height used before each cycle; ShowSize is the full column, and HideSize narrows x
    /// while keeping the height.
    /// </summary>
    private Vector3 m_v3OriginalSize = new Vector3(0.3f, 0.01f, 0.3f);
    private Vector3 m_v3ShowSize = new Vector3(0.3f, 1.3f, 0.3f);
    private Vector3 m_v3HideSize = new Vector3(0.01f, 1.3f, 0.3f);

    private int m_nMonsterType = 0;       //喷水怪类型， 0 表示直喷   1 表示旋转喷
    private float m_fDelayTime;           //喷水延迟时间   
    private float m_fDuration;            //喷水持续时间
    private float m_fAttackCD;

    protected override void ChildInit()
    {
        m_bCanSlowDown = false;
        // A missing key gives type 0, the straight jet.
        m_nMonsterType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;
        GetMonsterSetting();
        // Rotation is reset before the direction is applied, so angles do not add up across reuse;
        // for example, AttackDirection 2 then gives -90 degrees about z.
        m_traGush.localEulerAngles = Vector3.zero;
        if (m_nMonsterType == 0)
        {
            int nAttackDirection = m_hashMonsterData.Contains("AttackDirection") ? (int)m_hashMonsterData["AttackDirection"] : 0;
            m_traGush.Rotate(Vector3.forward * nAttackDirection * -45);
        }

        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
        m_AnimatorCache.SetBool("Shoot", true);
    }

    private void GetMonsterSetting()
    {
        int nId = 0;
        switch (m_nMonsterType)
        {
            case 0:
                nId = 3901;
                break;
            case 1:
                nId = 4001;
                break;
        }
        nId += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(24, nId);
    }

    public override void MonsterOut()
    {
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    protected override void Attack()
    {
        // A missing key gives 0 seconds. Present values must be boxed floats, since a direct
        // (float) unbox of any other type throws.
        m_fDelayTime = m_hashMonsterData.Contains("DelayTime") ? (float)m_hashMonsterData["DelayTime"] : 0f;
        m_fDuration = m_hashMonsterData.Contains("Duration") ? (float)m_hashMonsterData["Duration"] : 0f;
        m_fAttackCD = m_hashMonsterData.Contains("AttackCD") ? (float)m_hashMonsterData["AttackCD"] : 0f;
        StartCoroutine(DelayAttack(m_fDelayTime));
    }

    private IEnumerator DelayAttack(float fDelayTime)
    {
        foreach (GameObject water in m_objWaters)
        {
            water.transform.localScale = m_v3OriginalSize;
        }
        yield return new WaitForSeconds(fDelayTime);
        foreach (GameObject particle in m_objParticles)
        {
            particle.SetActive(true);
        }
        // False while the jets are active, set back to true once the cycle has queued the next
        // one.
        m_bAttackEnd = false;
        m_AnimatorCache.SetBool("Shoot", false);
        foreach (GameObject water in m_objWaters)
        {
            TweenScale.Begin(water, 1, m_v3ShowSize);
        }
        // The 1 s grow tween runs during this wait; for example, Duration 3 waits 2.5 s, then the
        // 0.5 s shrink runs inside the 0.6 s wait that follows.
        yield return new WaitForSeconds(m_fDuration - 0.5f);
        foreach (GameObject water in m_objWaters)
        {
            TweenScale.Begin(water, 0.5f, m_v3HideSize);
        }
        yield return new WaitForSeconds(0.6f);
        foreach (GameObject particle in m_objParticles)
        {
            particle.SetActive(false);
        }
        if (m_nMonsterType == 1)
        {
            // The angle is taken from the current z each cycle, so every cycle turns a further 45
            // degrees over AttackCD seconds, and eight cycles make a full turn.
            Vector3 v3Target = m_traGush.eulerAngles;
            v3Target.z -= 45;
            iTween.RotateTo(m_traGush.gameObject, iTween.Hash("rotation", v3Target, "time", m_fAttackCD));
        }
        // The next cycle's delay equals AttackCD, so the cooldown wait runs alongside the rotation
        // tween.
        StartCoroutine(DelayAttack(m_fAttackCD));
        m_bAttackEnd = true;
    }
}
