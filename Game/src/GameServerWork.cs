/*
 * Sends normal-mode and battle-mode play requests to the game server (starting a game, scoring,
 * reviving, item use, random player lookup and battle server info). CalculateScore and
 * BattleCalculateScore fill their commands by reflection from a Hashtable, matching int field
 * names to keys, with GetHashtableValue supplying 0 for any missing key. The other methods set one
 * or no field directly. The Battle* commands here go to the game server; the Action_ battle
 * commands in BattleServerWork go to the action server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravalix.MWKShareLib;

public class GameServerWork : BaseServerWork<GameServerWork>
{
	public GameServerWork():base()
    {
	}

	/// <summary>
	/// Registers the CalculateScore pair with two true flags, unlike the default-option
	/// registration of the same pair in RegisterService.
	/// </summary>
	protected override void Initialize()
	{
		Singleton<ServerService>.Instance.RegisterService(typeof(CalculateScoreCommand), typeof(CalculateScoreResult), true, true);
    }

    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(PlayGameCommand), typeof(PlayGameResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(CalculateScoreCommand), typeof(CalculateScoreResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(ReliveCommand), typeof(ReliveResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(UseItemCommand), typeof(UseItemResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(GetRandomPlayerCommand), typeof(GetRandomPlayerResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(GetBattleServerInfoCommand), typeof(GetBattleServerInfoResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(BattlePlayGameCommand), typeof(BattlePlayGameResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(BattleCalculateScoreCommand), typeof(BattleCalculateScoreResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(BattleReviveCommand), typeof(BattleReviveResult));
        Singleton<ServerService>.Instance.RegisterService(typeof(BattleUseItemCommand), typeof(BattleUseItemResult));
    }

    //進行形遊戯開始
    public void PlayGame(int UnitePID, ServerResultData.ServerResultCallback callback)
    {
        // UnitePID is copied unchecked into the command.
        PlayGameCommand cmd = new PlayGameCommand();
        cmd.UnitePID = UnitePID;
        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //獲得点数
    public void CalculateScore(Hashtable calculateData, List<Chip> chipList, ServerResultData.ServerResultCallback callback)
    {
        CalculateScoreCommand cmd = new CalculateScoreCommand();
        // Covers public and non-public instance fields of the command's runtime type. Properties
        // are not visited, so only fields can be filled this way.
        System.Reflection.FieldInfo[] fields = cmd.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        foreach (System.Reflection.FieldInfo field in fields)
        {
            // Only fields of exactly type int are touched; ChipList and any other non-int field
            // keep their values until set below.
            if (field.FieldType == typeof(int))
            {
                // The field name is the key, matched case-sensitively. For example, a Hashtable
                // holding {"Score": 120} sets an int field named Score to 120 and every other int
                // field to 0. A stored value that cannot become an int, such as a string, makes
                // SetValue throw ArgumentException.
                field.SetValue(cmd, GetHashtableValue(calculateData, field.Name));
            }
        }

        // Set after the loop, so the reflection pass never overwrites the chip list.
        cmd.ChipList = chipList;
        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    /// <summary>
    /// Returns the stored object for strKey, or a boxed int 0 when the key is absent.
    /// </summary>
    private object GetHashtableValue(Hashtable target, string strKey)
    {
        // A key present with a null value returns null rather than 0.
        if (target.Contains(strKey)) return target[strKey];
        return 0;
    }

    //蘇生
    public void Relive(ServerResultData.ServerResultCallback callback)
    {
        ReliveCommand cmd = new ReliveCommand();
        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //進行形アイテム使用
    public void UseItem(int itemID, ServerResultData.ServerResultCallback callback)
    {
        UseItemCommand cmd = new UseItemCommand();
        // itemID is copied unchecked into the command.
        cmd.UseItemID = itemID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //ランダムにプレーヤーを取る
    public void GetRandomPlayer(List<int> FriendList ,ServerResultData.ServerResultCallback callback)
    {
        GetRandomPlayerCommand cmd = new GetRandomPlayerCommand();
        // FriendList is assigned as given, with no null or empty check.
        cmd.FriendList = FriendList;
        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //戦闘端末サーバー情報を取る
    public void GetBattleServerInfo(ServerResultData.ServerResultCallback callback)
    {
        GetBattleServerInfoCommand cmd = new GetBattleServerInfoCommand();

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //戦闘開始 & BATTLE_PID登録 & ゲートチケット配る
    public void BattlePlayGame(int UnitePID, ServerResultData.ServerResultCallback callback)
    {
        BattlePlayGameCommand cmd = new BattlePlayGameCommand();
        // Like PlayGame, but it uses BattlePlayGameCommand, which pairs with BattlePlayGameResult.
        cmd.UnitePID = UnitePID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //戦闘獲得点数
    public void BattleCalculateScore(Hashtable calculateData, List<Chip> chipList, ServerResultData.ServerResultCallback callback)
    {
        BattleCalculateScoreCommand cmd = new BattleCalculateScoreCommand();
        // Works the same way as CalculateScore, so any int field of BattleCalculateScoreCommand
        // with no matching key is sent as 0.
        System.Reflection.FieldInfo[] fields = cmd.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        foreach (System.Reflection.FieldInfo field in fields)
        {
            if (field.FieldType == typeof(int))
            {
                field.SetValue(cmd, GetHashtableValue(calculateData, field.Name));
            }
        }

        cmd.ChipList = chipList;
        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //戦闘蘇生
    public void BattleRelive(ServerResultData.ServerResultCallback callback)
    {
        // Sends BattleReviveCommand to the game server, unlike BattleServerWork.BattleRevive,
        // which sends Action_BattleReviveCommand to the action server.
        BattleReviveCommand cmd = new BattleReviveCommand();
        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }

    //戦闘アイテム使用
    public void BattleUseItem(int itemID, ServerResultData.ServerResultCallback callback)
    {
        BattleUseItemCommand cmd = new BattleUseItemCommand();
        // itemID is copied unchecked, as in UseItem.
        cmd.UseItemID = itemID;

        Singleton<ServerService>.Instance.SendToGameServer(cmd, callback);
    }
}
