/*
 * Runs the in-game HUD and the end of a session: a row of heart sprites for lives, animated coin,
 * score and experience labels, a leader comparison against a battle friend, and disconnect
 * notices. Gameplay code adds to the running totals and raises or lowers HP. A coroutine started
 * in Start copies those totals into the labels about once a second. When the player dies,
 * PlayerDeath runs ComputeScore to write bonus-adjusted results into PlayerData. It then shows
 * either the rebirth UI or settlement. Settlement goes through GoBack and Loading to CommitScore,
 * which submits the results and loads scene 0. Whenever
 * SingletonSystem<GameData>.Instance.BattleFriend is set, HP changes, revives, deaths and results
 * are also reported through BattleServerWork.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GamePlayUI : IgnoreTimeScale
{
    /// <summary>
    /// Screen-edge boxes in world space, filled by GetBorder from m_cmrCache at Start: monsters use
    /// the exact screen, bullets a larger box and items a narrower one.
    /// </summary>
    public Vector3 m_v3MonsterBorderMax = Vector3.zero;
    public Vector3 m_v3MonsterBorderMin = Vector3.zero;
    public Vector3 m_v3BulletBorderMax = Vector3.zero;
    public Vector3 m_v3BulletBorderMin = Vector3.zero;
    public Vector3 m_v3ItemBorderMax = Vector3.zero;
    public Vector3 m_v3ItemBorderMin = Vector3.zero;
    
    public UITexture m_txPlayerHead = null;
    public GameObject m_objCamera = null;
    public GamePauseUI m_gpu = null;
    public NumDisplayManage m_ndm = null;
    public PlayerSkillUI m_psu = null;
    public ItemUI m_iu = null;
    public LuckyUI m_lu = null;
    public SceneManage m_sm = null;
    public PlayerRebirth m_pr = null;
    public GoddessBomb m_gb = null;
    public UseFastItem m_ufi = null;
    public UIRebirthPay m_rebirthPay = null;
    public EquipIConUI m_eiu = null;
    private int m_nCurSceneBGMNum = -1;
    private AudioManage m_am = null;
    public GameObject m_objPlane = null;
    public PetSkillUI mPetSkillUI = null;


    
    //更新玩家当前血条显示
    public UIEventManage mUIEventManage = null;
    public GameObject mEquipEffectMessage = null;
    public Transform m_traHP = null;
    public GameObject m_prePlayerHp = null;
    public GameObject m_objGiveHpMessage = null;
    /// <summary>
    /// Hearts are instantiated once in ShowHpUI from this count, so SetPlayerMaxHp has to run
    /// before ShowHpUI if the row should include the added hearts.
    /// </summary>
    private int m_nPlayerMaxHp = 3;
    private bool m_bCanGiveHp = true;
    /// <summary>
    /// Local start and end points for the four-second slide of the give-HP message in
    /// GiveHpToFriend.
    /// </summary>
    private Vector3 v3MessageFrom = new Vector3(710, 125, -5);
    private Vector3 v3MessageTo = new Vector3(710, 1200, -5);
    private List<GameObject> m_objHp = new List<GameObject>();
    /// <summary>
    /// When true, the next layout in UpdateHpUI snaps every heart back to the origin before
    /// tweening it out again. It starts true and Rebirth sets it again.
    /// </summary>
    private bool m_bResetHp = true;
    private int _nPlayerCurHp = 0;
    private int m_nPlayerCurHp 
    {
        get
        {
            return _nPlayerCurHp;
        }
        set
        {
            // Acts only on a real change. UpdateHpUI receives the new value before the field is
            // stored, and in a battle the new HP is sent to the server.
            if (_nPlayerCurHp != value)
            {
                this.UpdateHpUI(value);
                _nPlayerCurHp = value;
                if (SingletonSystem<GameData>.Instance.BattleFriend != null)
                {
                    BattleServerWork.Instance.AttackPlayer(_nPlayerCurHp, (result) =>
                    {
                    });
                }
            }
        }
    }

    
    //设置增加某个血上限
    public void SetPlayerMaxHp(int nAddHP)
    {
        m_nPlayerMaxHp += nAddHP;
    }
    
    public void ShowHpUI()
    {
        // One heart per point of max HP, each drawn one layer above the previous one and stacked
        // at the origin under m_traHP until UpdateHpUI spreads them.
        for (int i = 0; i < m_nPlayerMaxHp; i++)
        {
            GameObject objNewHp =Instantiate(m_prePlayerHp) as GameObject;
            UISprite uiHp = objNewHp.GetComponent<UISprite>();
            uiHp.depth = i;
            m_objHp.Add(objNewHp);
            objNewHp.transform.parent = m_traHP;
            objNewHp.transform.localScale = new Vector3(270, 240, 0);
            objNewHp.transform.localPosition = Vector3.zero;
        }
        // Assigning max HP runs the setter, which lays the hearts out because m_bResetHp is still
        // true. The experience and play-time coroutines begin only once the hearts exist.
        m_nPlayerCurHp = m_nPlayerMaxHp;
        this.StartCoroutine(AddExpByTime());
        this.StartCoroutine(AddGameTotalPlayTime());
    }
    /// <summary>
    /// 更新玩家血条显示
    /// </summary>
    /// <param name="nToHp"></param>
    private void UpdateHpUI(int nToHp)
    {
        // Lays the row out only on a reset or when more than three hearts are shown. The gap is
        // integer-divided before it becomes a float: for 5 hearts, 650 / 4 = 162, so the hearts
        // slide to x = 0, 162, 324, 486 and 648.
        if (nToHp > 3 || m_bResetHp)
        {
            bool bReset = m_bResetHp;
            m_bResetHp = false;
            float fOffsetX = 650 / (nToHp - 1);
            Vector3 v3Temp = new Vector3(fOffsetX, 0, 0);
            for (int i = 0; i < nToHp; i++)
            {
                m_objHp[i].transform.localPosition = bReset ? Vector3.zero : m_objHp[i].transform.localPosition;
                TweenPosition.Begin(m_objHp[i], 0.3f, i * v3Temp);
            }
        }
    }
    
    public void AddHp()
    {
        // Does nothing at zero HP, so it cannot revive, and nothing at max. For example, with
        // current 2 and max 3, HP becomes 3 and m_objHp[2] is shown again.
        if (m_nPlayerCurHp < m_nPlayerMaxHp && m_nPlayerCurHp > 0)
        {
            m_nPlayerCurHp++;
            m_objHp[m_nPlayerCurHp - 1].SetActive(true);
        }
    }
    
    public void AddHpByMagic()
    {
        // Forces HP to exactly 1 and shows the first heart. It pulses to double size over 0.5 s,
        // and HpLittle then halves it back.
        m_nPlayerCurHp = 1;
        m_objHp[m_nPlayerCurHp - 1].SetActive(true);
        TweenScale tweenScale = TweenScale.Begin(m_objHp[m_nPlayerCurHp - 1], 0.5f, m_objHp[m_nPlayerCurHp - 1].transform.localScale * 2f);
        tweenScale.onFinished = HpLittle;
    }
    
    
    private void HpLittle(UITweener tweener)
    {
        // Halves whatever scale the heart has when the first tween ends, which returns it to its
        // size before the pulse.
        TweenScale.Begin(tweener.gameObject, 0.5f, tweener.gameObject.transform.localScale * 0.5f);
    }
    /// <summary>
    /// 玩家掉血
    /// </summary>
    /// <returns>剩下的hp</returns>
    public int ReduceHp()
    {
        // The heart at index HP - 1 is hidden before the decrement, so callers must call this only
        // while HP is at least 1. For example, HP 3 hides m_objHp[2] and returns 2.
        m_objHp[m_nPlayerCurHp - 1].SetActive(false);
        m_nPlayerCurHp--;
        return m_nPlayerCurHp;
    }

    
    private void GiveHpToFriend()
    {
        // One donation at a time: the flag stays false until the message tween has finished.
        if (!m_bCanGiveHp)
            return;
        // Requires HP above 1, so donating leaves the player with at least one heart.
        if (MainManage.battleFriendAI != null && m_nPlayerCurHp > 1)
        {
            this.ReduceHp();
            m_bCanGiveHp = false;
            m_objGiveHpMessage.SetActive(true);
            TweenPosition tween = TweenPosition.Begin(m_objGiveHpMessage, 4f, this.v3MessageTo);
            tween.from = v3MessageFrom;
            tween.onFinished = HideGiveHpMessage;
            BattleServerWork.Instance.BattleItemEvent(22, result => { });
        }
    }
    
    private void HideGiveHpMessage(UITweener tweener)
    {
        tweener.gameObject.SetActive(false);
        // Re-enables donation once the message has finished sliding out.
        m_bCanGiveHp = true;
    }

    
    //标签UI------------------------------------------------------------------------------------------------
    public UILabel m_labelCoin;
    public UILabel m_labelScore;
    public UILabel m_labeExp;
    /// <summary>
    /// 更新当前金币分数经验积分显示
    /// </summary>
    private int m_nScore = 0;
    private int m_nCoin = 0;
    private int m_nExp = 0;
    private int m_nCurScore = 0;
    private int m_nCurCoin = 0;
    private int m_nCurExp = 0;
    public void AddCoin(int addNum)
    {
        m_nCoin += addNum;
    }
    public void AddScore(int addNum)
    {
        m_nScore += addNum;
    }


    public int GetScore()
    {
        return m_nScore;
    }
    
    
    /// <summary>
    /// 按照时间记录经验
    /// </summary>
    private int m_nCurExpByTime = 0;
    private float m_fTargetByTime = 0f;
    private int m_nAddExpByTime = 100;
    private float m_fGameTotalPlayTime = 0f;
    /// <summary>
    /// Set once play-time counting starts, so OnApplicationPause does not overwrite the global
    /// total before there is a value to save.
    /// </summary>
    private bool m_bPlayTimeCounting = false;
    
    public void AddExp(int addNum)
    {
        m_nExp += addNum;
    }
    private IEnumerator AddExpByTime()
    {
        int nTemp = 0;
        while (true)
        {
            // Builds a float target at m_nAddExpByTime points per second of scaled time, rounds it
            // up and grants only the new whole points. At 100 per second with 0.016 s frames, the
            // target goes 1.6 then 3.2, rounds to 2 then 4, and grants 2 each frame.
            m_fTargetByTime += Time.deltaTime * m_nAddExpByTime;
            nTemp = Mathf.CeilToInt(m_fTargetByTime);
            AddExp(nTemp - m_nCurExpByTime);
            m_nCurExpByTime = nTemp;
            yield return null;
        }
    }

    private IEnumerator AddGameTotalPlayTime()
    {
        // Continues from the stored global total rather than from zero, so play time adds up
        // across sessions until ResetGameTotalPlayTime clears it.
        m_fGameTotalPlayTime = MainManage.g_fGameTotalPlayTime;
        m_bPlayTimeCounting = true;
        while (true)
        {
            m_fGameTotalPlayTime += Time.deltaTime;
            yield return null;
        }
    }

    
    public float GetGameTotalPlayTime()
    {
        return m_fGameTotalPlayTime;
    }

    public void SaveGameTotalPlayTime()
    {
        // Writes the running time back to the global, where the next AddGameTotalPlayTime picks it
        // up.
        MainManage.g_fGameTotalPlayTime = m_fGameTotalPlayTime;
    }
    public void ResetGameTotalPlayTime()
    {
        m_fGameTotalPlayTime = 0f;
        this.SaveGameTotalPlayTime();
    }
    
    
    /// <summary>
    /// 更新List
    /// </summary>
    /// <returns>The num.</returns>
    private IEnumerator UpdateNum()
    {
        // Checks about once a second. Each changed total starts a one-second LerpScore from the
        // old shown value to the new one, and the shown value is updated straight away so the same
        // change is not animated twice.
        while (true)
        {
            if (m_nCurScore != m_nScore)
            {
                this.StartCoroutine(LerpScore(m_nCurScore, m_nScore, m_labelScore, 1f));
                m_nCurScore = m_nScore;
            }
            if (m_nCurCoin != m_nCoin)
            {
                this.StartCoroutine(LerpScore(m_nCurCoin, m_nCoin, m_labelCoin, 1f));
                m_nCurCoin = m_nCoin;
            }
            if (m_nCurExp != m_nExp)
            {
                this.StartCoroutine(LerpScore(m_nCurExp, m_nExp, m_labeExp, 1f));
                m_nCurExp = m_nExp;
            }
            yield return new WaitForSeconds(1);
        }
    }
    
    
    //游戏结算----------------------------------------------------------------------------------------------
    #region 8-20加
    private System.Collections.Hashtable m_hashCalculateData = new System.Collections.Hashtable();
    #endregion

    /// <summary>
    /// 加游戏结算数据
    /// </summary>
    /// <param name="strKey"></param>
    /// <param name="nValue"></param>
    public void AddCalculateData(string strKey, int nValue)
    {
        // Adds to an existing key instead of replacing it. For example, "Gold" 50 and then "Gold"
        // 30 stores 80. Stored values are boxed ints and are cast back as int.
        if (m_hashCalculateData.Contains(strKey))
        {
            int nTemp = (int)m_hashCalculateData[strKey];
            nTemp += nValue;
            m_hashCalculateData[strKey] = nTemp;
        }
        else
        {
            m_hashCalculateData.Add(strKey, nValue);
        }
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void Rebirth()
    {
        // Restores the time scale captured in Start before anything else resumes.
        Time.timeScale = m_timeScale;
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            BattleServerWork.Instance.BattleRevive(resultData =>
            {
            });
        }
        m_am.ContinuePlayBGM();
        m_objControlPlayer.SetActive(true);
        m_gb.FreeBomb();
        MainManage.GetGetdrop().OpenInvalid(3f);
        //更新复活后玩家血条
        for (int i = 0; i < m_nPlayerMaxHp; i++)
        {
            m_objHp[i].SetActive(true);
        }
        // The reset flag must be set before HP is assigned, so that the setter's UpdateHpUI snaps
        // the hearts to the origin and spreads them again. This relies on HP differing from max,
        // otherwise the setter does nothing.
        m_bResetHp = true;
        m_nPlayerCurHp = m_nPlayerMaxHp;

        MainManage.GetPlayer().GetComponentInChildren<PlayerDamage>().Rebirth(m_nPlayerMaxHp);
    }



    void ComputeScore()
    {
        //VIP 加成
        PlayerData.g_nOriginalGameExp = m_nExp;
        PlayerData.g_nOriginalGameCoin = m_nCoin;
        PlayerData.g_nOriginalGameScore = m_nScore;
        PLAYER_LV tempPlayer = ConstDataHelp.Get<PLAYER_LV>(27, (int)SingletonSystem<GameData>.Instance.SelfFriendData.Level);
        // Each bonus is a percentage of the base total, never of another bonus, so bonuses add
        // together and do not compound. For example, with level f_STAR_ADD 10 and 250 exp, the VIP
        // exp bonus is 25.
        float fVipExpAdd = Mathf.RoundToInt(tempPlayer.f_STAR_ADD / 100f * m_nExp);
        float fVipCoinAdd = Mathf.RoundToInt(tempPlayer.f_STAR_ADD / 100f * m_nCoin);
        float fVipScoreAdd = Mathf.RoundToInt(tempPlayer.f_SCORE_ADD / 100f * m_nScore);

        //主角技能加成

        float fPlayerExpAdd = MainManage.GetPlayerAI().GetResultAdd(GameAddRate.ExpAddPercent) * m_nExp;
        float fPlayerCoinAdd = MainManage.GetPlayerAI().GetResultAdd(GameAddRate.CoinAddPercent) * m_nCoin;
        float fPlayerScoreAdd = MainManage.GetPlayerAI().GetResultAdd(GameAddRate.ScoreAddPercent) * m_nScore;

        float fAssistFriendCoinAdd = 0f;
        float fAssistFriendExpAdd = 0f;

        // The assist-friend bonus applies only to exp and coin. Score gets no assist bonus.
        if (SingletonSystem<GameData>.Instance.GetFriendAssistType(SingletonSystem<GameData>.Instance.AssistFriend) == AssistFriendType.AddScoreExpCoin)
        {
            fAssistFriendExpAdd = Mathf.RoundToInt(DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND / 100f * m_nExp);
            fAssistFriendCoinAdd = Mathf.RoundToInt(DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND / 100f * m_nCoin);
        }

        float fBattleFriendCoinAdd = 0f;
        float fBattleFriendExpAdd = 0f;
        float fBattleFriendScoreAdd = 0f;
        // A battle friend uses the same percentage constant for all three totals.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            fBattleFriendExpAdd = Mathf.RoundToInt(DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND / 100f * m_nExp);
            fBattleFriendCoinAdd = Mathf.RoundToInt(DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND / 100f * m_nCoin);
            fBattleFriendScoreAdd = Mathf.RoundToInt(DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND / 100f * m_nScore);
        }
        //装备加成
        float fEquipAddExp = 0;
        float fEquipAddCoin = 0;
        float fEquipAddScore = 0;
        List<long> EquipSlotList = SingletonSystem<GameData>.Instance.CurrentRole.EquipSlotList;
        // Empty slots hold 0 and are skipped. Effect type 3 adds to coin, 2 to exp and 1 to score,
        // each as the level value in percent of the base total.
        for (int i = 0; i < EquipSlotList.Count; i++)
        {
            if (EquipSlotList[i] != 0)
            {
                EquipmentCoreData equip = SingletonSystem<GameData>.Instance.GetEquipData(EquipSlotList[i]);
                EQUIP_ITEM_SETTING tempEquip = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, equip.mEquipData.EquipNo);
                if (tempEquip.n_EFECT_TYPE == 3)
                {
                    fEquipAddCoin += ConstDataHelp.GetEquipLevelValue(tempEquip.n_ID, (int)equip.mEquipData.EquipLevel) / 100f * m_nCoin;
                }
                else if (tempEquip.n_EFECT_TYPE == 2)
                {
                    fEquipAddExp += ConstDataHelp.GetEquipLevelValue(tempEquip.n_ID, (int)equip.mEquipData.EquipLevel) / 100f * m_nExp;
                }
                else if (tempEquip.n_EFECT_TYPE == 1)
                {
                    fEquipAddScore += ConstDataHelp.GetEquipLevelValue(tempEquip.n_ID, (int)equip.mEquipData.EquipLevel) / 100f * m_nScore;
                }
            }
        }

        Debug.Log("fEquipAddCoin =" + fEquipAddCoin + ";fEquipAddExp=" + fEquipAddExp + ";fEquipAddScore=" + fEquipAddScore);
        //最终的结算数据
        PlayerData.g_nNewExp = (int)(m_nExp + fVipExpAdd + fPlayerExpAdd + fAssistFriendExpAdd + fBattleFriendExpAdd + fEquipAddExp);
        PlayerData.g_nNewCoin = (int)(m_nCoin + fVipCoinAdd + fPlayerCoinAdd + fAssistFriendCoinAdd + fBattleFriendCoinAdd + fEquipAddCoin);
        PlayerData.g_nNewScore = (int)(m_nScore + fVipScoreAdd + fPlayerScoreAdd + fBattleFriendScoreAdd + fEquipAddScore);
        PlayerData.g_nSceneNum = MainManage.GetProductionManage().GetCurLevel();
    }


    /// <summary>
    /// 玩家死亡
    /// </summary>
    public void PlayerDeath(bool bVictory)
    {
        // Results are computed before the branch, so both the rebirth screen and settlement find
        // PlayerData already filled.
        this.ComputeScore();
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            Time.timeScale = m_timeScale;
            BattleServerWork.Instance.BattleDead(result =>
            {

            });


        }
        // Losing offers a revive. Winning goes straight to settlement. Player control is closed in
        // both cases.
        if (!bVictory)
        {
            m_pr.ShowRebirthUI();
        }
        else
        {
            UpPlayerData();
        }
        ClosePlayerControl();
    }

    /// <summary>
    /// 更新服务器数据
    /// </summary>
    public void UpPlayerData()
    {
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {

            BattleServerWork.Instance.BattleGameOver(PlayerData.g_nNewExp, PlayerData.g_nNewScore, (result) =>
            {

            });
        }

        // This flag makes CommitScore submit results instead of only loading scene 0.
        PlayerData.g_bsettlement = true;
        GoBack();
    }

    //按键事件----------------------------------------------------------------------------------------------------
    public void NewGame()
    {
        // Unlike UpPlayerData, this path does not set g_bsettlement, so whether results are
        // submitted depends on its current value.
        m_am.StopWindEffectSound();
        m_objGamePause.SetActive(false);
        SingletonSystem<GameData>.Instance.ResetMainGame();
        GoBack();
    }



    public void GoBack()
    {
        // Turns the listener off and leaves the scene through the Loading coroutine.
        MainManage.GetAudioManage().IsListener(false);
        StartCoroutine(Loading());
    }

    private IEnumerator Loading()
    {
        // Progress runs in 11 steps. Gameplay managers and UI scripts are switched off first so
        // that nothing keeps playing during the exit.
        int totalProgress = 11;
        int currentProgress = 0;
        MainManage.GetLoading().SetProgress(currentProgress, totalProgress);
        MainManage.GetProductionManage().gameObject.SetActive(false);
        MainManage.GetMonsterManage().gameObject.SetActive(false);
        MainManage.GetBulletManage().enabled = false;
        MainManage.GetGetdrop().enabled = false;
        MainManage.GetLuckyUI().enabled = false;
        m_psu.gameObject.SetActive(false);
        m_iu.enabled = false;
        m_sm.enabled = false;
        float fTime = 0;
        // Moves the bar forward once per frame for about ten frames.
        while (fTime < 1)
        {
            fTime += 0.1f;
            MainManage.GetLoading().SetProgress(currentProgress++, totalProgress);
            yield return null;
        }
        // The time scale has to be restored before WaitForSeconds, which counts scaled time.
        Time.timeScale = m_timeScale;
        MainManage.GetLoading().SetProgress(currentProgress++, totalProgress);
        yield return new WaitForSeconds(0.2f);
        MainManage.GetLoading().SetProgress(currentProgress++, totalProgress);
        // Saves play time before submitting, so the global is up to date before any scene change.
        SaveGameTotalPlayTime();
        CommitScore();
    }

    #region 8-20加
    private List<Chip> m_chipList = new List<Chip>();
    #endregion

    /// <summary>
    /// 提交成绩到服务器
    /// </summary>
    private void CommitScore()
    {
        // Adds the final totals to the calculation table and hands the chip list to GameData. The
        // submission then goes through the battle path or the normal path, and GameEnd runs when
        // it finishes.
        if (PlayerData.g_bsettlement)
        {
            AddCalculateData("Score", PlayerData.g_nNewScore);
            AddCalculateData("Gold", PlayerData.g_nNewCoin);
            AddCalculateData("Exp", PlayerData.g_nNewExp);
            SingletonSystem<GameData>.Instance.tempChipList = m_chipList;
            #region 8-24 加
            if (SingletonSystem<GameData>.Instance.BattleFriend != null)
            {
                ServerResultManager.Instance.BattleCalculateScore(m_hashCalculateData,m_chipList, GameEnd);
            }
            else
            {
                ServerResultManager.Instance.CalculateScore(m_hashCalculateData,m_chipList, GameEnd);
            }
            #endregion
        }
        else
        {
            // Without a settlement there is nothing to submit, so scene 0 loads directly.
            Application.LoadLevelAsync(0);
        }
    }

    private void GameEnd(bool bState,object datas)
    {
       // Loads scene 0 only after a successful submission. On failure the player stays in this
       // scene.
       if(bState)
       Application.LoadLevelAsync(0);
    }

    public void ClosePlayerControl()
    {
        m_objControlPlayer.SetActive(false);
    }

    #region 8-20加
    public void AddChip(int nID)
    {
        bool isOnlyOne = true;
        for (int i = 0; i < m_chipList.Count; i++)
        {
            // Adds one to the matching chip. A new entry with count 1 is created only when none
            // matched, so each ID appears at most once.
            if (m_chipList[i].ChipID == nID)
            {
                m_chipList[i].Count++;
                isOnlyOne = false;
            }
        }
        if (isOnlyOne)
        {
            Chip tempChip = new Chip();
            tempChip.ChipID = nID;
            tempChip.Count = 1;
            m_chipList.Add(tempChip);
        }
    }
    #endregion
    public GameObject m_objControlPlayer = null;
    public GameObject m_objGamePause = null;
    /// <summary>
    /// Time scale captured in Start. Rebirth, PlayerDeath in a battle and Loading set
    /// Time.timeScale back to it.
    /// </summary>
    private float m_timeScale = 0f;
    
    public float GetTimeScale()
    {
        return m_timeScale;
    }

    //8-9 对比动画
    public UILabel m_labFriendScore;
    public Transform m_traCheerUpWindow;
    public Transform m_traMeVictory;
    public Transform m_traFriendVictory;
    private int m_nFriendScore = 0;
    /// <summary>
    /// The friend's score must reach this value before CompareScore begins checking who leads.
    /// </summary>
    private int m_nCompareBaseScore = 1000;
    private bool m_bIsPlaying = false;
    private bool _bIsFirst = true;
    private bool m_bIsFirst
    {
        get
        {
            return _bIsFirst;
        }
        set
        {
            // Ignores a change in leader while an animation is playing. The field then keeps its
            // old value, so the next check of CompareScore tries again.
            if (_bIsFirst != value && !m_bIsPlaying)
            {
                _bIsFirst = value;
                m_bIsPlaying = true;
                this.StartCoroutine(CompareScoreEffect(_bIsFirst));
            }
        }
    }
    public void UpdateFriendScore(int nScore)
    {
        if (m_nFriendScore != nScore)
        {
            this.StartCoroutine(LerpScore(m_nFriendScore, nScore, m_labFriendScore, 1f));
            m_nFriendScore = nScore;
        }
    }
    private IEnumerator LerpScore(int nFrom, int nTo, UILabel lab, float fTime)
    {
        // fTime becomes a progress value from 0 to 1 that grows at 1 / fTime per second. Lerp
        // clamps its input, so the last frame shows exactly nTo. For example, 100 to 200 over 1 s
        // shows 150 halfway, truncated by the int cast.
        float speed = 1f / fTime;
        fTime = 0f;
        int nCur = nFrom;
        while (fTime < 1f)
        {
            fTime += Time.deltaTime * speed;
            nCur = (int)Mathf.Lerp(nFrom, nTo, fTime);
            lab.text = nCur.ToString();
            yield return null;
        }
    }
    private IEnumerator CompareScoreEffect(bool bIsFirst)
    {
        Transform traTargetOne = null;
        Transform traTargetTwo = null;
        GameObject objScore = null;
        Transform traVictory = null;
        int nScore = 0;
        int nVictor = 0;
        int nLoser = 0;
        //谁领先
        if (_bIsFirst)
        {
            traTargetOne = MainManage.GetPlayer();
            traTargetTwo = MainManage.battleFriendAI.transform;
            objScore = m_labelScore.transform.parent.gameObject;
            traVictory = m_traMeVictory;
            nScore = m_nScore;
            nVictor = SingletonSystem<GameData>.Instance.ActorData.UseRoleID - 1;
            nLoser = SingletonSystem<GameData>.Instance.BattleFriend.RoleID - 1;
        }
        else
        {
            traTargetOne = MainManage.battleFriendAI.transform;
            traTargetTwo = MainManage.GetPlayer();
            objScore = m_labFriendScore.transform.parent.gameObject;
            traVictory = m_traFriendVictory;
            nScore = m_nFriendScore;
            nVictor = SingletonSystem<GameData>.Instance.BattleFriend.RoleID - 1;
            nLoser = SingletonSystem<GameData>.Instance.ActorData.UseRoleID - 1;
        }

        Vector3 position = traVictory.localPosition;
        // Puts the badge at the first power of ten from 10^4 to 10^9 that the score falls below: x
        // = (i + 1) * 180. For example, 56,000 < 10^5 gives x = 1080, and 5,000 gives 900. Scores
        // of 10^9 or more keep the current x.
        for (int i = 4; i < 10; i++)
        {
            if (nScore < Mathf.Pow(10, i))
            {
                position.x = (i + 1) * 180;
                break;
            }
        }
        traVictory.localPosition = position;
        traVictory.gameObject.SetActive(true);
        // The cheer window follows the leader for 1.5 s while the score label grows. It then
        // follows the trailer for 1.5 s while the label shrinks, and the badge is hidden and the
        // playing flag cleared.
        this.StartCoroutine(UpdateCheerUpWindow(traTargetOne));
        m_am.PlayVictory(nVictor);
        TweenScale.Begin(objScore, 1.5f, Vector3.one * 2.2f);
        yield return new WaitForSeconds(1.5f);
        TweenScale.Begin(objScore, 1.5f, Vector3.one * 1f);
        this.StartCoroutine(UpdateCheerUpWindow(traTargetTwo));
        m_am.PlayLose(nLoser);
        yield return new WaitForSeconds(1.5f);
        traVictory.gameObject.SetActive(false);
        m_bIsPlaying = false;
    }
    private IEnumerator UpdateCheerUpWindow(Transform traTarget)
    {
        m_traCheerUpWindow.gameObject.SetActive(true);
        Vector3 v3Tartget = Vector3.zero;
        float fTime = 0f;
        // Follows the target's world position every frame for 1.5 s, with z set to -1.
        while (fTime < 1.5f)
        {
            fTime += Time.deltaTime;
            v3Tartget = traTarget.position;
            v3Tartget.z = -1;
            m_traCheerUpWindow.position = v3Tartget;
            yield return null;
        }
        m_traCheerUpWindow.gameObject.SetActive(false);
    }
    public IEnumerator CompareScore()
    {
        // Waits until the friend has reached m_nCompareBaseScore, then checks the leader every 10
        // s. A tie counts as the friend leading.
        while (m_nFriendScore < m_nCompareBaseScore)
        {
            yield return new WaitForSeconds(1f);
        }
        while (true)
        {
            m_bIsFirst = m_nScore > m_nFriendScore ? true : false;
            yield return new WaitForSeconds(10f);
        }
    }

    //8-9 对比动画 结束
    //断网通知
    public UISprite m_spriteDisConnect;
    public void DisConnect(bool bFriend)
    {
        this.StartCoroutine(ShowDisConnectMesssage(bFriend));
    }
    private IEnumerator ShowDisConnectMesssage(bool bFriend)
    {
        string strNameOne = bFriend ? "FriendDisConnect_blue" : "DisConnect_blue";
        string strNameTwo = bFriend ? "FriendDisConnect_green" : "DisConnect_red";
        Vector3 size = m_spriteDisConnect.transform.localScale;
        size.x = bFriend ? 358 : 264;
        m_spriteDisConnect.transform.localScale = size;
        m_spriteDisConnect.transform.parent.gameObject.SetActive(true);
        float fTime = 0f;
        // Swaps between the two sprites every 0.3 s. Each pass adds 0.6, so the loop runs 9 times,
        // about 5.4 s, before the notice hides.
        while(fTime < 5f)
        {
            fTime += 0.6f;
            m_spriteDisConnect.spriteName = strNameOne;
            yield return new WaitForSeconds(0.3f);
            m_spriteDisConnect.spriteName = strNameTwo;
            yield return new WaitForSeconds(0.3f);
        }
        m_spriteDisConnect.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Starts true, so outside a battle this always reports disconnected. Start sets it false when
    /// a battle friend exists, and the server callback Disconnect sets it back.
    /// </summary>
    private bool m_bDisconnect = true;
    public bool IsDisconnect()
    {
        return m_bDisconnect;
    }
    private void Disconnect()
    {
        m_bDisconnect = true;
    }
    private IEnumerator ShowDisconnect()
    {
        // Waits until the server disconnect callback fires, then shows the player's own notice and
        // removes the battle friend AI.
        while (!m_bDisconnect)
        {
            yield return null;
        }
        DisConnect(false);
        if (MainManage.battleFriendAI != null)
        {
            MainManage.battleFriendAI.KillBattleFriend();
        }
    }
    //在世界坐标系中，(0,0)为左下角，(1,1)为右上角
    //在屏幕坐标系中，(0,0)为左下角，(Screen.Width, Screen.height)为右上角
    public Vector3 ComputePoint(float percentX, float percentY)
    {
        Vector3 result = Vector3.zero;
        // Converts screen fractions to pixels and then to world space. For example, 0.5 and 0.5 on
        // a 1280x720 screen become pixel (640, 360). Values outside 0 to 1 reach beyond the screen
        // edge.
        result.x = Screen.width * percentX;
        result.y = Screen.height * percentY;
        result = ScreenToWorldXY(new Vector2(result.x, result.y));
        return result;
    }

    public UnityEngine.Camera m_cmrCache;
    public Vector2 ScreenToWorldXY(Vector2 v2Point)
    {
        // The z value passed to ScreenToWorldPoint is the distance in front of the camera. Only x
        // and y are returned.
        Vector3 t = new Vector3(v2Point.x, v2Point.y, 0);
        t = m_cmrCache.ScreenToWorldPoint(t);
        v2Point.x = t.x;
        v2Point.y = t.y;
        return v2Point;
    }


    //测试关卡接口
    public UIInput m_uiInputSceneNum;
    private void StartScene(string strText)
    {
        int nText = 0;
        if (int.TryParse(strText, out nText))
        {
            // Accepts only whole numbers 1 to 5. Anything else leaves the stored value unchanged
            // and shows "Error" in the field.
            if (nText > 0 && nText <= 5)
            {
                MainManage.g_nStartSceneNum = nText;
            }
            else
            {
                m_uiInputSceneNum.text = "Error";
            }
        }
        else
        {
            m_uiInputSceneNum.text = "Error";
        }
    }

    //总游戏时间
    public UILabel m_labTotalGameTime;
    //今日击杀方块总数
    public UILabel m_labKillCubeCount;

    /// <summary>
    /// 程序结束
    /// </summary>
    void OnApplicationQuit()
    {
        Singleton<ServerService>.Instance.DisConnectToActionServer();
    }

    /// <summary>
    /// 程序暂停
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationPause(bool pause)
    {
        // Saves play time whenever the app pauses or resumes, once counting has started.
        if (m_bPlayTimeCounting)
            this.SaveGameTotalPlayTime();
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            // In a battle, pausing computes results and reports the game as over. Resuming
            // computes them again and goes through full settlement, which leaves the scene.
            if (pause)
            {
                ComputeScore();
                BattleServerWork.Instance.BattleGameOver(PlayerData.g_nNewExp, PlayerData.g_nNewScore, (result) =>
                {

                });
            }
            else
            {
                ComputeScore();
                UpPlayerData();
                ClosePlayerControl();
            }
        }
    }

    void Start()
    {

        m_uiInputSceneNum.text = MainManage.g_nStartSceneNum.ToString();
        // Captures the time scale the scene started with for later restores. Borders need
        // m_cmrCache to be assigned, and they are computed once here.
        m_timeScale = Time.timeScale;
        GetBorder();
        m_txPlayerHead.material = MainManage.GetAssetManager().GetRoleIconMaterial(SingletonSystem<GameData>.Instance.ActorData.UseRoleID);
        StartCoroutine(UpdateNum());
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            // The disconnect watch runs only in a battle: the flag is cleared, the waiting
            // coroutine starts, and the server's disconnect event is wired to Disconnect.
            m_bDisconnect = false;
            StartCoroutine(ShowDisconnect());
            Singleton<ServerService>.Instance.AddDisconnectEvent(Disconnect);
        }
        m_nAddExpByTime = ConstDataHelp.GetIntValue(1, 100, "n_VALUE_VARIABLE");

    }


    void GetBorder()
    {
        m_v3MonsterBorderMax = ComputePoint(1f, 1f);
        m_v3MonsterBorderMin = ComputePoint(0f, 0f);

        // The bullet box extends 20% past the left and right edges and 10% past the top and
        // bottom. The item box is set in 4% from each side.
        m_v3BulletBorderMax = ComputePoint(1.2f, 1.1f);
        m_v3BulletBorderMin = ComputePoint(-0.2f, -0.1f);

        m_v3ItemBorderMax = ComputePoint(0.96f, 1f);
        m_v3ItemBorderMin = ComputePoint(0.04f, 0f);
    }

    private void Awake()
    {
        // m_am is cached in Awake so it is ready before Start and before any other script calls
        // PlaySceneBGM.
        m_am = MainManage.GetAudioManage();
    }
    public void PlaySceneBGM()
    {
        // Picks a random track once and replays that same track on later calls.
        if (m_nCurSceneBGMNum == -1)
        {
            m_nCurSceneBGMNum = UnityEngine.Random.Range(0, m_am.m_acSceneBGMs.Length);
        }
        m_am.PlaySceneBGM(m_nCurSceneBGMNum);
    }

    void Update()
    {
        // Keyboard shortcuts: M adds one heart and D drops the action-server connection.
        if (Input.GetKeyDown(KeyCode.M))
        {
            AddHp();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            Singleton<ServerService>.Instance.DisConnectToActionServer();
        }
    }
}
