/*
 * A bead minion that takes its stats from a boss settings row. When it dies with its dead skill
 * on, it sends "GasBeadDead" to the boss object and fires a ring of gas-bead bullets before the
 * usual stop, effect, collider-close and recovery steps. DeadSkillOff lets outside code suppress
 * both actions, and ChildInit turns the skill back on at each init.
 */
using UnityEngine;

public class GasBeadMonsterAI : BaseMonsterAI
{
    /// <summary>
    /// Assigned through SetBoss; it must be set before a death with the skill on, because
    /// MonsterOut sends its message through it.
    /// </summary>
    private GameObject m_objBoss = null;
    private bool m_bDeadSkillOn = true;

    protected override void ChildInit()
    {
        // Re-armed on every init, so an earlier DeadSkillOff does not carry over.
        m_bDeadSkillOn = true;
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);

    }

    private void GetMonsterSetting()
    {
        BOSS_SETTING boss = ConstDataHelp.Get<BOSS_SETTING>(30, 1110101);
        m_monsterSetting.n_HP = boss.n_HP;
        m_monsterSetting.n_GET_SCORE = boss.n_GET_SCORE;
        m_monsterSetting.n_GET_EXP = boss.n_GET_EXP;
        m_monsterSetting.f_MOVE_SPEED = boss.n_MOVE_SPEED;
    }

    public override void MonsterOut()
    {
        if (m_bDeadSkillOn)
        {
            m_objBoss.SendMessage("GasBeadDead", this);
            DeadSkill();
        }
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    public void SetBoss(GameObject boss)
    {
        m_objBoss = boss;
    }

    public void DeadSkillOff()
    {
        m_bDeadSkillOn = false;
    }

    public override void GoddessBomb()
    {
        DamageData damageData = new DamageData();
        damageData.m_strType = "GoddessBomb";
        damageData.m_fPercentDamage = 0.5f;
        m_bd.DamagePercent(damageData);
    }

    private void DeadSkill()
    {
        for (int i = 0; i < 12; ++i)
        {
            GameObject obj = MainManage.GetBulletManage().GasBeadBulletDequeue(m_traCache.position);
            // Bullet i is turned 30*i degrees about up, so the 12 bullets cover 0 to 330 degrees,
            // a full ring.
            obj.transform.Rotate(Vector3.up * 30 * i);
            GasBeadsBullet gasBeadBullet = obj.GetComponent<GasBeadsBullet>();
            // Speed is set before Init is called.
            gasBeadBullet.m_speed = 5;
            gasBeadBullet.Init();
        }
    }

    protected override void Move()
    {
    }
}
