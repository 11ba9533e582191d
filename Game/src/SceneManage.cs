/*
 * Runs the stage flow of a level-based game on swappable scene prefabs: it loads and caches scene
 * instances, fades between them behind a black overlay, and stages the boss, chaos-event and lucky
 * coin-pool interludes. InitializeScenen must finish first, because it picks the regular scene,
 * preloads scene 0, the boss instances and the 2D boss art, and builds the coin pools. Each
 * interlude switches to scene 0 and sets m_bSpecialScene, so any later interlude waits until play
 * has returned to the regular scene. After a boss Victory, the rating display and a coin pool run,
 * and CoinPoolEnd then returns to the regular scene and advances m_nCurLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneManage : MonoBehaviour
{
    #region Scene 3D
    /// <summary>
    /// Members are turned into asset names with UIHelper.GetEnumName, so their order sets the load
    /// order in InitBoss. Count is only the loop bound.
    /// </summary>
    public enum Boss3DName
    {
        BossSsLevel7,
        BossTxLevel6,
        BossCnLevel5,
        BossTpLevel4,
        BossByLevel3,
        BossXsLevel2,
        BossJxLevel1,
        BossMj,
        BossSp,
        BossSz,
        BossJn,
        BossSy,
        Count,
    }

    /// <summary>
    /// Indexed by (m_nCurLevel - 1) % Count, so level 1 uses the first member and level 13 wraps
    /// back to it. Count is only the loop bound.
    /// </summary>
    public enum Boss2DName
    {
        BossShow2D_SS,
        BossShow2D_TX,
        BossShow2D_CN,
        BossShow2D_TP,
        BossShow2D_BY,
        BossShow2D_XS,
        BossShow2D_JX,
        BossShow2D_MX,
        BossShow2D_SP,
        BossShow2D_SZ,
        BossShow2D_JN,
        BossShow2D_SY,
        Count,
    }
    #endregion

    public Material[] m_matRate;
    public Material[] m_matBossTitle;

    public GameObject m_objBossTitle;
    public GameObject m_objBossShow2D;
    public Transform m_traBossShow2DEffect;
    public GameObject m_objSceneNum;
    public Transform m_traLucky;
    public GameObject[] m_objRate;

    public GameObject m_preTemp;
    public GameObject[] m_preCoinPool;
    public GameObject m_preLuckyCoinPool;
    public Transform m_traChaosComeDark;
    public Transform m_traBossComeDark;
    public Transform m_traSceneRate;
    public Animation m_animaBossTitle;
    public UITexture m_txBossTitle;
    public UITexture m_txBossShow2D;
    public UITexture m_txBlackBG;
    public UITexture[] m_txRate;
    public UILabel m_labSceneScore;
    public UILabel[] m_labSceneNums;
    /// <summary>
    /// Starts from MainManage.g_nStartSceneNum and is only advanced in ProductionMonster, after a
    /// coin pool ends.
    /// </summary>
    private int m_nCurLevel;
    /// <summary>
    /// Index of the regular scene that play returns to after every interlude. InitializeScenen
    /// limits it to at most 4.
    /// </summary>
    private int m_nUsingScene;
    private int m_nCurSceneScore;
    /// <summary>
    /// Total score at the previous victory, kept so that each victory can rate only the points
    /// scored since then.
    /// </summary>
    private int m_nLastTotalScore;
    private bool m_bBossTime;
    private bool m_bSkillOff;
    private bool m_bStopFast;
    /// <summary>
    /// Set by each interlude before it switches to scene 0. It is cleared only when NextScene moves
    /// to a non-zero scene, so interludes queue behind one another.
    /// </summary>
    private bool m_bSpecialScene;
    private Transform m_traCache;
    private Transform m_traCurScene;
    /// <summary>
    /// Cache of instantiated scenes by scene index. Slot 0 holds the special scene, and the regular
    /// scene uses a slot from 1 to 4.
    /// </summary>
    private GameObject[] m_objScenens = new GameObject[9];
    /// <summary>
    /// Holds two instances of every Boss3DName asset, 24 in all. The second copy of a boss sits 12
    /// places after the first.
    /// </summary>
    private List<GameObject> m_listBoss = new List<GameObject>();
    private BossDamage m_curBossDamage;
    private SceneBase m_sceneBase;
    private Transform m_traLuckyCoinPool;

    private AudioManage m_am;
    public delegate void SceneEventCallBack(int nLevel);

    public delegate void ServerGiveBackDeadResult();
    public ServerGiveBackDeadResult mDelServerGiveBackDeadResult;

    private List<Transform> m_listCoinPools = new List<Transform>();
    private List<float> m_listScorePercents = new List<float>();
    /// <summary>
    /// Coin count handed to SceneBase.CoinPool for each of the seven pools. The pool is picked by
    /// (m_nCurLevel - 1) % 7.
    /// </summary>
    private int[] m_nCoinPoolLength = new int[7] { 110, 110, 110, 110, 110, 110, 110 };

    /// <summary>
    /// White with zero alpha. BossShow2D tweens to it so that the 2D boss fades out without
    /// changing tint.
    /// </summary>
    private Color m_colorTo = new Color(1f, 1f, 1f, 0f);

    private void Start()
    {
        m_traCache = transform;
        m_am = MainManage.GetAudioManage();
        m_nCurLevel = MainManage.g_nStartSceneNum;

    }

    public IEnumerator InitializeScenen()
    {
        // A battle with a friend uses the agreed map number. Otherwise a random scene is picked.
        // Random.Range on ints excludes the upper bound, so a config value of 5 yields 1 to 4.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            m_nUsingScene = SingletonSystem<GameData>.Instance.battleMapno;
        }
        else
        {
            int nMaxSceneCount = ConstDataHelp.GetIntValue(1, 45, "n_VALUE_VARIABLE");
            m_nUsingScene = UnityEngine.Random.Range(1, nMaxSceneCount);
        }

        // Caps the index at 4 so that it stays within the nine-slot scene cache.
        m_nUsingScene = m_nUsingScene > 4 ? 4 : m_nUsingScene;

        // Loading the regular scene first sets m_traCurScene and m_sceneBase, which NextScene
        // needs before its first transition.
        yield return StartCoroutine(LoadScene(m_nUsingScene));
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(InitializeBossScenen());
        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(InitBoss());

        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(LoadMonsterBoss2D());

        yield return new WaitForSeconds(0.1f);

        // Coin pools are parented under scene 0, which InitializeBossScenen has already created.
        // They start inactive until SceneBase.CoinPool uses them. One yield per pool spreads the
        // instantiation over frames.
        for (int i = 0; i < m_preCoinPool.Length; i++)
        {
            GameObject objCoinPool = Instantiate(m_preCoinPool[i]) as GameObject;
            objCoinPool.SetActive(false);
            Transform traCoinPool = objCoinPool.transform;
            traCoinPool.parent = m_objScenens[0].transform;
            m_listCoinPools.Add(traCoinPool);
            yield return null;
        }

        GameObject objLucky = Instantiate(m_preLuckyCoinPool) as GameObject;
        objLucky.SetActive(false);
        m_traLuckyCoinPool = objLucky.transform;
        m_traLuckyCoinPool.parent = m_objScenens[0].transform;

        float fScorePercent = 0;
        // Reads five config entries as percentages. A value of 80, for example, is stored as 0.8.
        // ShowSceneRate scans them in this order.
        for (int i = 47; i < 52; i++)
        {
            fScorePercent = ConstDataHelp.GetIntValue(1, i, "n_VALUE_VARIABLE");
            m_listScorePercents.Add(fScorePercent * 0.01f);
        }

        yield return null;
    }

    IEnumerator InitializeBossScenen()
    {
        // Scene 0 is created inactive here, so a later LoadScene(0) finds it cached and only
        // activates it.
        yield return StartCoroutine(MainManage.GetAssetManager().LoadScene(0));
        GameObject scenePrefab = MainManage.GetAssetManager().GetScene(0);
        m_objScenens[0] = Instantiate(scenePrefab) as GameObject;
        m_objScenens[0].transform.parent = m_traCache;
        m_objScenens[0].SetActive(false);
    }

    IEnumerator InitBoss()
    {
        // The outer loop runs twice, so every boss is instantiated twice. The asset itself is
        // loaded on both passes. Each instance is inactive under the monster manager's parent
        // until BossInit enables it.
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < (int)Boss3DName.Count; j++)
            {
                string assetName = UIHelper.GetEnumName((Boss3DName)j);
                yield return StartCoroutine(MainManage.GetAssetManager().LoadMonsterBoss(assetName));
                GameObject prefab = MainManage.GetAssetManager().GetMonsterBoss(assetName);
                GameObject boss = Instantiate(prefab) as GameObject;
                boss.SetActive(false);
                boss.transform.parent = MainManage.GetMonsterManage().GetParent();
                m_listBoss.Add(boss);
            }
        }
    }

    IEnumerator LoadScene(int nNum)
    {
        // Instantiates a scene only the first time its index is used. Later calls reuse the cached
        // object and just reactivate it.
        if (m_objScenens[nNum] == null)
        {
            yield return StartCoroutine(MainManage.GetAssetManager().LoadScene(nNum));
            GameObject objScene = MainManage.GetAssetManager().GetScene(nNum);
            m_objScenens[nNum] = Instantiate(objScene) as GameObject;
        }
        m_objScenens[nNum].SetActive(true);
        m_traCurScene = m_objScenens[nNum].transform;
        // Reparents the scene and resets its local transform so that every scene sits at this
        // manager's origin with no rotation and unit scale.
        m_traCurScene.parent = m_traCache;
        m_traCurScene.localPosition = Vector3.zero;
        m_traCurScene.localEulerAngles = Vector3.zero;
        m_traCurScene.localScale = Vector3.one;
        // Repoints m_sceneBase at the newly shown scene, so SceneRun, StopRun and the coin-pool
        // calls act on whichever scene was loaded last.
        m_sceneBase = m_objScenens[nNum].GetComponent<SceneBase>();
    }

    public Transform GetTransform()
    {
        return m_traCache;
    }

    public SceneBase CurScene()
    {
        return m_sceneBase;
    }

    public bool IsBossTime()
    {
        return m_bBossTime;
    }

    public bool IsSkillOff()
    {
        return m_bSkillOff;
    }

    public bool IsStopFast()
    {
        return m_bStopFast;
    }

    public void GameStartScene()
    {
        StartCoroutine(SceneNumRemind());
    }

    public void BossComeOn()
    {
        StartCoroutine(ComeOnEffect(m_traBossComeDark));
    }

    public void ChaosComeOn()
    {
        StartCoroutine(ComeOnEffect(m_traChaosComeDark));
    }

    /// <summary>
    /// Makes the warning overlay flicker by flipping its z between +0.1 and -0.1 every 0.1 seconds
    /// for 30 steps, which is about 3 seconds. The warning sound plays at steps 0, 10 and 20, once
    /// per second. The parent object is shown for the effect and hidden afterwards.
    /// </summary>
    IEnumerator ComeOnEffect(Transform m_traComeEffect)
    {
        m_traComeEffect.parent.gameObject.SetActive(true);
        Vector3 position = m_traComeEffect.localPosition;
        position.z = 0.1f;
        int nTimes = 0;
        while (nTimes < 30)
        {
            if (nTimes == 0 || nTimes == 10 || nTimes == 20)
            {
                m_am.BossComeOnSound();
            }
            ++nTimes;
            position.z *= -1;
            m_traComeEffect.localPosition = position;
            yield return new WaitForSeconds(0.1f);
        }
        m_traComeEffect.parent.gameObject.SetActive(false);
    }

    public void EnterEventScene(int nLevel, bool bSkillOff, bool bStopFast, SceneEventCallBack callback)
    {
        StartCoroutine(EventScene(nLevel, bSkillOff, bStopFast, callback));
    }

    /// <summary>
    /// Waits for any running interlude, pauses 2 seconds, switches to the chaos music and starts
    /// the flicker, which runs alongside the transition. It then moves to scene 0 using the
    /// caller's skill and fast-mode flags. The callback receives nLevel only after the fade-in has
    /// finished.
    /// </summary>
    IEnumerator EventScene(int nLevel, bool bSkillOff, bool bStopFast, SceneEventCallBack callback)
    {
        while (m_bSpecialScene)
        {
            yield return null;
        }
        m_bSpecialScene = true;
        yield return new WaitForSeconds(2f);

        MainManage.GetAudioManage().StopBGM();
        MainManage.GetAudioManage().PlayChaosIntoBGM();

        ChaosComeOn();
        // Scene 0 keeps m_bSpecialScene set. The flag is cleared only when EventEnd later returns
        // to the regular scene through GoBack.
        yield return StartCoroutine(NextScene(0, bSkillOff, bStopFast));
        if (callback != null)
        {
            callback(nLevel);
        }
    }

    public void EnterBossScene()
    {
        StartCoroutine(BossScene());
    }

    IEnumerator BossScene()
    {
        while (m_bSpecialScene)
        {
            yield return null;
        }
        m_bSpecialScene = true;
        // The boss does not enter until every ordinary monster is gone. The count is checked every
        // 0.2 seconds.
        while (MainManage.GetMonsterManage().GetAllMonsterInScene().Count > 0)
        {
            yield return new WaitForSeconds(0.2f);
        }

        BossTitle();

        // On scene 0, skills stay enabled and fast mode is stopped for the whole boss fight.
        yield return StartCoroutine(NextScene(0, false, true));

        yield return StartCoroutine(BossShow2D());

        BossInit();
    }

    /// <summary>
    /// Fades the black overlay in by 0.08 alpha every 0.1 seconds. Starting from 0, it takes 13
    /// steps to reach about 1.04. The old scene is then hidden, the new one is loaded and started,
    /// and the overlay fades out the same way.
    /// </summary>
    IEnumerator NextScene(int nLevel, bool bSkillOff, bool bStopFast)
    {
        // For scene 0 the flags apply before the fade, so they are in force during the interlude.
        // For a regular scene they apply only after the fade-in, together with clearing
        // m_bSpecialScene.
        if (nLevel == 0)
        {
            m_bSkillOff = bSkillOff;
            m_bStopFast = bStopFast;
        }

        m_txBlackBG.gameObject.SetActive(true);
        Color color = m_txBlackBG.color;
        while (m_txBlackBG.color.a < 1f)
        {
            color.a += 0.08f;
            m_txBlackBG.color = color;
            yield return new WaitForSeconds(0.1f);
        }
        m_traCurScene.gameObject.SetActive(false);
        yield return StartCoroutine(LoadScene(nLevel));
        yield return new WaitForSeconds(0.5f);
        m_sceneBase.SceneRun();
        while (m_txBlackBG.color.a > 0f)
        {
            color.a -= 0.08f;
            m_txBlackBG.color = color;
            yield return new WaitForSeconds(0.1f);
        }

        if (nLevel != 0)
        {
            m_bSkillOff = bSkillOff;
            m_bStopFast = bStopFast;
            m_bSpecialScene = false;
        }
        m_txBlackBG.gameObject.SetActive(false);
    }

    void BossTitle()
    {
        // Wraps the level over however many title materials are assigned. With 7 materials, level
        // 8 uses the first one again.
        int nBossNum = (m_nCurLevel - 1) % m_matBossTitle.Length;
        m_bBossTime = true;

        MainManage.GetAudioManage().StopBGM();
        MainManage.GetAudioManage().PlayBossBGM();

        m_txBossTitle.material = m_matBossTitle[nBossNum];

        m_objBossTitle.SetActive(true);
        m_animaBossTitle.Play();
        BossComeOn();
    }

    IEnumerator LoadMonsterBoss2D()
    {
        for (int i = 0; i < (int)Boss2DName.Count; i++)
        {
            string assetName = UIHelper.GetEnumName((Boss2DName)i);
            yield return StartCoroutine(MainManage.GetAssetManager().LoadMonsterBoss2D(assetName));
        }
    }

    /// <summary>
    /// Waits until the title animation has stopped. It then scales the 2D boss from 0.1 to 1 over
    /// 0.5 seconds and spins the effect at 100 degrees per second, clockwise, for about one second.
    /// Finally it fades the image to transparent while moving it up to y = 2, and hides it after
    /// 0.6 seconds.
    /// </summary>
    IEnumerator BossShow2D()
    {
        while (m_animaBossTitle.isPlaying)
        {
            yield return null;
        }

        int nBossNum = (m_nCurLevel - 1) % (int)Boss2DName.Count;
        string assetName = UIHelper.GetEnumName((Boss2DName)nBossNum);
        m_objBossTitle.SetActive(false);
        m_txBossShow2D.material = MainManage.GetAssetManager().GetMonsterBoss2D(assetName);
        m_txBossShow2D.color = Color.white;
        m_txBossShow2D.transform.localPosition = Vector3.zero;
        m_objBossShow2D.SetActive(true);
        m_am.PlayBossShow2D();
        TweenScale ts = TweenScale.Begin(m_objBossShow2D, 0.5f, Vector3.one);
        ts.from = Vector3.one * 0.1f;
        yield return new WaitForSeconds(0.5f);
        m_traBossShow2DEffect.gameObject.SetActive(true);
        float fTime = 1f;
        while (fTime > 0f)
        {
            fTime -= Time.deltaTime;
            m_traBossShow2DEffect.Rotate(Vector3.forward * Time.deltaTime * -100f);
            yield return null;
        }
        m_traBossShow2DEffect.gameObject.SetActive(false);
        TweenColor.Begin(m_txBossShow2D.gameObject, 0.5f, m_colorTo);
        TweenPosition.Begin(m_txBossShow2D.gameObject, 0.5f, new Vector3(0, 2, 0));
        m_am.PlayBossShow2D();
        yield return new WaitForSeconds(0.6f);
        m_objBossShow2D.SetActive(false);
    }

    void BossInit()
    {
        // Uses the same level-to-boss wrap as the 2D art, so the bullet boss level repeats every
        // 12 levels.
        int nBossNum = (m_nCurLevel - 1) % (int)Boss2DName.Count;
        m_sceneBase.StopRun();
        MainManage.GetBulletManage().SetBossLv(nBossNum);
        // Wraps across the list filled by InitBoss, so levels past 24 start again from the first boss.
        GameObject boss = m_listBoss[(m_nCurLevel - 1) % m_listBoss.Count];
        boss.SetActive(true);
        BossAI bossAI = boss.GetComponent<BossAI>();
        Hashtable hashTable = new Hashtable();
        // The boss AI is initialised with an empty Hashtable. m_curBossDamage then becomes the
        // target for damage and death calls.
        bossAI.Init(hashTable);
        m_curBossDamage = boss.GetComponent<BossDamage>();
    }

    /// <summary>
    /// Damage received before any boss has been initialised is dropped, because m_curBossDamage is
    /// still null.
    /// </summary>
    public void ReceiveBossDamage(int nDamage)
    {
        if (m_curBossDamage != null)
        {
            m_curBossDamage.ToHurtBoss(nDamage);
        }
    }

    public void BossDeath()
    {
        if (m_curBossDamage != null)
        {
            m_curBossDamage.ServerCallBossDeath();
        }
    }

    #region OnEvent event

    public void EventEnd(float fTime)
    {
        StartCoroutine(GoBack(fTime));
    }

    /// <summary>
    /// Waits the given delay, restores the scene music, and transitions back to the regular scene,
    /// which clears m_bSpecialScene. Monster production resumes only after the fade-in.
    /// </summary>
    IEnumerator GoBack(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        MainManage.GetAudioManage().StopBGM();
        MainManage.GetGamePlayUI().PlaySceneBGM();
        yield return StartCoroutine(NextScene(m_nUsingScene, false, false));
        MainManage.GetProductionManage().ContinueProduction();
    }

    #endregion

    #region OnVictory
    /// <summary>
    /// The flags change at once, while the rating and coin pool play out in ShowVictoryUI.
    /// m_nCurLevel is not advanced here. That happens only after CoinPoolEnd.
    /// </summary>
    public void Victory()
    {
        MainManage.GetGamePlayUI().AddCalculateData("KillBossCount", 1);
        GetCurSceneScore();
        StartCoroutine(ShowVictoryUI());
        m_bSkillOff = true;
        m_bStopFast = false;
        m_bBossTime = false;
    }

    void GetCurSceneScore()
    {
        // Stores the current total score minus the total at the previous victory. ShowSceneRate compares this
        // result against the rating thresholds.
        int nTotalScore = MainManage.GetGamePlayUI().GetScore();
        m_nCurSceneScore = nTotalScore - m_nLastTotalScore;
        m_nLastTotalScore = nTotalScore;
    }

    void Collect()
    {
        System.GC.Collect();
    }

    /// <summary>
    /// Forces a garbage collection and requests the production array for the next level number.
    /// After delays and the pass-boss sound, it shows the rating for 2 seconds, hides it, restarts
    /// the scene, opens fast mode and starts the level's coin pool.
    /// </summary>
    IEnumerator ShowVictoryUI()
    {
        Collect();
        MainManage.GetProductionManage().GetCurProductionArray(m_nCurLevel + 1);
        yield return new WaitForSeconds(2f);
        MainManage.GetAudioManage().StopBGM();
        MainManage.GetGamePlayUI().PlaySceneBGM();
        yield return new WaitForSeconds(0.5f);

        m_am.PlayPassBoss();

        yield return StartCoroutine(ShowSceneRate());
        yield return new WaitForSeconds(2f);
        yield return StartCoroutine(HideSceneRate());
        m_sceneBase.SceneRun();
        yield return new WaitForSeconds(1f);
        MainManage.GetGetdrop().OpenFastWithoutTime();
        // Level 8 gives (8 - 1) % 7 = 0, so it reuses the first pool with 110 coins.
        m_sceneBase.CoinPool(m_listCoinPools[(m_nCurLevel - 1) % m_nCoinPoolLength.Length], m_nCoinPoolLength[(m_nCurLevel - 1) % m_nCoinPoolLength.Length]);
    }
    #endregion

    /// <summary>
    /// Called when a coin pool finishes. It closes fast mode and starts the return to the regular
    /// scene, where the level advances.
    /// </summary>
    public void CoinPoolEnd()
    {
        MainManage.GetGetdrop().FastWithoutTimeEnd();
        StartCoroutine(ProductionMonster());
    }

    public void LuckyEvent()
    {
        StartCoroutine(LuckyCoinPool());
    }

    /// <summary>
    /// Waits for any running interlude, fires the free bomb and stops monster production. The lucky
    /// banner starts without being awaited, so it overlaps the following delay and the music
    /// change.
    /// </summary>
    IEnumerator LuckyCoinPool()
    {
        while (m_bSpecialScene)
        {
            yield return null;
        }

        m_bSpecialScene = true;
        MainManage.GetGamePlayUI().m_gb.FreeBomb();
        MainManage.GetProductionManage().StopProductionMonster();
        yield return new WaitForSeconds(1f);
        StartCoroutine(ShowLucky());
        yield return new WaitForSeconds(1f);
        MainManage.GetAudioManage().StopBGM();
        MainManage.GetAudioManage().PlayLuckyBGM();
        // Skills are off and fast mode is not stopped during the lucky scene. Fast mode is opened
        // once the fade-in ends, and the lucky pool then starts with 95 coins.
        yield return StartCoroutine(NextScene(0, true, false));

        MainManage.GetGetdrop().OpenFastWithoutTime();

        m_sceneBase.LuckyCoinPool(m_traLuckyCoinPool, 95);
    }

    /// <summary>
    /// Grows the banner by one unit of scale per second until x reaches 1.5. From the reset scale
    /// of 0.5 that takes about one second. Every child sprite then fades out over about one second.
    /// The scale and colours are reset afterwards so the next run starts the same way.
    /// </summary>
    IEnumerator ShowLucky()
    {
        m_traLucky.gameObject.SetActive(true);
        Vector3 size = m_traLucky.localScale;
        while (size.x < 1.5f)
        {
            size += Vector3.one * Time.deltaTime * 1f;
            m_traLucky.localScale = size;
            yield return null;
        }
        UISprite[] spriteLuckys = m_traLucky.GetComponentsInChildren<UISprite>();
        Color color = Color.white;
        while (color.a > 0f)
        {
            color.a -= Time.deltaTime;
            foreach (var spriteLucky in spriteLuckys)
            {
                spriteLucky.color = color;
            }
            yield return null;
        }
        m_traLucky.gameObject.SetActive(false);
        m_traLucky.localScale = Vector3.one * 0.5f;
        foreach (var spriteLucky in spriteLuckys)
        {
            spriteLucky.color = Color.white;
        }
    }

    /// <summary>
    /// Returning to the regular scene clears m_bSpecialScene. The level is incremented only after
    /// that fade, and production starts for the new level before the reminder plays.
    /// </summary>
    IEnumerator ProductionMonster()
    {
        yield return StartCoroutine(NextScene(m_nUsingScene, false, false));
        m_nCurLevel++;
        MainManage.GetProductionManage().InitProductionMonster(m_nCurLevel);
        yield return StartCoroutine(SceneNumRemind());
    }

    IEnumerator SceneNumRemind()
    {
        // Both labels show the current level: the first through a text template, the second as a
        // bare number.
        m_labSceneNums[0].text = string.Format("第{0}关", m_nCurLevel);
        m_labSceneNums[1].text = m_nCurLevel.ToString();
        Vector3 v3From = m_objSceneNum.transform.localPosition;
        Vector3 v3To = new Vector3(3.85f, 3f, 0);
        m_objSceneNum.SetActive(true);
        // The next-level sound is skipped on level 1, when this runs from GameStartScene.
        if (m_nCurLevel != 1)
        {
            m_am.PlayNextLevel();
        }
        // Slides the panel to a fixed point and, after 1.5 seconds, back to where it started. It
        // hides after about 2 seconds in all.
        TweenPosition.Begin(m_objSceneNum, 0.5f, v3To);
        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(m_objSceneNum, 0.5f, v3From);
        yield return new WaitForSeconds(0.5f);
        m_objSceneNum.gameObject.SetActive(false);
    }

    IEnumerator ShowSceneRate()
    {
        // The target score is read from the config entry 51 + m_nCurLevel, so each level has its
        // own target.
        int nScoreNorm = ConstDataHelp.GetIntValue(1, 51 + m_nCurLevel, "n_VALUE_VARIABLE");
        // The label shows the running total, while the rating below uses only the points scored
        // since the previous victory.
        m_labSceneScore.text = MainManage.GetGamePlayUI().GetScore().ToString();
        int nRateNum = 4;
        // Takes the first threshold, in table order, that the scene score reaches. For example,
        // with a target of 1000 and percents 1.0 and 0.8, a score of 850 fails index 0 and gets
        // index 1. A score that reaches no threshold gets 4, the same rating as matching the last
        // entry.
        for (int i = 0; i < m_listScorePercents.Count; i++)
        {
            if (m_nCurSceneScore >= nScoreNorm * m_listScorePercents[i])
            {
                nRateNum = i;
                break;
            }
        }
        SceneRate(nRateNum);
        m_traSceneRate.gameObject.SetActive(true);
        Vector3 size = m_traSceneRate.localScale;
        // Grows the panel by 0.1 per frame from its current scale, then snaps it to exactly 1.
        // After HideSceneRate it starts from 0.1.
        while (m_traSceneRate.localScale.x < 1f)
        {
            size += Vector3.one * 0.1f;
            m_traSceneRate.localScale = size;
            yield return null;
        }
        m_traSceneRate.localScale = Vector3.one;
        yield return null;
    }

    IEnumerator HideSceneRate()
    {
        Vector3 size = m_traSceneRate.localScale;
        // Shrinks the panel by 0.1 per frame down to 0.1, leaving it at that scale for the next
        // ShowSceneRate.
        while (m_traSceneRate.localScale.x > 0.1f)
        {
            size -= Vector3.one * 0.1f;
            m_traSceneRate.localScale = size;
            yield return null;
        }
        m_traSceneRate.localScale = Vector3.one * 0.1f;
        m_traSceneRate.gameObject.SetActive(false);
        yield return null;
    }

    void SceneRate(int nNum)
    {
        // Rating 0 counts an SSS result and shows rate object 0. Ratings 1 to 4 show rate object
        // 2, with number materials 0 to 3.
        switch (nNum)
        {
            case 0:
                MainManage.GetGamePlayUI().AddCalculateData("SSSCount", 1);
                WhichNumUse(0);
                WhichRateTypeShow(0);
                break;
            case 1:
                WhichNumUse(0);
                WhichRateTypeShow(2);
                break;
            case 2:
                WhichNumUse(1);
                WhichRateTypeShow(2);
                break;
            case 3:
                WhichNumUse(2);
                WhichRateTypeShow(2);
                break;
            case 4:
                WhichNumUse(3);
                WhichRateTypeShow(2);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Activates only the object at nNum and deactivates the rest, so exactly one rate display is
    /// visible when nNum is in range.
    /// </summary>
    void WhichRateTypeShow(int nNum)
    {
        for (int i = 0; i < m_objRate.Length; i++)
        {
            if (i == nNum)
            {
                m_objRate[i].SetActive(true);
            }
            else
            {
                m_objRate[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Applies the same number material to every rate texture.
    /// </summary>
    void WhichNumUse(int nNum)
    {
        foreach (var txRate in m_txRate)
        {
            txRate.material = m_matRate[nNum];
        }
    }
}
