/*
 * Defines the GameServer login exchange, whose result bundles the player's full state. It also
 * defines LoginServer messages for resetting a password, for a game server reporting its ID, name
 * and address, and for a retired mail-verification request. List fields default to null, so a
 * receiver must allow any of them to be missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;




namespace Dravalix.MWKShareLib
{
    #region 玩家相關的 Command

    #region 玩家登入
    [CommandTesting("玩家登入的 Command", CommandSendTo.GameServer, CommandCategory.Actor)]
    public class ActorLoginCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// This one result carries the actor, extra data, roles, pets, items, chips, daily reward,
    /// mail, official notices, friend data, friends, invites, equipment and static activity data.
    /// </summary>
    public class ActorLoginResult : MWKUserResult
    {
        //玩家資料
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        //玩家的額外資料
        [JsonName("aed")]
        [DefaultValue(null)]
        public ActorExtraData ExtraData = null;

        //角色列表
        [JsonName("rl")]
        [DefaultValue(null)]
        public List<RoleData> RoleList = null;

        //寵物列表
        [JsonName("pl")]
        [DefaultValue(null)]
        public List<PetData> PetList = null;

        //道具列表
        [JsonName("il")]
        [DefaultValue(null)]
        public List<Item> ItemList = null;

        //夥伴列表
        [JsonName("cl")]
        [DefaultValue(null)]
        public List<Chip> ChipList = null;

        //每日獎勵資料
        [JsonName("dr")]
        [DefaultValue(null)]
        public DailyRewardData ActorDailyRewardData = null;

        //郵件列表
        [JsonName("ml")]
        [DefaultValue(null)]
        public List<MailData> MailList = null;

        //官方公告列表
        [JsonName("onl")]
        [DefaultValue(null)]
        public List<OfficialNotificationData> OfficialNotificationList = null;

        //玩家的好友資料
        [JsonName("afd")]
        [DefaultValue(null)]
        public ActorFriendData ActorFriendData = null;

        //好友列表
        [JsonName("fl")]
        [DefaultValue(null)]
        public List<FriendData> FriendList = null;

        //好友邀請列表
        [JsonName("fil")]
        [DefaultValue(null)]
        public List<InviterData> FriendInviteList = null;

        //裝備列表
        [JsonName("eql")]
        [DefaultValue(null)]
        public List<EquipData> EquipList = null;

        //固定活動資料
        [JsonName("sat")]
        [DefaultValue(null)]
        public StaticActivityData StaticAct = null;
    }
    #endregion

    #region 玩家要求取得重設密碼Command
    /// <summary>
    /// Unlike the user commands, this derives from UtilityLib.Command and names the player by
    /// Account, along with the verification code and new password. Its result is still an
    /// MWKUserResult.
    /// </summary>
    [CommandTesting("玩家要求取得重設密碼Command", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class ResetPasswordCommand : UtilityLib.Command
    {
        //線上的玩家的帳號
        [JsonName("acc")]
        [DefaultValue(null)]
        public String Account = null;

        //驗証碼
        [JsonName("vc")]
        [DefaultValue(0)]
        public Int32 VerificationCode = 0;

        //新密碼
        [JsonName("npw")]
        [DefaultValue(null)]
        public String NewPassword = null;
    }

    public class ResetPasswordResult : MWKUserResult
    {
    }
    #endregion

    #region Game Server向Login Server更新狀態
    /// <summary>
    /// This command passes no category and derives from UtilityLib.Command rather than a user
    /// command; its result carries no fields.
    /// </summary>
    [CommandTesting("Game Server向Login Server更新狀態", CommandSendTo.LoginServer)]
    public class UpdateGameServerInfoCommand : UtilityLib.Command
    {
        [JsonName("id")]
        [DefaultValue(0)]
        public int ServerID = 0;

        [JsonName("n")]
        [DefaultValue(null)]
        public string ServerName = null;

        [JsonName("a")]
        [DefaultValue(null)]
        public string ServerAddress = null;
    }

    public class UpdateGameServerInfoResult : UtilityLib.Result
    {
    }
    #endregion

    #region 玩家要求取得郵箱驗証碼
    /// <summary>
    /// The true flag on Obsolete makes any use of this command a compile error pointing to
    /// GetVerificationCodeCommand. The result is marked Obsolete only as a warning.
    /// </summary>
    [Obsolete("This command is obsolete. use GetVerificationCodeCommand instead", true)]
    [CommandTesting("玩家要求取得郵箱驗証碼Command", CommandSendTo.LoginServer, CommandCategory.Login)]
    public class GetMailVerificationCodeCommand : UtilityLib.Command
    {
        [JsonName("em")]
        [DefaultValue(null)]
        public String Email = null;
    }

    [Obsolete]
    public class GetMailVerificationCodeResult : MWKUserResult
    {
    }
    #endregion

    #endregion
}
