/*
 * A master monster with three drums. ChildInit resets the drum count and visuals, then CallDrum
 * spawns three DrumMonsterAI through the monster manager, and each drum registers back through
 * SetDrumObj. Each drum's death swaps that drum's texture and shows its blast, and the third death
 * kills the master. MonsterOut kills any drums still alive, and RecoverRetinue has every drum
 * recycle itself as the master recycles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ElectricMonsterAI : BaseMonsterAI
{
    /// <summary>
    /// Entries 0 to 2 are the intact drum visuals and entries 3 to 5 the broken ones, as indexed by
    /// ChildInit and DrumDead.
    /// </summary>
    public GameObject[] m_objDrumTextures;
    public Transform[] m_traDrums;
    public GameObject[] m_objBombParticle;
    private int m_nCurDrumCount = 3;
    private DrumMonsterAI[] m_drums = new DrumMonsterAI[3];
    private Hashtable m_hashDrumData = new Hashtable();
    private bool m_bIsDead;

    protected override void ChildInit()
    {
        GetMonsterSetting();
        m_nCurDrumCount = 3;
        m_bIsDead = false;
        m_bd.Init(m_hashMonsterData, m_monsterSetting, this, true);
        for (int i = 0; i < 3; i ++)
        {
            m_objDrumTextures[i].SetActive(true);
            m_objDrumTextures[i + 3].SetActive(false);
            m_objBombParticle[i].SetActive(false);
        }
        StartCoroutine(CallDrum());
    }

    /// <summary>
    /// Sets or adds a key, so the one table is reused for every drum.
    /// </summary>
    private void AddDrumData(string key, object value)
    {
        if (m_hashDrumData.Contains(key))
        {
            m_hashDrumData[key] = value;
        }else{
            m_hashDrumData.Add(key, value);
        }
    }

    IEnumerator CallDrum()
    {
        // The 0.5 s delay means m_drums is not refilled until after it; a death in that window
        // would reach empty or stale slots.
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < 3; i ++)
        {
            AddDrumData("WhichOne", i);
            AddDrumData("DrumParent", m_traDrums[i]);
            AddDrumData("DelayTime", 1.2f * (i + 1));
            AddDrumData("ElectricAI", this);
            // The same table is passed each time and overwritten on the next pass, so each drum
            // must read its values during this dequeue.
            m_mm.DrumMonsterDequeue(m_hashDrumData);
        }
    }

    public void SetDrumObj(int nWhichOne, DrumMonsterAI drum)
    {
        m_drums[nWhichOne] = drum;
    }

    private void GetMonsterSetting()
    {
        int nType = 3101;
        nType += GetCurLevel() * 10000;
        m_monsterSetting = ConstDataHelp.Get<MONSTER_SETTING>(ConstDataHelp.MONSTER_SETTING, nType);
    }

    protected override void Attack()
    {
    }

    public void DrumDead(int nWhichOne)
    {
        m_objDrumTextures[nWhichOne].SetActive(false);
        m_objDrumTextures[nWhichOne + 3].SetActive(true);
        m_objBombParticle[nWhichOne].SetActive(true);

        m_nCurDrumCount --;
        // The third drum death brings the count to 0 and kills the master.
        if (m_nCurDrumCount <= 0)
        {
            MonsterOut();
        }

    }

    public override void MonsterOut()
    {
        if (!m_bIsDead)
        {
            m_bIsDead = true;
            // Kills each registered drum; drums already dead ignore the call because of their own
            // flag.
            for (int i = 0; i < m_drums.Length; i ++ )
            {
                m_drums[i].MonsterOut();
            }
            Stop();
            StopAnimation();
            m_em.MonsterDeadEffectDequeue(m_traCache.position, Vector3.one);
            m_bd.CloseCollider();
            RecoverMonster();
        }
    }

    public override void PlayMoveAnimation()
    {
        PlaytAnimationCrossFade(0, 0.3f);
    }

    protected override void RecoverRetinue()
    {
        // Runs from RecoverMonster; MasterRecover skips drums that are already dead.
        for (int i = 0; i < m_drums.Length; i ++)
        {
            m_drums[i].MasterRecover();
        }
    }

}
