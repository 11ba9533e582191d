/*
 * Drives the player's two skill gauges: skill 0 fills from points passed to AddSkillAPoint, and
 * skill 1 from AddSkillBPoint plus a steady per-frame trickle from SkillBAdd. Init has to run
 * first, since it creates both gauges, loads the role's skill icons and costs, and starts the
 * trickle. When a gauge reports it is full through OnCDFinish, CallSkill waits until no skill is
 * playing and nothing blocks skills, spawns the role's skill prefab, plays the name banner, waits
 * for SkillEnd and then calls ResetCD. ResetCD takes off the skill's cost and carries any surplus
 * into the next fill.
 */
using UnityEngine;
using System.Collections;

public class PlayerSkillUI : MonoBehaviour ,CDFinishCallBack
{
    public UITexture m_txSkillName;
    public UITexture m_txCallSkill;

    public Material[] m_matSkillName;
    public GameObject[] m_preSkill;

    public Transform m_traAutoA;
    public Transform m_traAutoB;

    public GameObject m_objSkillActive;

    private bool m_bIsSkillAPlaying;
    private bool m_bIsSkillBPlaying;
    private int m_nRoleID;
    private int m_nKillMonsterPoint;
    private float m_getCoinPoint;
    private float m_skillBAdd;
    /// <summary>
    /// Local offset that places each auto marker under its gauge after Init reparents it.
    /// </summary>
    private Vector3 m_v3AutoPosition = new Vector3(-0.35f, 0.2f, -0.2f);


    //技能能量条
    private CD m_skillCDA;
    private CD m_skillCDB;
    private Transform m_traCDA;
    private Transform m_traCDB;

    private Transform m_traCache;
    private GetDrop m_gd;
    private SceneManage m_sm;
    private bool m_bStopA = false;
    private bool m_bStopB = false;


	void Start () {
        m_gd = MainManage.GetGetdrop();
        m_sm = MainManage.GetGamePlayUI().m_sm;
	}

    public void Init()
    {
        m_traCache = transform;
        // Both gauges start at this transform's position and are then made its children so they
        // move with the UI.
        m_traCDA = MainManage.GetNumDisplayManage().CDDequeue(m_traCache.position, Vector3.one*400).transform;
        m_traCDB = MainManage.GetNumDisplayManage().CDDequeue(m_traCache.position, Vector3.one * 400).transform;
        
        m_traCDA.parent = m_traCache;
        m_traCDB.parent = m_traCache;
        Vector3 pos = m_traCDB.localPosition;
        // Moves the second gauge 500 local units below the first.
        pos[1] -= 500;
        m_traCDB.localPosition = pos;
        m_skillCDA = m_traCDA.GetComponent<CD>();
        m_skillCDB = m_traCDB.GetComponent<CD>();
        m_traAutoA.parent = m_traCDA;
        m_traAutoB.parent = m_traCDB;

        m_traAutoA.localPosition = m_v3AutoPosition;
        m_traAutoB.localPosition = m_v3AutoPosition;
        m_traAutoA.gameObject.SetActive(true);
        m_traAutoB.gameObject.SetActive(true);
        LoadSkill();

        // Trickle rate per second, so the full cost accrues in about 60 seconds; a cost of 300
        // gives 5 per second.
        m_skillBAdd = GameSetting.g_nSkliiBConsume / 60;
        // Started by name so StopCoroutine("SkillBAdd") in AddSkillBPoint can stop it.
        StartCoroutine("SkillBAdd");
    }

