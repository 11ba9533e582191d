using System.Collections;
using UnityEngine;

public class NoseSkillAI : BaseSkill
{
    public ParticleSystem[] m_ps;

    protected override void ChildAwake()
    {
        // Parenting to the player makes the effect follow the player.
        m_traCache.parent = MainManage.GetPlayer();
        m_traCache.localPosition = Vector3.zero;
        for (int i = 0; i < m_ps.Length;i++)
        {
            if (m_ps[i].name == "Effect1" || m_ps[i].name == "Effect2")
            {
                // Lifetime is KEEP_TIME plus 1 second, so these particles outlast the damage
                // window.
                m_ps[i].startLifetime = 1 + m_roleSkill.n_KEEP_TIME;
            }
        }
        StartCoroutine(Move());
    }
    private IEnumerator Move()
    {
        foreach (ParticleSystem ps in m_ps)
        {
            ps.Clear();
            ps.Play();
        }
        yield return new WaitForSeconds(2f);

        // The boost is the current level times 100, for example 300 at level 3. It is subtracted
        // again with a fresh GetCurLevel call, so a level change during KEEP_TIME leaves a
        // different amount behind.
        MainManage.GetBulletManage().GetPlayerAttackDamage += MainManage.GetProductionManage().GetCurLevel() * 100;
        yield return new WaitForSeconds(m_roleSkill.n_KEEP_TIME);
        MainManage.GetBulletManage().GetPlayerAttackDamage -= MainManage.GetProductionManage().GetCurLevel() * 100;
        yield return new WaitForSeconds(1f);

        SkillEnd();
        Destroy(gameObject);
    }
}
