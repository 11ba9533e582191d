/*
 * Defines the GameServer commands for friends: giving EP to a friend, inviting one, buying more
 * friend places and drawing from the friend lottery, with the replies that return new totals.
 * Commands that target a friend name it by PID under the same "fid" key.
 */
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;

namespace Dravalix.MWKShareLib
{
    #region 好友相關的 Command (FriendServerWork, FriendGameServerWork)
    [CommandTesting("贈送好友體力", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class GiveFriendEPCommand : MWKUserCommand
    {
        /// <summary>
        /// FriendPID is the receiving friend's PID; it stays at 0 if left unset.
        /// </summary>
        [JsonName("fid")]
        [DefaultValue(0)]
        public int FriendPID = 0;
    }

    [CommandTesting("邀請好友", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class InviteFriendCommand : MWKUserCommand
    {
        [JsonName("fid")]
        [DefaultValue(0)]
        public int FriendPID = 0;
    }

    public class InviteFriendResult : MWKUserResult
    {
    }

    [CommandTesting("購買好友位置", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class BuyFriendCountCommand : MWKUserCommand
    {
    }

    public class BuyFriendCountResult : MWKUserResult
    {
        //新的好友上限
        [JsonName("c")]
        [DefaultValue(0)]
        public int Count = 0;

        [JsonName("ge")]
        [DefaultValue(0)]
        public int Gem = 0;
    }

    [CommandTesting("友情點抽獎", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class PlayFriendLotteryCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// value is the new total of what Reward gave (gold, EP, gem, EXP, the item or chip count...).
    /// </summary>
    public class PlayFriendLotteryResult : MWKUserResult
    {
        /// <summary>
        /// Reward is a FriendSlot like those in FriendLotteryData.SlotList. Its Type says which
        /// balance value holds, for example gold when Type is Gold.
        /// </summary>
        [JsonName("rw")]
        [DefaultValue(null)]
        public FriendSlot Reward = null;

        [JsonName("v")]
        [DefaultValue(0L)]
        public long value = 0;

        /// <summary>
        /// FriendPoint is a short under the key "fp", the same as ActorFriendData.FriendPoint.
        /// </summary>
        [JsonName("fp")]
        [DefaultValue((short)0)]
        public short FriendPoint = 0;

        [JsonName("lv")]
        [DefaultValue((short)0)]
        public short ActorLV = 0;

        /// <summary>
        /// StaticAct stays null unless the server fills it.
        /// </summary>
        [JsonName("sat")]
        [DefaultValue(null)]
        public StaticActivityData StaticAct = null;
    }
    #endregion
}
