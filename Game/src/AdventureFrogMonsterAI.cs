/*
 * Runs a monster that starts in its small form and, on the first MonsterOut call, refills its HP
 * and plays a timed death sequence: the big form and a burst effect appear, and after two seconds
 * the burst gives way to a tail. m_bIsDead keeps the sequence from starting twice. ChildInit
 * resets the forms and loads level-based settings before passing them to m_bd.Init.
 */
using UnityEngine;
using System.Collections;
using ConstData = ConstDataHelp;

public class AdventureFrogMonsterAI : BaseMonsterAI
{
    public GameObject m_objSamll;   //小状态
    public GameObject m_objBig;     //大状态
    public GameObject m_objDeadBomb;//死亡爆炸
    public GameObject m_objTail;    //胖子尾巴

    bool              m_bIsDead;

    protected override void ChildInit()
    {
        m_bIsDead = false;
        m_objSamll.SetActive(true);
        m_objBig.SetActive(false);
        m_objTail.SetActive(false);

        GetMonsterSetting();

        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
    }

    void GetMonsterSetting()
    {
        int     nID = 2201;

        // The ID adds 10000 per level to 2201, so level 2 reads setting 22201.
        nID += GetCurLevel() * 10000;

        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstData.MONSTER_SETTING, nID);
    }

    public override void MonsterOut()
    {
        if (m_bIsDead == false)
        {
            m_bIsDead = true;

            m_bd.RecoverHP();

            StartCoroutine(DeadSkill());
        }
    }

    /// <summary>
    /// 死亡技能
    /// </summary>
    /// <returns></returns>
    IEnumerator DeadSkill()
    {
        // This scaling and the later one multiply out to 3, so the speed ends at three times its
        // earlier value; for example, 2 becomes 0.02 during the burst and then 6.
        m_fChangeSpeed *= 0.01f;
        m_objSamll.SetActive(false);
        m_objDeadBomb.SetActive(true);
        m_objBig.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        m_objDeadBomb.SetActive(false);
        m_objTail.SetActive(true);
        m_fChangeSpeed *= 300.0f;
        StopAnimation();
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }
}
