/*
 * Tracks a level boss's health, syncs it with the server in two-player battles, and pays out
 * rewards on death. ChildInitData loads the boss row for the current level, doubles health when a
 * battle friend is present, and initialises m_bh. When playing alone or disconnected, hits go
 * straight to ToHurtBoss. Otherwise they collect in m_nDamage, and a coroutine started on the
 * first hit sends them to the server every half second and applies the health the server reports.
 * Death runs Dead either locally through DeadEvent or from the server through ServerCallBossDeath.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ConstData = ConstDataHelp;

public class BossDamage : BaseDamage
{
    public BossHp m_bh;

	public GameObject m_objHp;

	public SkinnedMeshRenderer m_smrEyes;

	public SkinnedMeshRenderer m_smrBody;

    private int m_nBossID;

    /// <summary>
    /// Damage gathered during connected two-player play and not yet sent; SentBossDamage sends it
    /// and resets it to zero.
    /// </summary>
    private int m_nDamage;

    /// <summary>
    /// Fraction of total health at or below which ToHurtBoss raises HpPercentEvent. It stays zero
    /// until SetCondition runs, so by default only a hit that takes health to zero or below raises
    /// it.
    /// </summary>
    private float m_percent;

    /// <summary>
    /// Set by ServerCallBossDeath so the server path runs Dead only once; the DeadEvent path does
    /// not set it.
    /// </summary>
    private bool m_bIsBossDead;

    private bool m_bDoublePlayer;

	private List<GameObject> m_listBullets = new List<GameObject> ();

    private GameObject[] m_bullets;

    BOSS_SETTING m_bossSetting;
	
    protected override void ChildInitData()
    {
        // Each level has its own boss row: level 2 gives 1000001 + 20000 = 1020001. The same ID
        // goes to the server with batched damage.
        m_nBossID = 1000001 + MainManage.GetProductionManage().GetCurLevel() * 10000;
        m_bossSetting = ConstDataHelp.Get<BOSS_SETTING>(ConstData.BOSS_SETTING, m_nBossID);
        GetMonsterSetting();

        m_nTotalHp = m_bossSetting.n_HP;
        // With a battle friend present the boss gets twice the table health, and m_bDoublePlayer
        // sends later damage through the server.
        if(SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            m_nTotalHp = m_bossSetting.n_HP * 2;
            m_bDoublePlayer = true;
        }
        
        m_nCurHp = m_nTotalHp;
        m_bh.Init(m_nTotalHp);
        
    }

    private void GetMonsterSetting()
    {
        // Drop counts come from the boss row, while the chance fields are set to fixed constants.
        m_monsterSetting.n_CHANCE_STYLE = 2;
        
        m_monsterSetting.n_GOLDEN_CHANCE = 100;
        m_monsterSetting.n_REDGEM_CHANCE = 100;
        m_monsterSetting.n_GREENGEM_CHANCE = 100;
        m_monsterSetting.n_BLUEGEM_CHANCE = 100;

        m_monsterSetting.n_GOLDEN_NUMBER = m_bossSetting.n_GOLDEN_NUMBER;
        m_monsterSetting.n_REDGEM_NUMBER = m_bossSetting.n_REDGEM_NUMBER;
        m_monsterSetting.n_GREENGEM_NUMBER = m_bossSetting.n_GREENGEM_NUMBER;
        m_monsterSetting.n_BLUEGEM_NUMBER = m_bossSetting.n_BLUEGEM_NUMBER;
    }

    public override void SetColor(Color color)
    {
        m_smrEyes.material.SetColor("_Color", color);
        m_smrBody.material.SetColor("_Color", color);
    }

    public int GetCurHp()
    {
        return m_nCurHp;
    }

    public int GetTotalHp()
    {
        return m_nTotalHp;
    }

    protected override void HurtEvent(int nDamage)
    {
        if (m_bDoublePlayer && !MainManage.GetGamePlayUI().IsDisconnect())
        {
            m_nDamage += nDamage;
        }
        else
        {
            ToHurtBoss(nDamage);
        }
    }

    public void ToHurtBoss(int nDamage)
    {
            m_nCurHp -= nDamage;
            m_bh.HpReduce(nDamage);

            // Nothing stops repeats, so every hit after health reaches the threshold raises
            // HpPercentEvent again. For example, with a total of 1000 and a percent of 0.4, it
            // fires at 400 or below.
            if (m_nCurHp <= m_nTotalHp * m_percent)
            {
                m_bma.HpPercentEvent();
            }
    }

    protected override void FirstBlood()
    {
        if (m_bDoublePlayer && !MainManage.GetGamePlayUI().IsDisconnect())
        {
            if (m_nCurHp == m_nTotalHp)
            {
                // The single point of damage makes current health differ from total, so this
                // branch and the send loop run only once.
                ToHurtBoss(1);
                StartCoroutine(SentBossDamage());
            }
        }
    }

    IEnumerator SentBossDamage()
    {
        yield return new WaitForSeconds(0.5f);
        if (m_nDamage != 0)
        {

            BaseServerWork<BattleServerWork>.Instance.AttackMonster(m_nDamage, m_nBossID, delegate(ServerResultData result)
            {
                if (result.isResultSuccess)
                {
                    Dravalix.MWKShareLib.Action_AttackMonsterResult a = (result.result as Dravalix.MWKShareLib.Action_AttackMonsterResult);
                    // The server's reported health wins. With local health 800 and server health
                    // 650, this applies 150; if the server reports more, the difference is
                    // negative and local health rises.
                    int damage = m_nCurHp - (int)a.MonsterHP;
                    ToHurtBoss(damage);
                }
            });

            // This is cleared right after sending, not in the callback, so damage that lands
            // before the reply goes into the next batch.
            m_nDamage = 0;
        }

        // The coroutine restarts itself instead of looping, so sending repeats every half second
        // until the component's coroutines stop.
        StartCoroutine(SentBossDamage());
    }

    public void ServerCallBossDeath()
    {
        if (!m_bIsBossDead)
        {
            m_bIsBossDead = true;
            Dead();
        }
    }

    public void SetCondition(float percent)
    {
        m_percent = percent;
    }

    private void BossDead()
    {
		StartCoroutine (HideBoss ());
    }

	IEnumerator HideBoss()
	{
        yield return new WaitForSeconds(1.0f);
		Destroy(m_objCache);
	}

    protected override void DeadEvent()
    {
        // Nothing happens while m_bIsReceiveDamage is false. In connected two-player play, death
        // is left to ServerCallBossDeath.
        if (!m_bIsReceiveDamage)
        {
            return;
        }
        else
        {
            if (SingletonSystem<GameData>.Instance.BattleFriend != null && !MainManage.GetGamePlayUI().IsDisconnect())
            {
                return;
            }
            else
            {
                Dead();
            }
        }
    }

    private void Dead()
    {
        m_collider.enabled = false;
        m_objHp.SetActive(false);
        KillBullets();
        m_gpu.AddScore(m_bossSetting.n_GET_SCORE);
        m_gpu.AddExp(m_bossSetting.n_GET_EXP);
        DropOut();
        DropOutFragment();
        m_bma.MonsterOut();
        m_gpu.m_sm.Victory();
        PetBattleManage.Instance.RecoverPlayerHp();
    }

    void KillBullets()
    {
        // The list is copied into an array before messages go out, so receivers that change the
        // list during GoddessBomb do not disturb the loop. Null entries are skipped.
        m_listBullets = MainManage.GetBulletManage().GetEnemyBullets();
        m_bullets = new GameObject[m_listBullets.Count];
        for (int index = 0; index < m_listBullets.Count; index++)
        {
            m_bullets[index] = m_listBullets[index];
        }
        for (int i = 0; i < m_bullets.Length; i++)
        {
            if (m_bullets[i] != null)
            {
                m_bullets[i].SendMessage("GoddessBomb", SendMessageOptions.RequireReceiver);
            }
        }
    }

    protected override void SetDropOut(GameObject objItem)
    {
        StartCoroutine(ItemDropOut(objItem.transform));
    }

    IEnumerator ItemDropOut(Transform traItem)
    {
        Rigidbody rigItem = traItem.GetComponent<Rigidbody>();
        rigItem.isKinematic = true;
        yield return new WaitForSeconds(0.05f);
        rigItem.isKinematic = false;
        // insideUnitCircle gives x and y inside a unit disc with z zero, so the push is up to 400
        // sideways plus 400 to 800 upward. For example, (0.5, -0.25) gives (200, 300, 0).
        Vector3 v3Force = Random.insideUnitCircle * 400.0f;
        v3Force.y += 400.0f;
        rigItem.AddForce(v3Force);
    }

    private void DropOutFragment()
    {
        // Integer Random.Range returns 0 to 99, and a fragment drops only when the roll exceeds
        // n_Fragment_YN. A value of 30 drops on 69 rolls in 100; a value of 99 or more never
        // drops.
        int chance = Random.Range(0, 100);
        if (chance > m_bossSetting.n_Fragment_YN)
        {
            ProbabilityUtil pu = new ProbabilityUtil();
            pu.AddDataPercent(m_bossSetting.n_Role1Fragment_NUMBER, 101);
            pu.AddDataPercent(m_bossSetting.n_Role2Fragment_NUMBER, 102);
            pu.AddDataPercent(m_bossSetting.n_Role3Fragment_NUMBER, 103);
            pu.AddDataPercent(m_bossSetting.n_Role4Fragment_NUMBER, 104);
            pu.AddDataPercent(m_bossSetting.n_Role5Fragment_NUMBER, 105);
            pu.AddDataPercent(m_bossSetting.n_Role6Fragment_NUMBER, 106);
            pu.AddDataPercent(m_bossSetting.n_Pet1Fragment_NUMBER, 201);
            pu.AddDataPercent(m_bossSetting.n_Pet2Fragment_NUMBER, 202);
            pu.AddDataPercent(m_bossSetting.n_Pet3Fragment_NUMBER, 203);
            pu.AddDataPercent(m_bossSetting.n_Pet4Fragment_NUMBER, 204);
            pu.AddDataPercent(m_bossSetting.n_Pet5Fragment_NUMBER, 205);
            pu.AddDataPercent(m_bossSetting.n_Pet6Fragment_NUMBER, 206);
            pu.AddDataPercent(m_bossSetting.n_Pet7Fragment_NUMBER, 207);
            pu.AddDataPercent(m_bossSetting.n_Pet8Fragment_NUMBER, 208);
            pu.AddDataPercent(m_bossSetting.n_Pet9Fragment_NUMBER, 209);
            pu.AddDataPercent(m_bossSetting.n_Pet10Fragment_NUMBER, 210);
            // The picked index sets the texture of a fragment spawned at the boss's position.
            int nFragmentIndex = pu.GetRandomData<int>();
            GameObject objFragment = m_im.FragmentDequeue(m_traCache.position, false, 0);
            ItemFragment itemFragment = objFragment.GetComponent<ItemFragment>();
            itemFragment.SetTexture(nFragmentIndex);
        }
    }
}