    IEnumerator PlaySkillActiveAnimation(int nWhichOne)
    {
        Vector3 size = m_objSkillActive.transform.localScale;
        // Materials and prefabs are laid out two per role, skill 0 then skill 1; role index 2 with
        // skill 1 uses entry 5.
        m_txSkillName.material = m_matSkillName[m_nRoleID * 2 + nWhichOne];

        m_objSkillActive.SetActive(true);
        Vector3 pos = MainManage.GetPlayer().position;
        pos.y += 2;
        pos.z = -4;
        m_objSkillActive.transform.position = pos;

        TweenAlpha ta1 = TweenAlpha.Begin(m_txCallSkill.gameObject, 0.3f, 1);
        ta1.from = 0;
        TweenAlpha ta2 = TweenAlpha.Begin(m_txSkillName.gameObject, 0.3f, 1);
        ta2.from = 0;
        TweenScale ts = TweenScale.Begin(m_objSkillActive, 0.3f, size);
        // Pops in over 0.3 seconds from 30 percent of the normal size while both textures fade in.
        ts.from = size*0.3f;

        yield return new WaitForSeconds(0.8f);
        ta1 = TweenAlpha.Begin(m_txCallSkill.gameObject, 1, 0);
        ta1.from = 1;
        ta2 = TweenAlpha.Begin(m_txSkillName.gameObject, 1, 0);
        ta2.from = 1;
        // After a 0.8 second hold, grows to 150 percent while fading out over one second.
        ts = TweenScale.Begin(m_objSkillActive, 1f, size*1.5f);
        ts.method = UITweener.Method.EaseOut;
        ts.from = size;
        yield return new WaitForSeconds(1f);
        m_objSkillActive.SetActive(false);
        // Restores the saved scale so the next banner grows from the normal size rather than 150
        // percent.
        m_objSkillActive.transform.localScale = size;


    }

    public void SkillEnd(int nWhichOne)
    {
        if (nWhichOne == 0)
        {
            m_bIsSkillAPlaying = false;
        }
        else if (nWhichOne == 1)
        {
            m_bIsSkillBPlaying = false;
        }
    }

    private void LoadSkill()
    {
        // Role data IDs start at 1, so ID 1 maps to index 0 for the two-per-role arrays.
        m_nRoleID = SingletonSystem<GameData>.Instance.CurrentRole.ConstDataID - 1;
        ROLE_SETTING data = ConstDataHelp.Get<ROLE_SETTING>((int)ConstTableID.ROLE_SETTING,SingletonSystem<GameData>.Instance.CurrentRole.ConstDataID);
        m_skillCDA.SetTopTexture(MainManage.GetAssetManager().GetSkillHighLightIcon(data.n_SKILL1));
        m_skillCDB.SetTopTexture(MainManage.GetAssetManager().GetSkillHighLightIcon(data.n_SKILL2));
        m_skillCDA.SetBottomTexture(MainManage.GetAssetManager().GetSkillIcon(data.n_SKILL1));
        m_skillCDB.SetBottomTexture(MainManage.GetAssetManager().GetSkillIcon(data.n_SKILL2));
        // The second argument is the skill index later passed back to OnCDFinish and ResetCD.
        m_skillCDA.SetCD(this, 0, GameSetting.g_nSkillAConsume);
        m_skillCDB.SetCD(this, 1, GameSetting.g_nSkliiBConsume);
    }


    public void StopSkillAdd()
    {
        m_bStopA = true;
        m_bStopB = true;
    }

    public void StartSkillAdd()
    {
        m_bStopA = false;
        m_bStopB = false;
    }


    public void AddSkillAPoint(int addPoint)
    {
        //消灭类技能
        if (m_bStopA)
            return;
        // The gauge gets the running total, not the increment, and points keep adding up even
        // while the gauge is stopped.
        m_nKillMonsterPoint += addPoint;
        if(!m_skillCDA.IsStop())
            m_skillCDA.CDAdd(m_nKillMonsterPoint);
    }

    public void AddSkillBPoint(float addPoint)
    {
        if (m_bStopB)
            return;

        //获得类技能
         m_getCoinPoint += addPoint;
        // Once the gauge stops, the trickle coroutine is stopped; ResetCD restarts it when the
        // total drops below the cost.
        if (!m_skillCDB.IsStop())
            m_skillCDB.CDAdd(m_getCoinPoint);
        else
            StopCoroutine("SkillBAdd");
    }

