/*
 * Carries one server response: its type, HTTP status, connect error, error message, command,
 * result and a connecting count. Send hands the object to serverCallback when one is set.
 * Otherwise it looks up a handler for result.ResultValue in a static table filled by
 * RegisterResultCallbak and runs it, so the P2P values listed there reach game data, the partner
 * AI and the UI. A result whose value has no entry, or that arrives before the table is filled,
 * runs nothing. isResultSuccess folds the status fields into a single pass or fail check.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerResultData
{
    public delegate void ServerResultCallback(ServerResultData resultData);

    public ServerResultCallback serverCallback;

    public ServerType serverType;
    public System.Net.HttpStatusCode statusCode;
    public ServerConnectError serverConnectError;
    public string errorMessage;

    public UtilityLib.Command command;
    public UtilityLib.Result result;

    public int connectingCount;

    public ServerResultData()
    {
    }

    
    /// <summary>
    /// Static, so every instance shares this one map from result value to handler.
    /// </summary>
    static Dictionary<Dravalix.MWKShareLib.MWKResultValue, System.Action<UtilityLib.Result>> mResultList = new Dictionary<Dravalix.MWKShareLib.MWKResultValue, System.Action<UtilityLib.Result>>();
    /// <summary>
    /// Dictionary.Add throws ArgumentException on a key that is already present, so a second call
    /// throws on its first entry.
    /// </summary>
    public static void RegisterResultCallbak()
    {
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_INVITE, Battle_Invite);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_GAME_START, Battle_GameStart);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_REPLY_INVITE_NO, Battle_ReplyInvite_No);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_ON_DEAD, Battle_PlayerDead);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_ON_REVIVE, Battle_PlayerRevive);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_ON_PLAYER_ITEM_EVENT, Battle_PlayerItemEvent);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_ON_PLAYER_GAME_OVER, Battle_PlayerGameOver);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_S2C_ON_READY_GO, Battle_ReadyGo);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_S2C_BOSS_SHOW_UP, Battle_BossShowUp);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_S2C_BOSS_DEAD, Battle_BossDead);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_S2C_ATTACK_PLAYER, Battle_AttackPlayer);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_S2C_CHEERUP_PLAYER, Battle_CheerUpPlayer);
        AddToResultList(Dravalix.MWKShareLib.MWKResultValue.P2P_ON_PLAYER_DISCONNECT, Battle_PlayerDisconnect);
    }

    static void AddToResultList(Dravalix.MWKShareLib.MWKResultValue value, System.Action<UtilityLib.Result> callback)
    {
        mResultList.Add(value, callback);
    }

    void NoCallBack()
    {
        System.Action<UtilityLib.Result> callback;
        // When the value is not registered, TryGetValue leaves callback null, so the null check
        // below skips the call.
        mResultList.TryGetValue((Dravalix.MWKShareLib.MWKResultValue)result.ResultValue, out callback);
        if (callback != null)
        {
            callback(result);
        }
    }

    static void Battle_Invite(UtilityLib.Result sResult)
    {
        Dravalix.MWKShareLib.Action_SendInviteBattleToTargetResult rResult = sResult as Dravalix.MWKShareLib.Action_SendInviteBattleToTargetResult;
        // Queues the inviter's name and PID in GameData.
        SingletonSystem<GameData>.Instance.AddInviteBattleMessage(rResult.InviteName, rResult.InvitePID);
    }

    static void Battle_ReplyInvite_No(UtilityLib.Result sResult)
    {
        UIManage.m_UIManageInstance.m_UIDoublePlay.Rejected();
    }

    static void Battle_GameStart(UtilityLib.Result sResult)
    {
        Dravalix.MWKShareLib.Action_GameStartResult rResult = sResult as Dravalix.MWKShareLib.Action_GameStartResult;
        // Every entry whose PID differs from the local actor's is assigned in turn, so with
        // several partners the last one wins. The loop never clears BattleFriend, so a value set
        // earlier stays when no entry matches.
        foreach (Dravalix.MWKShareLib.FriendData data in rResult.TargetDataList)
            if (SingletonSystem<GameData>.Instance.ActorData.PID != data.PID)
                SingletonSystem<GameData>.Instance.BattleFriend = data;

        // The battle screen opens only when a partner is known.
        if (SingletonSystem<GameData>.Instance.BattleFriend != null)
        {
            // For example, a local PID of 5 and an InviterPID of 5 make this player the inviter.
            // Any other InviterPID makes it false.
            SingletonSystem<GameData>.Instance.bIsInviter = SingletonSystem<GameData>.Instance.ActorData.PID == rResult.InviterPID;
            SingletonSystem<GameData>.Instance.battleMapno = (int)rResult.MapNo;
            UIManage.m_UIManageInstance.m_UIDoublePlay.Open(UIDoublePlay.State.BattleFriend);
        }
    }

    static void Battle_PlayerDead(UtilityLib.Result sResult)
    {
        MainManage.battleFriendAI.Dead();
    }

    static void Battle_PlayerRevive(UtilityLib.Result sResult)
    {
        MainManage.battleFriendAI.Revive();
    }

    static void Battle_PlayerItemEvent(UtilityLib.Result sResult)
    {
        Dravalix.MWKShareLib.Action_PlayerItemEventResult rResult = sResult as Dravalix.MWKShareLib.Action_PlayerItemEventResult;
        // Item numbers that match no case are ignored.
        switch (rResult.ItemNo)
        {
            case (int)ItemType.NoTime_open:
                MainManage.GetGetdrop().OpenFastWithoutTime();
                break;
            case (int)ItemType.NoTime_close:
                MainManage.GetGetdrop().FastWithoutTimeEnd();
                break;
            case (int)ItemType.speedLow_open:
                MainManage.GetGetdrop().OpenFast(false, GameSetting.g_fLowFastTime);
                // The partner's speed effect lasts the same GameSetting time that is passed to
                // OpenFast just above.
                MainManage.battleFriendAI.ShowFastUIEffect(GameSetting.g_fLowFastTime);
                break;
            case (int)ItemType.speedMiddle_open:
                MainManage.GetGetdrop().OpenFast(false, GameSetting.g_fMiddleFastTime);
                MainManage.battleFriendAI.ShowFastUIEffect(GameSetting.g_fMiddleFastTime);
                break;
            case (int)ItemType.speedHigh_open:
                MainManage.GetGetdrop().OpenFast(false, GameSetting.g_fHighFastTime);
                MainManage.battleFriendAI.ShowFastUIEffect(GameSetting.g_fHighFastTime);
                break;
            case 7:
                MainManage.battleFriendAI.OpenDoubleFire();
                break;
            case 8:
                MainManage.battleFriendAI.OpenDoubleBonus();
                break;
            case 9:
                MainManage.battleFriendAI.OpenMagnet();
                break;
            case 10:
                MainManage.GetGamePlayUI().m_iu.AddTime(3f);
                break;
            case 11:
                MainManage.battleFriendAI.OpenMaxBullet();
                break;
            case 12:      //open
                MainManage.battleFriendAI.OpenProtect();
                break;
            case 13:      //close
                MainManage.battleFriendAI.CloseProtect();
                break;
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
                // Subtracting 15 maps item numbers 15 to 19 onto indexes 0 to 4, so item 17 shows
                // lucky index 2.
                MainManage.GetGamePlayUI().m_lu.ServerShowLucky(rResult.ItemNo - 15);
                break;
            case 20:
                MainManage.GetGamePlayUI().m_gb.FriendUseBomb();
                break;
            case 21:
                MainManage.GetGamePlayUI().m_gb.FriendUseComboBomb();
                break;
            case 22:
                // The spawned object's effects start first, and the same object is then handed to
                // the partner AI.
                GameObject go = MainManage.GetItemManage().HpDequeue(Vector3.zero, true, 2);
                ItemBase itemBase = go.GetComponent<ItemBase>();
                itemBase.OpenDragEffect();
                itemBase.AddHpEffect();
                MainManage.battleFriendAI.GiveHpMessage(go);
                MainManage.GetAudioManage().PlayGiveHp();
                break;
        } 
    }

    static void Battle_PlayerGameOver(UtilityLib.Result sResult)
    {
        // The null check skips the kill when no partner AI exists.
        if (MainManage.battleFriendAI != null)
            MainManage.battleFriendAI.KillBattleFriend();
    }

    static void Battle_ReadyGo(UtilityLib.Result sResult)
    {
        Dravalix.MWKShareLib.Action_S2C_ReadyGoResult rResult = sResult as Dravalix.MWKShareLib.Action_S2C_ReadyGoResult;
        // An offline partner clears BattleFriend, so later handlers that check it, such as
        // Battle_AttackPlayer, skip their updates.
        if (rResult.isBattleFriendOnline == false)
            SingletonSystem<GameData>.Instance.BattleFriend = null;
        // The total play time is stored before bIsReadyGo is raised, so it is already in place
        // when the flag turns true.
        MainManage.g_fGameTotalPlayTime = rResult.TotalGameTime;
        SingletonSystem<GameData>.Instance.bIsReadyGo = true;
    }

    static void Battle_BossShowUp(UtilityLib.Result sResult)
    {
    }

    static void Battle_BossDead(UtilityLib.Result sResult)
    {
        // The delegate runs only when assigned, and BossDeath runs in either case.
        if (MainManage.GetGamePlayUI().m_sm.mDelServerGiveBackDeadResult != null)
            MainManage.GetGamePlayUI().m_sm.mDelServerGiveBackDeadResult();
        MainManage.GetGamePlayUI().m_sm.BossDeath();
    }

    static void Battle_AttackPlayer(UtilityLib.Result sResult) 
    {
        Dravalix.MWKShareLib.Action_S2C_AttackPlayerResult rResult = sResult as Dravalix.MWKShareLib.Action_S2C_AttackPlayerResult;
        // The HP update needs three things: the result is of the expected type, a partner is
        // recorded and its AI exists.
        if (rResult != null)
        {
            if (SingletonSystem<GameData>.Instance.BattleFriend != null && MainManage.battleFriendAI != null)
            {
                MainManage.battleFriendAI.UpdateHp(rResult.PlayerHP);
            }
        }

    }

    static void Battle_CheerUpPlayer(UtilityLib.Result sResult)
    {
        Dravalix.MWKShareLib.Action_S2C_CheerUpPlayerResult rResult = sResult as Dravalix.MWKShareLib.Action_S2C_CheerUpPlayerResult;
        MainManage.battleFriendAI.FriendMessage(rResult.StringID);
    }

    static void Battle_PlayerDisconnect(UtilityLib.Result sResult)
    {
        // The disconnect is shown on the play UI before the partner AI is removed.
        MainManage.GetGamePlayUI().DisConnect(true);
        if (MainManage.battleFriendAI != null)
            MainManage.battleFriendAI.KillBattleFriend();
    }

    //Send to CallBack
    public void Send()
    {
        // A per-request callback takes priority over the table. Without one, the result is routed
        // by its ResultValue.
        if (serverCallback != null)
        {
            serverCallback(this);
        }
        else
        {
            NoCallBack();
        }
    }

    public bool isResultSuccess
    {
        get
        {
            // The checks run in order and the first failure returns false. For example, HTTP 200
            // with no error message but a ResultValue of 101 still fails.
            if (serverConnectError != ServerConnectError.Succeed)
                return false;

            if (statusCode != System.Net.HttpStatusCode.OK)
                return false;
            if (!string.IsNullOrEmpty(errorMessage))
                return false;
            // A null result fails here before its ResultValue is read. 100 is the only value that
            // counts as success.
            if (result == null || result.ResultValue != 100)
                return false;

            return true;
        }
    }
}
