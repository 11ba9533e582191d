/*
 * Defines the request and result message pairs that go to the ActionServer. They cover fetching
 * actor data, logging in, answering a battle invite, resetting a monster's HP, drawing a random
 * event, a monster attack, revival and position updates. JsonFx serializes each public field under
 * the short key in its JsonName, and CommandTesting tags each command with its target server and
 * category. Several results echo the request's fields under the same keys, so a reply can be
 * matched to what was asked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;






namespace Dravalix.MWKShareLib
{
    #region 和 ActionServer溝通的 Command 類別名字開頭用 "Action_" 且全都要放在這
    #region 玩家相關的 Command

    #region 取得玩家資料
    [CommandTesting("向DB取得玩家資料", CommandSendTo.ActionServer, CommandCategory.Login)]
    public class Action_GetActorDataCommand : MWKUserCommand
    {
    }

    public class Action_GetActorDataResult : MWKUserResult
    {
    }
    #endregion

    #region 玩家登入到 Action Server
    [CommandTesting("使用帳號向 ActionServer 登入", CommandSendTo.ActionServer, CommandCategory.Login)]
    public class Action_ActorLoginCommand : MWKUserCommand
    {
    }

    public class Action_ActorLoginResult : MWKUserResult
    {
    }
    #endregion
    #endregion //--玩家相關Command


    #region 玩家與遊戲互動
    #region 邀請遊戲
    /// <summary>
    /// The invitee sends this command. InviterPID names who sent the invite and Answer carries the
    /// reply; they default to 0 and false.
    /// </summary>
    [CommandTesting("邀請對戰", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_ReplyInviteBattleCommand : MWKUserCommand
    {
        //邀請者
        [JsonName("ip")]
        [DefaultValue(0)]
        public int InviterPID = 0;

        //對於邀請做出的答覆
        [JsonName("an")]
        [DefaultValue(false)]
        public bool Answer = false;
    }
    
    /// <summary>
    /// Uses the same keys "ip" and "an" as the command, so a key changed on one side must be
    /// changed on the other.
    /// </summary>
    public class Action_ReplyInviteBattleResult : MWKUserResult
    {
        //邀請者
        [JsonName("ip")]
        [DefaultValue(0)]
        public int InviterPID = 0;

        //對於邀請做出的答覆
        [JsonName("an")]
        [DefaultValue(false)]
        public bool Answer = false;
    }
    #endregion

    #region 重置怪血量
    [CommandTesting("重置怪物血量", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleResetMonsterHPCommand : MWKUserCommand
    {
        //怪物No
        [JsonName("mn")]
        [DefaultValue(0)]
        public int MonsterNo = 0;
    }
    
    public class Action_BattleResetMonsterHPResult : MWKUserResult
    {
        //怪物No
        [JsonName("mn")]
        [DefaultValue(0)]
        public int MonsterNo = 0;
    }
    #endregion

    #region 取得遊戲中的隨機事件
    [CommandTesting("取得哪個隨機事件", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleGetRandomEventCommand : MWKUserCommand
    {
        //哪一個事件
        [JsonName("ei")]
        [DefaultValue((short)0)]
        public short EventIndex = 0; 
    }
    /// <summary>
    /// Echoes the requested EventIndex under "ei" so the caller knows which slot the RandomEventNo
    /// under "re" answers.
    /// </summary>
    public class Action_BattleGetRandomEventResult : MWKUserResult
    {
        //哪一個事件
        [JsonName("ei")]
        [DefaultValue((short)0)]
        public short EventIndex = 0;

        //隨機出來的事件
        [JsonName("re")]
        [DefaultValue((short)0)]
        public short RandomEventNo = 0;
    }
    #endregion


    //怪物攻擊玩家
    [CommandTesting("攻擊玩家", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_AttackPlayerCommand : MWKUserCommand
    {
        //玩家的HP
        [JsonName("mh")]
        [DefaultValue(0)]
        public int PlayerHP = 0;
    }
    /// <summary>
    /// Carries no fields, and the HP sent in the command under key "mh" is not echoed back.
    /// </summary>
    public class Action_AttackPlayerResult : MWKUserResult
    {
    }

    //復活事件
    [CommandTesting("复活事件", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_BattleReviveCommand : MWKUserCommand
    {
    }
    public class Action_BattleReviveResult : MWKUserResult
    {
    }

    #region 更新位置狀態
    /// <summary>
    /// PlayerPosList is null by default, so a receiver must handle a missing "pos" list. Each
    /// Postion in it holds three floats.
    /// </summary>
    [CommandTesting("更新玩家位置資訊", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_UpdatePlayerPosCommand : MWKUserCommand
    {
        //玩家的PID
        [JsonName("pp")]
        [DefaultValue(0)]
        public int PlayerPID = 0;

        //玩家的具體位置
        [JsonName("pos")]
        [DefaultValue(null)]
        public List<Postion> PlayerPosList = null;

        //玩家的分數
        [JsonName("ps")]
        [DefaultValue(0)]
        public int PlayerScore = 0;
    }
    public class Action_UpdatePlayerPosResult : MWKUserResult
    {
        //玩家的PID
        [JsonName("pp")]
        [DefaultValue(0)]
        public int PlayerPID = 0;

        //玩家的具體位置
        [JsonName("pos")]
        [DefaultValue(null)]
        public List<Postion> PlayerPosList = null;

        //玩家的分數
        [JsonName("ps")]
        [DefaultValue(0)]
        public int PlayerScore = 0;

    }
    #endregion
    #endregion //--玩家與遊戲互動


    #endregion
}