    IEnumerator CallSkill(int nWhichOne)
    {

        // Waits while any skill is playing or GetDrop or SceneManage block skills, so two fills
        // never cast at the same time.
        while (m_bIsSkillAPlaying || m_bIsSkillBPlaying || m_gd.IsFast() || m_sm.IsSkillOff())
        {
            yield return null;
        }
        m_bIsSkillAPlaying = nWhichOne == 0 ? true : false;
        m_bIsSkillBPlaying = nWhichOne == 0 ? false : true;
        // Spawned only after the wait, using the same two-per-role index as the banner material.
        GameObject skill = Object.Instantiate(m_preSkill[m_nRoleID * 2 + nWhichOne]) as GameObject;
        BaseSkill bs = skill.GetComponentInChildren<BaseSkill>();
        bs.SetSkillType(nWhichOne);
        yield return StartCoroutine(PlaySkillActiveAnimation(nWhichOne));
        // The flags set above are cleared only by SkillEnd, so the gauge is not reset until the
        // skill finishes.
        while (m_bIsSkillAPlaying || m_bIsSkillBPlaying)
        {
            yield return null;
        }
        ResetCD(nWhichOne);
    }

    public void ResetCD(int nWhichOne)
    {
        if (nWhichOne == 0)
        {
            // Keeps the surplus: with a cost of 100 and 130 points, 30 remain and are fed into the
            // new gauge.
            m_nKillMonsterPoint -= GameSetting.g_nSkillAConsume;
            m_skillCDA.SetCD(this, 0, GameSetting.g_nSkillAConsume);
            m_skillCDA.CDAdd(m_nKillMonsterPoint);
        }
        else if (nWhichOne == 1)
        {
            m_getCoinPoint -= GameSetting.g_nSkliiBConsume;
            m_skillCDB.SetCD(this, 1, GameSetting.g_nSkliiBConsume);
            m_skillCDB.CDAdd(m_getCoinPoint);


            // Restarts the trickle only when the carried points are below the cost.
            if (m_getCoinPoint < GameSetting.g_nSkliiBConsume)
            {
                StartCoroutine("SkillBAdd");
            }
        }
    }

    IEnumerator SkillBAdd()
    {
        while (true)
        {
            // Scaled by frame time so the fill rate stays the same at any frame rate; while
            // m_bStopB is set these amounts are dropped, not saved.
            AddSkillBPoint(m_skillBAdd * Time.deltaTime);
            yield return null;
        }
    }

    #region CDFinishCallBack 成员

    public void OnCDFinish(int nWhichOne)
    {
        // Run as a coroutine because CallSkill may have to wait many frames before casting.
        StartCoroutine(CallSkill(nWhichOne));
    }

    #endregion


    // Update is called once per frame
    void Update()
    {
        // Keys A and B cast a skill straight away without a full gauge, still waiting for any
        // playing skill.
        if (Input.GetKeyDown(KeyCode.A))
        {
            StartCoroutine(CallSkill(0));
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(CallSkill(1));
        }

        // Keys O and P run TestSkill with role index 5, whatever role is selected.
        if (Input.GetKeyDown(KeyCode.O))
        {
            StartCoroutine(TestSkill(0,5));
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            StartCoroutine(TestSkill(1,5));
        }
    }

    IEnumerator TestSkill(int nWhichOne,int nRoleID)
    {
        // Unlike CallSkill, the test gives up instead of waiting when skills are blocked.
        if (m_gd.IsFast() || m_sm.IsSkillOff())
        {
            yield break;
        }

        // Uses the given role index, so role 5 spawns prefab 10 or 11.
        GameObject skill = Object.Instantiate(m_preSkill[nRoleID * 2 + nWhichOne]) as GameObject;
        BaseSkill bs = skill.GetComponentInChildren<BaseSkill>();
        bs.SetSkillType(nWhichOne);
        yield return StartCoroutine(PlaySkillActiveAnimation(nWhichOne));
        // The playing flag is set only after the banner, then held until SkillEnd clears it.
        if (nWhichOne == 0)
        {
            m_bIsSkillAPlaying = true;
            while (m_bIsSkillAPlaying)
            {
                yield return null;
            }
        }
        else if (nWhichOne == 1)
        {
            m_bIsSkillBPlaying = true;
            while (m_bIsSkillBPlaying)
            {
                yield return null;
            }
        }      
        // Takes off the full cost however many points were gathered, so the carried total can go
        // below zero.
        ResetCD(nWhichOne);
    }
}
