global using ViewState = UIManage.ViewState;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Dravalix.MWKShareLib;

/// <summary>
/// Root of scene 0. It holds every panel, shows one ViewState panel at a time (SelectUI), opens the
/// pop-ups over it (PopUpUI) and boots the client: login at first start, the round's result or the
/// lobby when a round sends the game back to scene 0.
/// </summary>
public partial class UIManage : MonoBehaviour
{
    public static UIManage m_UIManageInstance;

    // Services are set up once per run, not on every return to scene 0.
    private static bool mServiceInitialized = false;

    public ViewState state = ViewState.Null;
    public ViewState lastState = ViewState.Null;
    // The panels opened before the current one, oldest first (lastState is the last).
    private readonly List<ViewState> mOpened = new List<ViewState>();

    public UIUserLogin m_UIUserLogin;
    public UISimpleLogin m_UISimpleLogin;
    public UIUserRigister m_UIUserRigister;
    public UIBindRegister m_UIBindRegister;
    public UIForgetPassword m_UIForgetPassword;
    public UIInputNickName m_UIInputNickName;
    public UILoding m_UILoaing;
    public UIResultsThisWeek m_UIResultsThisWeek;
    public UIRanklistLastWeek m_UIRanklistLastWeek;
    public UILoginReward m_UILoginReward;
    public UIMainGame m_UIMainGame;
    public UIBuyRole m_UIBuyRole;
    public UIBuyPet m_UIBuyPet;
    public UIPlayerInformation m_UIPlayerInformation;
    public UIMail m_UIMail;
    public UIFriendList m_UIFriendList;
    public UIGameResult m_UIGameResult;
    public UIRankMoveUp m_UIRankMoveUp;
    public UIGameSetting m_UIGameSetting;
    public UISelectFriend m_UISelectFriend;
    public UIBuyGameItems m_UIBuyGameItems;
    public UIAbout m_UIAbout;
    public UIHelp m_UIHelp;
    public UIStoryBackdrop m_UIStoryBackdrop;
    public UINotice m_UINotice;
    public UILuckyBag m_UILuckyBag;
    public UIEquip m_UIEquip;
    public UIPuzzle uiPuzzle;
    public UIGameShop m_UIGameShop;

    // Pop-ups shown over the current panel.
    public UIGoldExchange m_UIGoldExchange;
    public UIChest m_UIChest;
    public UIChestBuySuccess m_UIChestBuySuccess;
    public UIFirstPay m_UIFirstPay;
    public UIDoublePlay m_UIDoublePlay;
    public UIDoublelayBattleInviteList mUIDoublelayBattleInviteList;
    public UIEquipViewList m_UIEquipViewList;
    public UIEquipInformation m_UIEquipInformation;
    public UIEquipSelection m_UIEquipSelection;
    public UIUpgradeEquip m_UIUpgradeEquip;
    public UIQuest m_UIQuest;
    public UILevelUp m_UILevelUp;
    public UIGameScoreDetaile m_UIGameScoreDetaile;

    public UIPromptBounced m_UIPromptBounced;
    public UIConnecting m_UIConnecting;
    public NewTeaching m_newTeaching;

    public GameObject darkBackgroundPrefab;
    public GameObject equipItemPrefab;
    public GameObject valueChangeEffectPrefab;

    private DateTime mPauseTime = DateTime.Now;
    private DateTime mResumeTime = DateTime.Now;
    private bool mIsPaused = false;

    /// <summary>
    /// The persistent server-data object that MainManage keeps across scenes.
    /// </summary>
    public UIServerData m_UIServerData
    {
        get { return MainManage.GetServerData(); }
    }

    /// <summary>
    /// Seconds the app last spent in the background (up to now while it still is).
    /// </summary>
    public float m_backstageTime
    {
        get { return (float)((mIsPaused ? DateTime.Now : mResumeTime) - mPauseTime).TotalSeconds; }
    }

