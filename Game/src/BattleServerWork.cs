/*
 * Builds battle-mode requests and sends each one, with the caller's callback, through the
 * ServerService reached by Singleton<ServerService>.Instance using SendToActionServer.
 * RegisterService pairs each of the nineteen Action_ command types with the result type expected
 * back, always passing two false flags. Each public method creates a fresh command, copies its
 * arguments into it and sends it at once. No state is kept between calls, and nothing here checks
 * that calls come in any particular order. Responses reach callers only through the callback they
 * pass in.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravalix.MWKShareLib;

public class BattleServerWork : BaseServerWork<BattleServerWork>
{
	public BattleServerWork():base()
    {
    }

	/// <summary>
	/// Left empty; all of this class's command/result pairs are registered in RegisterService.
	/// </summary>
	protected override void Initialize()
	{
    }

    /// <summary>
    /// Result names do not always mirror their command: Action_BattleDeadCommand expects
    /// Action_PlayerDeadResult, and Action_BattleReadyGoCommand, Action_BattleBossShowUpCommand and
    /// Action_CheerUpCommand expect Action_S2C_ result types. A new send method in this class would
    /// follow the same pattern, with its pair added to this list.
    /// </summary>
    protected override void RegisterService()
    {
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_InviteBattleCommand), typeof(Action_InviteBattleResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_ReplyInviteBattleCommand), typeof(Action_ReplyInviteBattleResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_AttackMonsterCommand), typeof(Action_AttackMonsterResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_AttackPlayerCommand), typeof(Action_AttackPlayerResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_LeaveBattleCommand), typeof(Action_LeaveBattleResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleDeadCommand), typeof(Action_PlayerDeadResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleReviveCommand), typeof(Action_BattleReviveResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleItemEventCommand), typeof(Action_BattleItemEventResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleGameOverCommand), typeof(Action_GameOverResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleReadyGoCommand), typeof(Action_S2C_ReadyGoResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleBossShowUpCommand), typeof(Action_S2C_BossShowUpResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_UpdatePlayerPosCommand), typeof(Action_UpdatePlayerPosResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_EnterBattleLobbyCommand), typeof(Action_EnterBattleLobbyResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_AutoPairCommand), typeof(Action_AutoPairResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_FriendPairCommand), typeof(Action_FriendPairResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_LeaveRandomPairCommand), typeof(Action_LeaveRandomPairResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_CheerUpCommand), typeof(Action_S2C_CheerUpPlayerResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleGetRandomEventCommand), typeof(Action_BattleGetRandomEventResult), false, false);
        Singleton<ServerService>.Instance.RegisterService(typeof(Action_BattleResetMonsterHPCommand), typeof(Action_BattleResetMonsterHPResult), false, false);
    }

    //离开战斗等待队列
    public void LeaveBattleWait(ServerResultData.ServerResultCallback callback)
    {
        // The command has no fields set; its type alone identifies the request.
        Action_LeaveBattleCommand cmd = new Action_LeaveBattleCommand();

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //邀请玩家进入战斗
    public void InviteBattle(int battlePID, ServerResultData.ServerResultCallback callback)
    {
        // battlePID is copied unchecked, so 0 or a negative value is sent as given.
        Action_InviteBattleCommand cmd = new Action_InviteBattleCommand();
        cmd.BattlePID = battlePID;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //回复是否进入战斗
    public void ReplyInviteBattle(bool answer, int inviterPID, ServerResultData.ServerResultCallback callback)
    {
        // The yes/no answer and the inviting player's PID are copied into the command unchanged.
        Action_ReplyInviteBattleCommand cmd = new Action_ReplyInviteBattleCommand();
        cmd.Answer = answer;
        cmd.InviterPID = inviterPID;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //打死怪物
    public void AttackMonster(int damage, int monster, ServerResultData.ServerResultCallback callback)
    {
        // The command is created before the check below, but it is only sent when both values
        // pass.
        Action_AttackMonsterCommand cmd = new Action_AttackMonsterCommand();
        // Only strictly positive values are sent. With damage or monster at 0 or below, the method
        // returns without sending and the callback is never invoked, so a caller must not wait on
        // it then. For example, AttackMonster(15, 3, cb) sends Damage 15 for MonsterNo 3, while
        // AttackMonster(0, 3, cb) sends nothing.
        if (damage > 0 && monster > 0)
        {
            cmd.Damage = damage;
            cmd.MonsterNo = monster;
            Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
        }
    }

    //击杀玩家
    public void AttackPlayer(int nowHP, ServerResultData.ServerResultCallback callback)
    {
        // Only the caller's current HP goes into the command; no target ID or damage amount is set
        // here.
        Action_AttackPlayerCommand cmd = new Action_AttackPlayerCommand();
        cmd.PlayerHP = nowHP;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //死亡
    public void BattleDead(ServerResultData.ServerResultCallback callback)
    {
        // No fields are set; unlike AttackPlayer, no HP value travels with this request.
        Action_BattleDeadCommand cmd = new Action_BattleDeadCommand();

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //复活
    public void BattleRevive(ServerResultData.ServerResultCallback callback)
    {
        // This sends Action_BattleReviveCommand to the action server. GameServerWork.BattleRelive
        // instead sends BattleReviveCommand to the game server.
        Action_BattleReviveCommand cmd = new Action_BattleReviveCommand();

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //道具箱使用道具
    public void BattleItemEvent(int itemNo, ServerResultData.ServerResultCallback callback)
    {
        // itemNo is sent without the positive check that AttackMonster applies.
        Action_BattleItemEventCommand cmd = new Action_BattleItemEventCommand();
        cmd.ItemNo = itemNo;
        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

	//游戏结束
	public void BattleGameOver(int exp, int score, ServerResultData.ServerResultCallback callback)
	{
		// Both exp and score are copied as given, with no range check, so negative values are sent
		// too.
		Action_BattleGameOverCommand cmd = new Action_BattleGameOverCommand();
        cmd.Exp = exp;
        cmd.Score = score;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
	}

    //游戏开始
    public void BattleReadyGo(int gameTime, ServerResultData.ServerResultCallback callback)
    {
        // gameTime is stored as TotalGameTime. No unit or bounds are applied here.
        Action_BattleReadyGoCommand cmd = new Action_BattleReadyGoCommand();
        cmd.TotalGameTime = gameTime;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //SHOWBOSS
    public void BossShowUp(int bossNo, ServerResultData.ServerResultCallback callback)
    {
        // bossNo is copied unchecked into the command.
        Action_BattleBossShowUpCommand cmd = new Action_BattleBossShowUpCommand();
        cmd.BossNo = bossNo;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //位置,分数,道具点
    public void UpdatePlayerPos(int pid, int score, List<Postion> posList, ServerResultData.ServerResultCallback callback)
    {
        // The player ID, score and position list all go into one command. posList is assigned as
        // given, with no null or empty check.
        Action_UpdatePlayerPosCommand cmd = new Action_UpdatePlayerPosCommand();
        cmd.PlayerPID = pid;
        cmd.PlayerPosList = posList;
        cmd.PlayerScore = score;
        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //进入战斗模式
    public void EnterBattleLobby(ServerResultData.ServerResultCallback callback)
    {
        // The command has no fields set; EnterBattleLobby is a bare request like AutoPair and
        // LeaveRandomPair.
        Action_EnterBattleLobbyCommand cmd = new Action_EnterBattleLobbyCommand();

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //随机配对
    public void AutoPair(ServerResultData.ServerResultCallback callback)
    {
        // No friend list is attached, which is what separates this request from FriendPair.
        Action_AutoPairCommand cmd = new Action_AutoPairCommand();

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //好友配对
    public void FriendPair(List<int> FriendList, ServerResultData.ServerResultCallback callback)
    {
        // FriendList is assigned as given; a null or empty list is not rejected here.
        Action_FriendPairCommand cmd = new Action_FriendPairCommand();
        cmd.FriendList = FriendList;
        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //离开队列
    public void LeaveRandomPair(ServerResultData.ServerResultCallback callback)
    {
        // This uses Action_LeaveRandomPairCommand, a different command type from the
        // Action_LeaveBattleCommand that LeaveBattleWait sends.
        Action_LeaveRandomPairCommand cmd = new Action_LeaveRandomPairCommand();

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //加油喊话
    public void CheerUp(int stringID, ServerResultData.ServerResultCallback callback)
    {
        // stringID is an int ID passed through unchecked; no text is sent.
        Action_CheerUpCommand cmd = new Action_CheerUpCommand();
        cmd.StringID = stringID;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //请求一个随机事件
    public void GetRandomEvent(System.Int16 eventIndex, ServerResultData.ServerResultCallback callback)
    {
        // eventIndex is a 16-bit value, so callers holding an int must cast it into the range
        // -32768 to 32767 first.
        Action_BattleGetRandomEventCommand cmd = new Action_BattleGetRandomEventCommand();
        cmd.EventIndex = eventIndex;

        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }

    //状态回复
    public void ResetMonsterHP(int monster, ServerResultData.ServerResultCallback callback)
    {
        // Unlike AttackMonster, monster is not checked, so 0 or a negative number is sent as well.
        Action_BattleResetMonsterHPCommand cmd = new Action_BattleResetMonsterHPCommand();
        cmd.MonsterNo = monster;
        Singleton<ServerService>.Instance.SendToActionServer(cmd, callback);
    }
}
