/*
 * Forwards trigger contacts to a pluggable handler and passes one DamageData that this component
 * owns; without a handler it applies its own hit rules by tag.
 */
using UnityEngine;

public class SkillTrigger : MonoBehaviour {

    /// <summary>
    /// Handlers receive the same DamageData instance on every call, so changes they make to it stay
    /// for later hits.
    /// </summary>
    public delegate void ColliderDelegate(Collider other,DamageData dd);
    public ColliderDelegate m_colliderDelegate;

    private DamageData m_dd = new DamageData();
    void Start()
    {
        m_dd.m_strType = "Skill";
        // Boss hits use 0.1 unless a handler changes it.
        m_dd.m_fPercentDamage = 0.1f;
    }
    void OnTriggerEnter(Collider other)
    {
        // A set delegate replaces the default rules completely.
        if (m_colliderDelegate != null)
        {
            m_colliderDelegate(other,m_dd);
        }
        else
        {
            if (other.CompareTag("Monster"))
            {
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
}