    void Awake()
    {
        m_UIManageInstance = this;
        MainManage.g_nCurUnityLevel = 0;
        // Every panel starts hidden, so none wakes before the tables are loaded; SelectUI shows one.
        foreach (Component panel in AllPanels())
        {
            if (panel != null)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    void Start()
    {
        // The plug-in's callback object ("Push") exists before the plug-in starts, so its sign-in reaches it.
        MainManage.GetPush();
        MainManage.InitializeApp();
        // Scene 0 plays the start music; the sound manager it creates writes the first-run volumes
        // (music, sound, sensitivity) before a registration marks the first run as done.
        MainManage.GetAudioManage().PlayStartBGM();
        if (!mServiceInitialized)
        {
            mServiceInitialized = true;
            Singleton<ServerService>.Instance.Initialize();
            Singleton<ServerService>.Instance.SetConnectionSetting(ServerType.LoginServer, ConfigSetting.LOGIN_SERVER_URL);
        }
        // A round leaves its loading screen up when it returns here.
        MainManage.LoadEnd();

        if (PlayerData.g_bsettlement)
        {
            PlayerData.g_bsettlement = false;
            SelectUI(ViewState.UIGameResult);
        }
        else if (SingletonSystem<GameData>.Instance.ActorData != null && !m_UIServerData.m_bForceQuit)
        {
            SelectUI(ViewState.UIMainGame);
        }
        else
        {
            m_UIServerData.m_bForceQuit = false;
            SelectUI(ViewState.UISimpleLogin);
        }
    }

    void OnApplicationPause(bool pause)
    {
        mIsPaused = pause;
        if (pause)
        {
            mPauseTime = DateTime.Now;
        }
        else
        {
            mResumeTime = DateTime.Now;
        }
    }

    private Component[] AllPanels()
    {
        return new Component[]
        {
            m_UIUserLogin, m_UISimpleLogin, m_UIUserRigister, m_UIBindRegister, m_UIInputNickName, m_UILoaing,
            m_UIResultsThisWeek, m_UIRanklistLastWeek, m_UILoginReward, m_UIMainGame, m_UIBuyRole, m_UIBuyPet,
            m_UIPlayerInformation, m_UIMail, m_UIFriendList, m_UIGameResult, m_UIRankMoveUp, m_UIGameSetting,
            m_UISelectFriend, m_UIBuyGameItems, m_UIAbout, m_UIHelp, m_UIStoryBackdrop, m_UINotice,
            m_UILuckyBag, m_UIEquip, uiPuzzle, m_UIGoldExchange, m_UIChest, m_UIChestBuySuccess, m_UIFirstPay,
            m_UIDoublePlay, mUIDoublelayBattleInviteList, m_UIEquipViewList, m_UIEquipInformation,
            m_UIEquipSelection, m_UIUpgradeEquip, m_UIQuest, m_UILevelUp, m_UIGameScoreDetaile,
            m_UIPromptBounced, m_UIConnecting, m_newTeaching, m_UIForgetPassword, m_UIGameShop,
        };
    }

    /// <summary>
    /// The panel shown for a state; null for Null and for states without one (the obsolete
    /// UIBattleWaitList and the pop-ups).
    /// </summary>
    private UIBasic GetUI(ViewState viewState)
    {
        switch (viewState)
        {
            case ViewState.UIUserLogin: return m_UIUserLogin;
            case ViewState.UIResultsThisWeek: return m_UIResultsThisWeek;
            case ViewState.UIRanklistLastWeek: return m_UIRanklistLastWeek;
            case ViewState.UILoginReward: return m_UILoginReward;
            case ViewState.UIMainGame: return m_UIMainGame;
            case ViewState.UIBuyRole: return m_UIBuyRole;
            case ViewState.UIBuyPet: return m_UIBuyPet;
            case ViewState.UIPlayerInformation: return m_UIPlayerInformation;
            case ViewState.UIMail: return m_UIMail;
            case ViewState.UIFriendList: return m_UIFriendList;
            case ViewState.UIUserRigister: return m_UIUserRigister;
            case ViewState.UILoding: return m_UILoaing;
            case ViewState.UIGameResult: return m_UIGameResult;
            case ViewState.UIRankMoveUp: return m_UIRankMoveUp;
            case ViewState.UIGameSetting: return m_UIGameSetting;
            case ViewState.UISelectFriend: return m_UISelectFriend;
            case ViewState.UIBuyGameItems: return m_UIBuyGameItems;
            case ViewState.UIInputNickName: return m_UIInputNickName;
            case ViewState.UIAbout: return m_UIAbout;
            case ViewState.UIHelp: return m_UIHelp;
            case ViewState.UIStoryBackdrop: return m_UIStoryBackdrop;
            case ViewState.UISimpleLogin: return m_UISimpleLogin;
            case ViewState.UIBindRegister: return m_UIBindRegister;
            case ViewState.UILuckyBag: return m_UILuckyBag;
            case ViewState.UIEquip: return m_UIEquip;
            case ViewState.UIPuzzle: return uiPuzzle;
            case ViewState.UINotice: return m_UINotice;
            case ViewState.UIForgetPassword: return m_UIForgetPassword;
            case ViewState.UIGameShop: return m_UIGameShop;
            default: return null;
        }
    }

    /// <summary>
    /// Closes the current panel (ResetUI, then hidden) and opens the one for viewState (shown, then
    /// UpdateUI). A state without a panel changes nothing. The second argument is always false and
    /// unused: panels switch without an animation.
    /// </summary>
    public void SelectUI(ViewState viewState, bool playAnimation = false)
    {
        UIBasic next = GetUI(viewState);
        if (next == null)
        {
            Debug.LogWarning("UIManage: no panel for " + viewState);
            return;
        }
        UIBasic current = GetUI(state);
        if (current != null)
        {
            current.ResetUI();
            current.gameObject.SetActive(false);
        }
        if (viewState != state)
        {
            // Opening a panel that is already open below this one goes back to it, so the next back
            // goes further back instead of returning here.
            int below = mOpened.LastIndexOf(viewState);
            if (below >= 0)
            {
                mOpened.RemoveRange(below, mOpened.Count - below);
            }
            else
            {
                mOpened.Add(state);
            }
            lastState = mOpened.Count > 0 ? mOpened[mOpened.Count - 1] : ViewState.Null;
        }
        state = viewState;
        next.gameObject.SetActive(true);
        next.UpdateUI();
        // With the guide on, the tutorial runs over the lobby from its saved step; once it ends it
        // turns the guide off.
        if (viewState == ViewState.UIMainGame && MainManage.GuideSwitchOn() && !m_newTeaching.gameObject.activeSelf)
        {
            m_newTeaching.StartTeaching();
        }
    }

    /// <summary>
    /// Opens a pop-up over the current panel; param goes to the pop-ups that take one.
    /// </summary>
    public void PopUpUI(ViewState viewState, object param)
    {
        switch (viewState)
        {
            case ViewState.UIGoldExchange: m_UIGoldExchange.Open(); break;
            case ViewState.UIChest: m_UIChest.Open(param); break;
            case ViewState.UIChestBuySuccess: m_UIChestBuySuccess.Open(param); break;
            // Shown first: it opens with what its Awake caches.
            case ViewState.UIFirstPay: m_UIFirstPay.gameObject.SetActive(true); m_UIFirstPay.Open(param); break;
            default: SelectUI(viewState); break;
        }
    }

    /// <summary>
    /// Closes a pop-up; withoutAnimation hides it at once, so it can be opened again straight away.
    /// </summary>
    public void CloseUI(ViewState viewState, bool withoutAnimation)
    {
        switch (viewState)
        {
            case ViewState.UIGoldExchange: m_UIGoldExchange.Close(); break;
            case ViewState.UIChest:
                if (withoutAnimation) m_UIChest.CloseWithoutScale(); else m_UIChest.Close();
                break;
            case ViewState.UIChestBuySuccess:
                if (withoutAnimation) m_UIChestBuySuccess.CloseWitchoutScale(); else m_UIChestBuySuccess.Close();
                break;
            case ViewState.UIFirstPay:
                if (withoutAnimation) m_UIFirstPay.CloseWithoutScale(); else m_UIFirstPay.Close();
                break;
            default: Debug.LogWarning("UIManage: " + viewState + " is not a pop-up"); break;
        }
    }

    /// <summary>
    /// Starts a single round with the chosen helper friend (none: 0) and loads the game scene once
    /// the server accepts it.
    /// </summary>
    public void EnterGame()
    {
        FriendData friend = SingletonSystem<GameData>.Instance.AssistFriend;
        Singleton<ServerResultManager>.Instance.PlayGame(friend == null ? 0 : friend.PID, LoadGameLevel);
    }

    /// <summary>
    /// Starts a two-player round with the battle friend and loads the game scene.
    /// </summary>
    public void EnterGameWithBattleFriend()
    {
        FriendData friend = SingletonSystem<GameData>.Instance.BattleFriend;
        Singleton<ServerResultManager>.Instance.BattlePlayGame(friend == null ? 0 : friend.PID, LoadGameLevel);
    }

    private void LoadGameLevel(bool state, object datas)
    {
        if (!state)
        {
            return;
        }
        // The tutorial follows the player into the round (its steps 7 and 8).
        if (m_newTeaching.gameObject.activeSelf)
        {
            m_newTeaching.DontDestroy();
        }
        MainManage.GetLoading();
        Application.LoadLevel(1);
    }

    /// <summary>
    /// True when the actor can pay cost; otherwise asks whether to buy more (coins through the gold
    /// exchange, diamonds through the shop) and returns false.
    /// </summary>
    public bool CheckEnoughMoney(CurrencyType type, long cost)
    {
        if (SingletonSystem<GameData>.Instance.ActorData.CheckDeleteCurrency(type, cost) == MWKResultValue.Common_Success)
        {
            return true;
        }
        bool isGold = type == CurrencyType.Gold;
        string currency = ConstDataHelp.Get101UIText(isGold ? 20301 : 20101);
        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, currency + ConstDataHelp.Get101UIText(23),
            new string[] { ConstDataHelp.Get101UIText(3), ConstDataHelp.Get101UIText(4) },
            new Action[] { null, () =>
            {
                if (isGold) PopUpUI(ViewState.UIGoldExchange, null);
                else ShowBuyDiamond();
            } });
        return false;
    }

    /// <summary>
    /// False, with the word found, when text holds a word of the sensitive-word table (104).
    /// </summary>
    public bool CheckSensiveIsSafe(string text, out string sensitiveWord)
    {
        foreach (UtilityLib.ConstDataRow row in ConstDataHelp.GetAllRows((int)ConstTableID.SENSITIVE_WORD_TEXT))
        {
            string word = row.GetValue<string>("s_TEXT");
            if (!string.IsNullOrEmpty(word) && text.Contains(word))
            {
                sensitiveWord = word;
                return false;
            }
        }
        sensitiveWord = string.Empty;
        return true;
    }

    /// <summary>
    /// A name drawn at random from the random-name table (31).
    /// </summary>
    public string GetplayerNickName()
    {
        List<RANDOM_NAME> names = ConstDataHelp.GetDatas<RANDOM_NAME>((int)ConstTableID.RANDOM_NAME);
        if (names.Count == 0)
        {
            return string.Empty;
        }
        return names[UnityEngine.Random.Range(0, names.Count)].s_TEXT;
    }

    /// <summary>
    /// True when the text is only digits and English letters.
    /// </summary>
    public bool IsNumAndEnCh(string text)
    {
        return Regex.IsMatch(text, "^[0-9A-Za-z]+$");
    }

    /// <summary>
    /// Diamonds and EP are sold in the game shop.
    /// </summary>
    public void ShowBuyDiamond()
    {
        SelectUI(ViewState.UIGameShop);
    }

    public void ShowBuyEP()
    {
        SelectUI(ViewState.UIGameShop);
    }

    /// <summary>
    /// Tells a guest account that the action needs a bound account and offers the bind screen.
    /// </summary>
    public void ShowNeedBindAccountMessage()
    {
        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty,
            ConstDataHelp.GetServerResultText((int)MWKResultValue.NEED_VERIFY_CODE),
            new string[] { ConstDataHelp.Get101UIText(3), ConstDataHelp.Get101UIText(4) },
            new Action[] { null, () => { SelectUI(ViewState.UIBindRegister); } });
    }

