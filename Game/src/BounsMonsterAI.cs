/*
 * Bonus monsters that cannot be slowed, start their path at once without waiting for monstersGo,
 * and take a fixed 1000 damage on any touch by a player bullet or the character. MonsterType
 * chooses the stat row and, for type 1, the crab death sound.
 */
using UnityEngine;
/// <summary>
/// Damage payload for BaseDamage: a flat amount, a type tag and a percentage used by the
/// percent-damage path.
/// </summary>
public struct DamageData
{
    public int m_nDamage;
    public string m_strType;
    public float m_fPercentDamage;
}
public class BounsMonsterAI : BaseMonsterAI
{
    private int m_nType;
    private DamageData m_dd = new DamageData();
    protected override void ChildInit()
    {
        m_dd.m_nDamage = 1000;
        m_bCanSlowDown = false;
        GetMonsterSetting();

        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
    }

    private void GetMonsterSetting()
    {
        // MonsterType 0 maps to 3701 and 1 maps to 3801; any other value leaves 0, so the row id
        // becomes just level × 10000.
        m_nType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;
        int nType = 0;
        switch (m_nType)
        {
            case 0:
                nType = 3701;
                break;
            case 1:
                nType = 3801;
                break;
            default :
                break;
        }

        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    /// <summary>
    /// Skips the base class's parking and wait for monstersGo, and starts the path immediately.
    /// </summary>
    protected override void Move()
    {
        SetPath();
    }

    public override void MonsterOut()
    {
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_bd.MonstersRmove();
        m_bd.CloseCollider();
        if (m_nType == 1)
        {
            m_am.PlayCrabDeadSound();
        }
        RecoverMonster();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerBullet") || other.CompareTag("Character"))
        {
            // Every hit deals the same 1000 damage, whatever bullet or character caused it.
            m_bd.Damage(m_dd);
        }
    }

}
