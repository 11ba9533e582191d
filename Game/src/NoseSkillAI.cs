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

        // The boost is the current level times 100, for example 300 at level 3. The same amount
        // is subtracted again after KEEP_TIME, even if the level changes meanwhile.
        var boost = MainManage.GetProductionManage().GetCurLevel() * 100;
        MainManage.GetBulletManage().GetPlayerAttackDamage += boost;
        yield return new WaitForSeconds(m_roleSkill.n_KEEP_TIME);
        MainManage.GetBulletManage().GetPlayerAttackDamage -= boost;
        yield return new WaitForSeconds(1f);

        SkillEnd();
        Destroy(gameObject);
    }
}