    /// <summary>
    /// Writes coins, diamonds, EP and the EP cap ("/max") into the labels given; null ones are
    /// skipped.
    /// </summary>
    public void SetCDW(UILabel coinLabel, UILabel diamondLabel, UILabel epLabel, UILabel maxEPLabel)
    {
        Actor actor = SingletonSystem<GameData>.Instance.ActorData;
        if (actor == null)
        {
            return;
        }
        if (coinLabel != null) coinLabel.text = actor.Gold.ToString();
        if (diamondLabel != null) diamondLabel.text = actor.Gem.ToString();
        if (epLabel != null) epLabel.text = actor.GetRealEnergyPoint().ToString();
        if (maxEPLabel != null) maxEPLabel.text = "/" + ConstDataHelp.GetMaxEnergyPoint(actor.Level);
    }

    /// <summary>
    /// As SetCDW, showing the change of each value that moved since the labels were last written.
    /// </summary>
    public void RefreshCDW(UILabel coinLabel, UILabel diamondLabel, UILabel epLabel, UILabel maxEPLabel)
    {
        Actor actor = SingletonSystem<GameData>.Instance.ActorData;
        if (actor == null)
        {
            return;
        }
        PlayValueChangeEffect(coinLabel, actor.Gold);
        PlayValueChangeEffect(diamondLabel, actor.Gem);
        PlayValueChangeEffect(epLabel, actor.GetRealEnergyPoint());
        SetCDW(coinLabel, diamondLabel, epLabel, maxEPLabel);
    }

