/*
 * Spins a clock pointer for the skill's keep time and applies the skill's hits through a
 * SkillTrigger. ChildAwake hooks the trigger to this class's handler and starts two coroutines
 * that share m_fRotateSpeed: AddSpeed ramps it up, holds it and ramps it down, while RotatePointer
 * applies it each frame and then ends the skill.
 */
using System.Collections;
using UnityEngine;

public class MagicClockAI : BaseSkill
{
    public Transform m_traPointer;
    public SkillTrigger m_skillTrgger;
    private float m_fRotateSpeed;
    private int m_nMaxSpeed = 1000;

    protected override void ChildAwake()
    {
        m_skillTrgger.m_colliderDelegate = SkillTrigger;
        StartCoroutine(RotatePointer());
        StartCoroutine(AddSpeed());
    }

    private IEnumerator RotatePointer()
    {
        m_am.PlayCharacterSkillSound(m_nSkillID - 1);

        float fTime = m_roleSkill.n_KEEP_TIME;

        while (fTime > 0)
        {
            fTime -= Time.deltaTime;
            // The negative speed turns the pointer backwards about its z axis.
            m_traPointer.Rotate(Vector3.forward * Time.deltaTime * -m_fRotateSpeed);
            yield return null;
        }

        SkillEnd();

        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }
    private IEnumerator AddSpeed()
    {
        while (m_fRotateSpeed < m_nMaxSpeed)
        {
            // Gains m_nMaxSpeed per second, so it reaches 1000 in about 1 second; with a keep time
            // of 5 it then holds for 3 seconds and ramps down over the last second.
            m_fRotateSpeed += Time.deltaTime * m_nMaxSpeed;
            yield return null;
        }

        yield return new WaitForSeconds((float)(m_roleSkill.n_KEEP_TIME - 2));

        while (m_fRotateSpeed > 0)
        {
            m_fRotateSpeed -= Time.deltaTime * m_nMaxSpeed;
            yield return null;
        }
        // The last step can go below zero, so the speed is clamped.
        m_fRotateSpeed = 0;
    }
    private void SkillTrigger(Collider other, DamageData m_dd)
    {
        // Overwrites the trigger's shared DamageData, so bosses take 0.01 from this and later
        // hits.
        m_dd.m_fPercentDamage = 0.01f;

        if (other.CompareTag("Monster"))
        {
            // The hit sound plays for any monster, even an inactive one.
            MainManage.GetAudioManage().PlayPlayerBulletHitSound();
            if (other.gameObject.activeSelf)
            {
                other.SendMessage("DeadEvent");
            }
        }
        else if (other.CompareTag("Boss"))
        {
            if (other.gameObject.activeSelf)
            {
                other.SendMessage("DamagePercent", m_dd);
            }
        }
        else if (other.CompareTag("MonsterBullet"))
        {
            if (other.gameObject.activeSelf)
            {
                other.SendMessage("DestroyBullet");
            }
        }
        else if (other.CompareTag("SkillMonster") ||
                other.CompareTag("MonsterSkill"))
        {
            if (other.gameObject.activeSelf)
            {
                other.SendMessage("SkillKill");
            }
        }
    }
}
