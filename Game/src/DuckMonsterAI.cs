/*
 * Ducks of four kinds chosen by MonsterType: rows 901, 1001, 1101 and 1201, each plus 10000 per
 * clamped level. Type 3 is drawn at double size. Death plays the duck death sound.
 */
using UnityEngine;

public class DuckMonsterAI : BaseMonsterAI
{
    public Transform m_traDuck;
    Vector3 m_v3Duck = new Vector3(1f, 1f, 0.2f);

    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    private void GetMonsterSetting()
    {
        // Scale is reset on every spawn because pooled ducks may still carry type 3's doubled size
        // of (2, 2, 0.4).
        m_traDuck.localScale = m_v3Duck;
        int nMonsterType = m_hashMonsterData.Contains("MonsterType") ? (int)m_hashMonsterData["MonsterType"] : 0;
        int nType = 0;
        switch (nMonsterType)
        {
            case 0:
                nType = 901;
                break;
            case 1:
                nType = 1001;
                break;
            case 2:
                nType = 1101;
                break;
            case 3:
                nType = 1201;
                m_traDuck.localScale = m_v3Duck * 2f;
                break;
            // Any other MonsterType leaves nType at 0, so the row id becomes just level × 10000.
            default :
                break;
        }

        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING,nType);
    }

    public override void MonsterOut()
    {
        Stop();
        StopAnimation();
        m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
        m_bd.CloseCollider();
        m_am.PlayDuckDeadSound();
        RecoverMonster();
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }
}
