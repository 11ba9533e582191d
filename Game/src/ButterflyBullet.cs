/*
 * Homing player butterfly that flies along its negative up axis toward a randomly chosen current
 * monster. After half a second it re-aims every 0.2 s, and it picks a new target when the current
 * one is deactivated. On hitting a monster or boss it plays an effect and sends a Damage message
 * carrying its damage data. Monster projectiles and skills are ignored, and any other contact
 * destroys it. It returns to the butterfly pool with its local position zeroed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButterflyBullet : BaseBullet
{
    Transform m_traTarget;
    Animation m_animaCache;
    MonsterManage m_mm;
    EffectManage m_em;

    int m_nDamage = 1;
    DamageData m_dd = new DamageData();

    protected override void ChildAwake()
    {
        m_dd.m_strType ="ButterflyBullet";
        m_mm = MainManage.GetMonsterManage();
        m_em = MainManage.GetEffectManage();
        m_animaCache = GetComponentInChildren<Animation>();
        // Plays the Fly clip at three times normal speed.
        m_animaCache["Fly"].speed = 3;
    }

    void SetDamage(int nDamage)
    {
        m_nDamage = nDamage;
    }

    protected override IEnumerator Move()
    {
        m_animaCache.Play();
        StartCoroutine(ButterflyFly());
        GetTarget();
        // The target is chosen before this wait. If no monster existed then, homing never starts
        // and the butterfly flies straight.
        yield return new WaitForSeconds(0.5f);
        if (m_traTarget != null)
        {
            StartCoroutine(ButterflyRotate());
        }
        yield return null;
    }

    void GetTarget()
    {
        if (m_mm.m_curMonsters.Count > 0)
        {
            // The integer form of Random.Range excludes its upper bound, so the index is always
            // valid for the list.
            int nIndex = UnityEngine.Random.Range(0, m_mm.m_curMonsters.Count);
            m_traTarget = m_mm.m_curMonsters[nIndex];
        }
        else
        {
            m_traTarget = null;
        }
    }

    IEnumerator ButterflyFly()
    {
        while (true)
        {
            m_traCache.Translate(-m_traCache.up * m_speed * Time.deltaTime);
            yield return null;
        }
    }

    IEnumerator ButterflyRotate()
    {
        Vector3 v3Target = Vector3.zero;
        // The loop ends when GetTarget finds no monsters. The butterfly then keeps its last
        // heading.
        while (m_traTarget!=null)
        {
            if (m_traTarget.gameObject.activeSelf == false)
            {
                GetTarget();
            }
            else
            {
                v3Target = m_traTarget.position;
                // Zeroing z keeps the aim inside the play plane.
                v3Target.z = 0;
                m_traCache.LookAt(v3Target, m_traCache.up);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    protected override void OnTriggerEnter(Collider other)
    {
        //如果碰到的是怪物子弹就继续前进
        if (other.CompareTag("MonsterBullet") || other.CompareTag("MonsterSkill") || other.CompareTag("SkillMonster"))
        {
            return;
        }
        else if(other.CompareTag("Monster") || other.CompareTag("Boss"))
        {
            if (other.gameObject.activeSelf)
            {
                m_em.PlayerBulletEffectDequeue(m_traCache.position, Vector3.one, false);
                m_dd.m_nDamage = m_nDamage;
                // With RequireReceiver, Unity logs an error if nothing up the hierarchy handles
                // Damage.
                other.SendMessageUpwards("Damage", m_dd, SendMessageOptions.RequireReceiver);
            }
        }
        // Reached for monsters, bosses and every tag other than the three ignored ones.
        StopCoroutine("KillMySelf");
        DestroyBullet();
    }

    protected override void DestroyBullet()
    {
        m_traCache.localPosition = Vector3.zero;
        m_objCache.SetActive(false);
        m_bm.ButterflyBulletEnqueue(m_objCache);
    }
}
