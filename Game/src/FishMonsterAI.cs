/*
 * A fish minion whose stats come from a boss settings row rather than the level-scaled monster
 * table. The spawn data must carry a "Boss" entry, which is told through FishDead when the fish
 * dies, and an optional "RedFish" key picks the red or blue model and the wave tint. OpenShield
 * and CloseShield toggle damage and the shield object together; while the shield is active,
 * MonsterOut returns early and the fish is neither notified to the boss nor recovered.
 */
using UnityEngine;

public class FishMonsterAI : BaseMonsterAI
{
    #region 字段变量
    public GameObject m_objBuleFish;
    public GameObject m_objRedFish;
    public GameObject m_objShield;
    public ParticleSystem m_psWave;
    private BossSyAI boss = null;
    #endregion 字段变量结束

    #region 方法
    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
    }

    private void GetMonsterSetting()
    {
        BOSS_SETTING bossSetting = ConstDataHelp.Get<BOSS_SETTING>(30, 1120101);
        // Only these four fields are overwritten; any other fields of m_monsterSetting keep their
        // current values.
        m_monsterSetting.n_HP = bossSetting.n_HP;
        m_monsterSetting.n_GET_SCORE = bossSetting.n_GET_SCORE;
        m_monsterSetting.n_GET_EXP = bossSetting.n_GET_EXP;
        m_monsterSetting.f_MOVE_SPEED = bossSetting.n_MOVE_SPEED;

        // The as cast yields null if the entry is not a BossSyAI, and MonsterOut calls FishDead on
        // this reference.
        boss = m_hashMonsterData["Boss"] as BossSyAI;
        // Only the key's presence matters; its value is never read.
        bool bRedFish = m_hashMonsterData.Contains("RedFish");
        m_objRedFish.SetActive(bRedFish);
        m_objBuleFish.SetActive(!bRedFish);
        Color color = bRedFish ? Color.red : Color.blue;
        color.a = 100;
        m_psWave.startColor = color;
        // Clears particles already emitted, so no particles in the old colour remain after the
        // colour changes.
        m_psWave.Clear();
        PlayMoveAnimation();
    }


    public void OpenShield()
    {
        m_bd.SetReceiveDamage(false);
        m_objShield.SetActive(true);
    }

    public void CloseShield()
    {
        m_bd.SetReceiveDamage(true);
        m_objShield.SetActive(false);
    }

    public override void MonsterOut()
    {
        if (m_objShield.activeSelf)
            return;
        boss.FishDead(m_hashMonsterData);
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one, false);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    public override void GoddessBomb()
    {
        DamageData damageData = new DamageData();
        damageData.m_strType = "GoddessBomb";
        // Damage is given as a fraction (0.5) and applied through DamagePercent, not as a fixed
        // amount.
        damageData.m_fPercentDamage = 0.5f;
        m_bd.DamagePercent(damageData);
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.1f);
    }
    #endregion

    protected override void Move()
    {
    }
}
