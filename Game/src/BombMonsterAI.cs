/*
 * A bomb monster that never attacks and ignores slowdown. When killed it hides its mesh, shows its
 * explosion particle and turns on a kill collider for one second. Only after that second does it
 * run the full RecoverMonster.
 */
using UnityEngine;
using System.Collections;

public class BombMonsterAI : BaseMonsterAI {

    //爆炸的外貌
    public GameObject m_objParticle;
    public MeshRenderer m_mrBomb;
    public Collider m_colliderKillMonster;

    protected override void ChildInit()
    {
        m_mrBomb.enabled = true;
        m_objParticle.SetActive(false);
        m_bCanSlowDown = false;
        // Each spawn starts with the kill collider off; only DeadPower turns it on.
        m_colliderKillMonster.enabled = false;
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        int nType = 4101;
        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    public override void MonsterOut()
    {
        Stop();
        m_bd.CloseCollider();
        // HP and scene membership are reset at once, so the monster stops counting as alive during
        // the one-second blast.
        m_bd.RecoverHP();
        m_bd.MonstersRmove();
        StartCoroutine(DeadPower());
    }

    private IEnumerator DeadPower()
    {
        m_mrBomb.enabled = false;
        m_objParticle.SetActive(true);
        m_colliderKillMonster.enabled = true;
        // The kill collider stays active for exactly this one second before recycling.
        yield return new WaitForSeconds(1);
        m_colliderKillMonster.enabled = false;
        RecoverMonster();
    }

    protected override void Attack()
    {
    }
}
