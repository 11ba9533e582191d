/*
 * An experience monster with fixed stat row 1 and no level offset. It ignores slowdown and
 * initialises BaseDamage with false. Type 1 ignores MonsterOut entirely, so it leaves only through
 * its own path's recovery.
 */
using UnityEngine;

public class ExpMonsterAI : BaseMonsterAI
{
    private int m_nMonsterType;

    protected override void ChildInit()
    {
        m_bCanSlowDown = false;
        GetMonsterSetting();
       
       // Read here so MonsterOut can decide whether a kill recycles this monster.
       m_nMonsterType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, false);
    }

    public override void MonsterOut()
    {
        if(m_nMonsterType == 1)
        {
            // Type 1 is not stopped, given a death effect or recycled on death.
            return;
        }
        Stop();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_bd.CloseCollider();
        RecoverMonster();
    }

    private void GetMonsterSetting()
    {
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,1);
    }
}
