/*
 * Carries a player's answer to a friend request to the game server: the command holds the other
 * player's PID and whether the request is accepted, and the result can return the newly added
 * FriendData. JsonName gives each field its short wire key.
 */
namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 確認好友的 Command
    /// </summary>
    [CommandTesting("玩家確認好友的 Command", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class ConfirmFriendCommand : MWKUserCommand
    {
        /// <summary>
        /// 玩家的 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("fid")]
        public int FriendPID = 0;

        /// <summary>
        /// 是否答應
        /// </summary>
        [DefaultValue(false)]
        [JsonName("re")]
        public bool Answer = false;
    }

    /// <summary>
    /// 確認好友的結果
    /// </summary>
    public class ConfirmFriendResult : MWKUserResult
    {
        /// <summary>
        /// 新增的好友
        /// </summary>
        [JsonName("nf")]
        [DefaultValue(null)]
        public FriendData NewFriend = default(FriendData);

        /// <summary>
        /// Exposes two MWKResultValue codes as int constants, so they can be used where an int
        /// result code is expected.
        /// </summary>
        public static class ResultType
        {
            public const int AlreadyFriend = (int)MWKResultValue.Friend_Exist;
            public const int FriendListFull = (int)MWKResultValue.Friend_FriendMax;
        }
    }
}
