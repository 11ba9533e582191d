/*
 * Applies the rewards of picked-up drops and runs the power-ups they grant. GetDropEffect adds
 * score, coins, skill points and a sound for each item type, then passes power-ups to their Open
 * method. For a timed effect, that method resets its countdown field to full and starts a
 * coroutine only if the effect is not yet active. The coroutine ticks the field down, updates the
 * item UI slot and switches the effect off at zero. In a battle with a friend, the Open methods
 * also report an event code to the battle server. Fast mode and the Invalid state share
 * m_bInvalid, and fast mode ends by handing over to a three-second OpenInvalid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetDrop : MonoBehaviour, TextureAnimationCallBack
{
    public GameObject m_objWindEffect;
    public GameObject m_objMagnet;
    public GameObject m_objProtect;
    public GameObject m_objSuction;
    public GameObject m_objFast;
    public GameObject m_objInvalid;
    public GameObject m_objMagicRebirthOne;
    public GameObject m_objMagicRebirthTwo;

    /// <summary>
    /// The fast and normal delegates are invoked when fast mode starts and ends. Both must have
    /// subscribers before OpenFast runs, since invoking a null delegate throws.
    /// </summary>
    public delegate void SpeedEvent();
    public SpeedEvent fast;
    public SpeedEvent normal;
    
    //=====
    //	Private Data
    //=====
    int[] m_nGetCoinNum;
    int[] m_nGetCointPoint;
    int[] m_nGetItemScore;

    /// <summary>
    /// The score multiplier is 2 while double bonus is active and 1 otherwise. Coins use the larger
    /// of this value and m_nCoinBonusValue.
    /// </summary>
    int m_nBonusValue = 1;
    int m_nCoinBonusValue = 1;
    /// <summary>
    /// Remaining seconds of each timed effect. The Open methods reset these to full and the Close
    /// coroutines count them down.
    /// </summary>
    float m_fDoubleBonusTime;
    float m_fDoubleFireTime;
    float m_fItemFastTime;
    float m_fMagnetTime;
    float m_fMaxLvTime;
    float m_fInvalidTime;
    bool m_bDoubleBonus;
    bool m_bDoubleFire;
    bool m_bMagnet;
    bool m_bProtect;
    bool m_bFast;
    bool m_bMaxLv;
    /// <summary>
    /// Set by fast mode and by OpenInvalid. CloseInvalid leaves it set while fast mode is on, so
    /// the flag stays on until CloseFast clears it.
    /// </summary>
    bool m_bInvalid;
    /// <summary>
    /// While true, CloseFast keeps fast mode on without counting down m_fItemFastTime.
    /// </summary>
    bool m_bFastWithoutTime;
    Transform m_traCache;
    AudioManage m_am;
    GamePlayUI m_gpu;
    PlayerAI m_pa;

    public bool m_bTestInvalid = false;

    /// <summary>
    /// Pool of lucky numbers 0 to 4. Lucky removes each drawn number and refills the pool once it
    /// is empty.
    /// </summary>
    List<int> m_listLuckyNum = new List<int>();

    /// <summary>
    /// These callbacks receive and discard the replies to the battle item events. Only
    /// OpenFastByServer and EndFastByServer act on a reply.
    /// </summary>
    private static ServerResultData.ServerResultCallback OpenDoubleBonusCallback = delegate(ServerResultData result)
    {
        return;
    };

    private static ServerResultData.ServerResultCallback OpenDoubleFireCallback = delegate(ServerResultData result)
    {
        return;
    };

    private static ServerResultData.ServerResultCallback OpenMagnetCallback = delegate(ServerResultData result)
    {
        return;
    };

    private static ServerResultData.ServerResultCallback OpenProtectCallback = delegate(ServerResultData result)
    {
        return;
    };

    private static ServerResultData.ServerResultCallback CloseProtectCallback = delegate(ServerResultData result)
    {
        return;
    };

    private static ServerResultData.ServerResultCallback OpenMaxLvCallback = delegate(ServerResultData result)
    {
        return;
    };
    //=====
    // Setting
    //=====

    void Start()
    {

        // Caches the settings tables and the managers from MainManage. GetDropEffect and the Open
        // methods rely on these references being set.
        m_traCache = transform;
        m_nGetCoinNum = GameSetting.g_nGetCoinNum;
        m_nGetCointPoint = GameSetting.g_nGetCoinPoint;
        m_nGetItemScore = GameSetting.g_nGetItemScore;
        m_am = MainManage.GetAudioManage();
        m_gpu = MainManage.GetGamePlayUI();
        m_pa = MainManage.GetPlayerAI();

        // The magnet, protect and fast visuals start hidden and are shown only by their Open
        // methods.
        m_objMagnet.SetActive(false);
        m_objProtect.SetActive(false);
        m_objFast.SetActive(false);

        for (int i = 0; i < 5; ++i)
        {
            m_listLuckyNum.Add(i);
        }
    }
    //=====
    //	Item drop
    //=====	
    public void GetDropEffect(ItemType itemType, GameObject item)
    {
        int nSwitch = (int)itemType;

        // Score is multiplied by the double bonus only, never by the coin bonus, and is added for
        // every item type, power-ups included.
        m_gpu.AddScore(m_nGetItemScore[nSwitch] * m_nBonusValue);

        // Types with values 1 to 4 also give coins. Value 1 plays the coin sound and 2 to 4 the
        // gem sound. Example: value 3 with m_nBonusValue 2 and m_nCoinBonusValue 3 adds
        // m_nGetItemScore[3]*2 score, m_nGetCoinNum[2]*3 coins and m_nGetCointPoint[2] skill
        // points.
        if (nSwitch >= 1 && nSwitch < 5)
        {
            if (nSwitch == 1)
            {
                m_am.PlayGetCoinSound();
            }
            else
            {
                m_am.PlayGetGemSound();
            }


            if (m_nBonusValue > 1)
            {
                m_gpu.m_ndm.DoubleNumDenqueue(m_traCache.position, Vector3.one);
            }

            int nBonus = (m_nCoinBonusValue > m_nBonusValue) ? m_nCoinBonusValue : m_nBonusValue; 

            m_gpu.AddCoin(m_nGetCoinNum[nSwitch - 1] * nBonus);
            m_gpu.m_psu.AddSkillBPoint(m_nGetCointPoint[nSwitch - 1]);
        }
        else
        {
            m_am.PlayGetItemSound();
        }

        // After the shared reward, power-up types show their effect icon and open their effect.
        // Coin, gem and default types need nothing more.
        switch (itemType)
        {
            case ItemType.Exp:
                m_gpu.AddExp(GameSetting.g_nGetExp);
                break;
            case ItemType.Coin:
                break;
            case ItemType.RedGem:
                break;
            case ItemType.GreenGem:
                break;
            case ItemType.BlueGem:
                break;
            case ItemType.DoubleFire:
                m_gpu.m_iu.ShowMEItemEffect(0);
                OpenDoubleFire();
                break;
            case ItemType.DoubleBonus:
                m_gpu.m_iu.ShowMEItemEffect(1);
                OpenDoubleBonus();
                break;
            case ItemType.Fast150:
                // While fast mode is blocked, the fast pickup shows no icon and opens nothing. Its
                // score and sound were already given above.
                if (!m_gpu.m_sm.IsStopFast())
                {
                    m_gpu.m_iu.ShowMEItemEffect(5);
                    OpenFastByServer(false, GameSetting.g_fLowFastTime);
                }
                break;
            case ItemType.Magnet:
                m_gpu.m_iu.ShowMEItemEffect(2);
                OpenMagnet();
                break;
            case ItemType.Goddess:
                m_gpu.m_iu.ShowMEItemEffect(6);
                AddGoddessBomb();
                break;
            case ItemType.Protect:
                m_gpu.m_iu.ShowMEItemEffect(4);
                OpenProtect();
                break;
            case ItemType.Hp:
                m_gpu.m_iu.ShowMEItemEffect(7);
                m_gpu.AddHp();
                break;
            case ItemType.MaxLv:
                m_gpu.m_iu.ShowMEItemEffect(3);
                OpenMaxLv();
                break;
            case ItemType.Lucky:
                // Lucky and Fragment read their data from a component on the picked item, so the
                // item must carry ItemLucky or ItemFragment respectively.
                ItemLucky itemLucky = item.GetComponent<ItemLucky>();
                MainManage.GetLuckyUI().ShowLucky(itemLucky.m_nLuckyNum, m_traCache.position);
                Lucky(itemLucky.m_nLuckyNum);
                break;
            case ItemType.Fragment:
                ItemFragment itemFragment = item.GetComponent<ItemFragment>();
                m_gpu.AddChip(itemFragment.GetID());
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removes the number only if it is still in the pool; an unknown or already drawn number
    /// leaves the pool unchanged. Once all of 0 to 4 have been drawn, in any order, the pool
    /// refills.
    /// </summary>
    private void Lucky(int nLuckyNum)
    {
        if( m_listLuckyNum.Contains( nLuckyNum ) )
        {
            m_listLuckyNum.Remove( nLuckyNum );
        }

        if( m_listLuckyNum.Count <= 0 )
        {
            for(int i = 0 ; i < 5 ; ++i)
            {
                m_listLuckyNum.Add( i );
            }

        }
    }

    /// <summary>
    /// Lets other code show the double-bonus popup at a position of its choosing, under the same
    /// rule as coin pickups.
    /// </summary>
    public void ShowDoubleNum(Vector3 position)
    {
        if (m_nBonusValue > 1)
        {
            m_gpu.m_ndm.DoubleNumDenqueue(position, Vector3.one);
        }
    }

    //=====
    //	Get item
    //=====	
    //========
    //DoubleBonus
    //========
    public void OpenDoubleBonus()
    {
        // The pickup is reported to the server only in a battle with a friend. The effect itself
        // starts locally at once in either case.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null) 
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(8, OpenDoubleBonusCallback);
        }

        // Picking it up again while it is active resets the timer to full rather than adding to
        // it. The guard below keeps a single countdown coroutine running.
        m_fDoubleBonusTime = GameSetting.g_fDoubleBonusTime;
        m_gpu.m_iu.GetItemUI(1, GameSetting.g_fDoubleBonusTime);

        if (!m_bDoubleBonus)
        {
            m_bDoubleBonus = true;
            m_nBonusValue = 2;

            StartCoroutine(CloseDoubleBonus());
        }
    }

    /// <summary>
    /// Counts down in 0.1 s steps of scaled game time, so a 10 s effect takes about 100 iterations.
    /// The float may end slightly below zero, and that is the last value sent to the UI.
    /// </summary>
    IEnumerator CloseDoubleBonus()
    {
        while (m_fDoubleBonusTime > 0)
        {
            m_fDoubleBonusTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(1, m_fDoubleBonusTime);
            yield return new WaitForSeconds(0.1f);
        }

        m_bDoubleBonus = false;
        m_nBonusValue = 1;
    }
    //========
    //DoubleFire
    //========
    public bool IsDoubleFireOpen()
    {
        return m_bDoubleFire;
    }

    /// <summary>
    /// Sets the coin multiplier from outside. GetDropEffect uses it whenever it is larger than the
    /// double-bonus value.
    /// </summary>
    public void SetCoinBonusValue(int nValue)
    {
        m_nCoinBonusValue = nValue;
    }

    /// <summary>
    /// Follows the same refresh pattern as OpenDoubleBonus, with UI slot 0 and event 7.
    /// IsDoubleFireOpen reports true for the whole countdown.
    /// </summary>
    public void OpenDoubleFire()
    {
        if (SingletonSystem<GameData>.Instance.BattleFriend != null) 
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(7, OpenDoubleFireCallback);
        }

        m_fDoubleFireTime = GameSetting.g_fDoubleFireTime;
        m_gpu.m_iu.GetItemUI(0, GameSetting.g_fDoubleFireTime);

        if (!m_bDoubleFire)
        {
            m_bDoubleFire = true;

            StartCoroutine(CloseDoubleFire());
        }
    }

    IEnumerator CloseDoubleFire()
    {
        while (m_fDoubleFireTime > 0)
        {
            m_fDoubleFireTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(0, m_fDoubleFireTime);
            yield return new WaitForSeconds(0.1f);
        }

        m_bDoubleFire = false;
    }
    //========
    //Magnet
    //========
    public void OpenMagnet()
    {
        if (SingletonSystem<GameData>.Instance.BattleFriend != null) 
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(9, OpenMagnetCallback);
        }

        // Follows the same refresh pattern, with UI slot 2 and event 9.
        m_fMagnetTime = GameSetting.g_fMagnetTime;
        m_gpu.m_iu.GetItemUI(2, GameSetting.g_fMagnetTime);

        // While the magnet is on, the suction object is hidden and the magnet object shown.
        // CloseMagnet reverses this, so suction is shown afterwards regardless of its earlier
        // state.
        if (!m_bMagnet)
        {
            m_objSuction.SetActive(false);
            m_bMagnet = true;

            m_objMagnet.SetActive(true);
            StartCoroutine(CloseMagnet());
        }
    }

    IEnumerator CloseMagnet()
    {
        while (m_fMagnetTime > 0)
        {
            m_fMagnetTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(2, m_fMagnetTime);
            yield return new WaitForSeconds(0.1f);
        }

        m_bMagnet = false;

        m_objMagnet.SetActive(false);
        m_objSuction.SetActive(true);
    }
    //========
    //Protect
    //========
    public void OpenProtect()
    {
        // Protect has no timer and no UI countdown; it stays on until CloseProtect. A repeated
        // pickup only resends the server event.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null) 
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(12, OpenProtectCallback);
        }

        if (!m_bProtect)
        {
            m_bProtect = true;

            m_objProtect.SetActive(true);
        }

    }

    /// <summary>
    /// Clears protection and hides its object unconditionally. In a friend battle it reports event
    /// 13 even if protection was already off.
    /// </summary>
    public void CloseProtect()
    {
        if (SingletonSystem<GameData>.Instance.BattleFriend != null) 
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(13, CloseProtectCallback);
        }

        m_bProtect = false;

        m_objProtect.SetActive(false);
    }

    public bool IsProtectOpening()
    {
        return m_bProtect;
    }
    //========
    //Fast
    //========
    public void OpenFastWithoutTime()
    {
        // Starts endless fast: OpenFast skips the timer and UI, and CloseFast keeps looping until
        // FastWithoutTimeEnd, EndFastByServer or a stop-fast condition clears the flag.
        m_bFastWithoutTime = true;
        OpenFast(m_bFastWithoutTime, 0.0f);
    }

    public void FastWithoutTimeEnd()
    {
        m_bFastWithoutTime = false;
    }

    public bool IsFast()
    {
        return m_bFast;
    }

    public void OpenFastByServer(bool bFastWithoutTime, float fDuration)
    {
		// The flag is stored before any server reply, so a running CloseFast sees it at once, even
		// if the server later refuses the start.
		m_bFastWithoutTime = bFastWithoutTime;
        if (SingletonSystem<GameData>.Instance.BattleFriend != null && !MainManage.GetGamePlayUI().IsDisconnect())
        {
            int nBattleID = 0;
            // Picks the battle event code by matching the duration to within 0.1 s: 2 for low, 3
            // for middle, 4 for high, and 0 if none match. Later checks win, so a duration near
            // both middle and high gives 4.
            nBattleID = (Mathf.Abs(fDuration - GameSetting.g_fLowFastTime) > 0.1f) ? nBattleID : 2;
            nBattleID = (Mathf.Abs(fDuration - GameSetting.g_fMiddleFastTime) > 0.1f) ? nBattleID : 3;
            nBattleID = (Mathf.Abs(fDuration - GameSetting.g_fHighFastTime) > 0.1f) ? nBattleID : 4;

            // When connected in a friend battle, fast mode starts only if the server reports
            // success; otherwise it starts at once.
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(nBattleID, (ServerResultData result) =>
            {
                if (result.isResultSuccess)
                {
                    OpenFast(bFastWithoutTime, fDuration);
                }
            });
        }
        else
        {
            OpenFast(bFastWithoutTime, fDuration);
        }
    }

    public void EndFastByServer()
    {
        // When connected in a friend battle, endless fast ends only after the server confirms.
        // CloseFast then exits once any remaining timer has run out.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null && !MainManage.GetGamePlayUI().IsDisconnect())
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(1, (ServerResultData result) =>
            {
                if (result.isResultSuccess)
                {
                    m_bFastWithoutTime = false;
                }
            });
        }
        else
        {
            m_bFastWithoutTime = false;
        }
    }

    public void OpenFast(bool bFastWithoutTime, float fDuration)
    {
        // A stop-fast condition blocks fast mode entirely.
        if (m_gpu.m_sm.IsStopFast())
        {
            return;
        }

        if (!bFastWithoutTime)
        {
            // A timed start keeps the longer of the remaining and new time. For example, 2 s left
            // and a 5 s pickup give 5 s, while 6 s left stays 6 s. The UI is still shown with the
            // new duration.
            m_fItemFastTime = (m_fItemFastTime > fDuration) ? m_fItemFastTime : fDuration;
            m_gpu.m_iu.GetItemUI(5, fDuration);
        }

        // Only the first start plays sounds, stops firing and animation, shows the visuals and
        // starts CloseFast. Later calls only adjust the timer or the flag.
        if (!m_bFast)
        {
            m_am.PlayGetFast();
            m_am.PlayWindEffectSound();
            m_bFast = true;
            m_bInvalid = true;

            m_pa.StopFire();
            m_pa.StopAnimation();

            m_objFast.SetActive(true);
            m_objWindEffect.SetActive(true);
            fast();
            StartCoroutine(CloseFast());
        }
    }

    IEnumerator CloseFast()
    {
        // Ticks every 0.05 s, and endless mode skips both the countdown and the UI update. A
        // stop-fast condition ends both modes at once and closes UI slot 5.
        while (m_fItemFastTime > 0.0f || m_bFastWithoutTime)
        {
            if (!m_bFastWithoutTime)
            {
                m_fItemFastTime -= 0.05f;
            }

            if (m_gpu.m_sm.IsStopFast())
            {
                m_fItemFastTime = 0.0f;
                m_bFastWithoutTime = false;
                m_gpu.m_iu.ItemUIClose(5);
            }
            if (!m_bFastWithoutTime)
            {
                m_gpu.m_iu.ItemUICDReduce(5, m_fItemFastTime);
            }
            yield return new WaitForSeconds(0.05f);
        }

        m_am.StopWindEffectSound();

        normal();
        m_objWindEffect.SetActive(false);
        m_objFast.SetActive(false);
        m_pa.ToFire();
        m_pa.PlaytAnimationCrossFade(0, 1.5f);
        // m_bInvalid is cleared before OpenInvalid so that OpenInvalid starts its own coroutine,
        // giving a 3 s Invalid period after fast mode.
        m_bInvalid = false;
        OpenInvalid(3.0f);

        // m_bFast is cleared last, once CloseInvalid is already running. It is therefore false by
        // the time that countdown ends, so CloseInvalid can clear m_bInvalid.
        m_bFast = false;
    }
    //========
    //GoddessBomb
    //========
    private void AddGoddessBomb()
    {
        m_gpu.m_gb.AddBombCount();
    }
    //========
    //FullLv
    //========
    public bool IsMaxLv()
    {
        return m_bMaxLv;
    }

    public void OpenMaxLv()
    {
        if (SingletonSystem<GameData>.Instance.BattleFriend != null) 
        {
            BaseServerWork<BattleServerWork>.Instance.BattleItemEvent(11, OpenMaxLvCallback);
        }

        // Follows the same refresh pattern, with UI slot 3 and event 11. m_pa is told to enter the
        // max state here and to leave it when CloseMaxLv ends.
        m_fMaxLvTime = GameSetting.g_fMaxLvTime;
        m_gpu.m_iu.GetItemUI(3, GameSetting.g_fMaxLvTime);

        if (!m_bMaxLv)
        {
            m_bMaxLv = true;

            m_pa.IsMax(true);

            StartCoroutine(CloseMaxLv());
        }
    }

    IEnumerator CloseMaxLv()
    {
        // The sound plays once per activation, when the coroutine starts, not on refreshing
        // pickups.
        m_am.PlayGetMax();
        while (m_fMaxLvTime > 0)
        {
            m_fMaxLvTime -= 0.1f;
            m_gpu.m_iu.ItemUICDReduce(3, m_fMaxLvTime);
            yield return new WaitForSeconds(0.1f);
        }
        m_pa.IsMax(false);

        m_bMaxLv = false;

    }
    //========
    //Invalid
    //========	
    public void OpenInvalid(float fTime)
    {
        // Sets the new duration even if Invalid is already running, so a shorter call can cut an
        // active period short.
        m_fInvalidTime = fTime;
        m_gpu.m_iu.GetItemUI(4, fTime);

        // For durations under 5 s, the UI countdown speed is set to 1/fTime; for example, 3 s
        // gives about 0.33.
        if (fTime < 5.0f)
        {
            float fSpeed = 1.0f / fTime;
            m_gpu.m_iu.ItemUICDSpeed(4, fSpeed);
        }

        if (!m_bInvalid)
        {
            m_bInvalid = true;

            StartCoroutine(CloseInvalid());
        }
    }

    /// <summary>
    /// Shows the Invalid object for the countdown, in 0.05 s steps. Afterwards m_bInvalid is
    /// cleared only if fast mode is off.
    /// </summary>
    IEnumerator CloseInvalid()
    {
        m_objInvalid.SetActive(true);
        while (m_fInvalidTime > 0)
        {
            m_fInvalidTime -= 0.05f;
            m_gpu.m_iu.ItemUICDReduce(4, m_fInvalidTime);
            yield return new WaitForSeconds(0.05f);
        }
        m_objInvalid.SetActive(false);
        if (!m_bFast)
        {
            m_bInvalid = false;
        }
    }

    public bool IsInvalidOpening()
    {
        return m_bInvalid;
    }

    /// <summary>
    /// Overrides the flag directly, without touching the timer or the visual object.
    /// </summary>
    public void SetInvalid(bool bInvalid)
    {
        m_bInvalid = bInvalid;
    }

    /// <summary>
    /// Required by TextureAnimationCallBack; it takes no action.
    /// </summary>
    public void OnPlayEnd(int nWhichOne)
    {
    }

    /// <summary>
    /// Clears only max level: the flag drops and its UI slot is zeroed. The CloseMaxLv coroutine
    /// keeps running and later calls m_pa.IsMax(false).
    /// </summary>
    public void CloseAllEffect()
    {
        if (m_bMaxLv)
        {
            m_bMaxLv = false;
            m_gpu.m_iu.ItemUICDReduce(3, 0.0f);
        }
    }

    void TestInvalid()
    {
        m_bTestInvalid = !m_bTestInvalid;
    }
    
    /// <summary>
    /// Key presses trigger the effects directly, bypassing GetDropEffect and its score and coin
    /// rewards.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Debug.Log("Invalid");
            TestInvalid();
        }
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Debug.Log("DoubleFire");
            OpenDoubleFire();
        }


        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            Debug.Log("DoubleBonus");
            OpenDoubleBonus();
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            Debug.Log("Protect");
            OpenProtect();
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            Debug.Log("Magnet");
            OpenMagnet();
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            Debug.Log("Fast");
            OpenFastByServer(false, GameSetting.g_fLowFastTime);
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            Debug.Log("MaxLv");
            OpenMaxLv();
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            Debug.Log("GoddessBomb");
            AddGoddessBomb();
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            Debug.Log("Fire");
            m_pa.ToFire();
            m_gpu.m_psu.StartSkillAdd();
        }
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            Debug.Log("StopFire");
            m_pa.StopFire();
            m_gpu.m_psu.StopSkillAdd();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            m_pa.StopAnimation();
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            m_gpu.AddHp();
        }

    }

}