    /// <summary>
    /// Floats the difference between the number the label shows and value above it (green up, red
    /// down); nothing when the label shows no number or the same one.
    /// </summary>
    public void PlayValueChangeEffect(UILabel label, long value)
    {
        long oldValue;
        if (label == null || !long.TryParse(label.text, out oldValue) || oldValue == value)
        {
            return;
        }
        long change = value - oldValue;
        string text = change > 0 ? "+" + change : change.ToString();
        PlaySpecialValueChangeEffect(label.transform, UIValueChangeEffect.ValueType.Normal, change > 0 ? Color.green : Color.red, text);
    }

    public void PlaySpecialValueChangeEffect(Transform target, UIValueChangeEffect.ValueType valueType, Color color, string value)
    {
        GameObject effect = Instantiate(valueChangeEffectPrefab) as GameObject;
        effect.GetComponent<UIValueChangeEffect>().StartEffect(target, color, valueType, value);
    }

    /// <summary>
    /// A new equipment icon under parent, at its origin and at the prefab's scale.
    /// </summary>
    public EquipItem GreateEquipItem(Transform parent)
    {
        GameObject item = Instantiate(equipItemPrefab) as GameObject;
        Transform itemTransform = item.transform;
        itemTransform.parent = parent;
        itemTransform.localPosition = Vector3.zero;
        itemTransform.localScale = equipItemPrefab.transform.localScale;
        return item.GetComponent<EquipItem>();
    }
}
