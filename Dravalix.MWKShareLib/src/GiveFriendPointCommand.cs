using System;
namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 贈送好友點數的 Command
    /// </summary>
    [CommandTesting("贈送好友點數的 Command", CommandSendTo.GameServer, CommandCategory.Friend)]
    public class GiveFriendPointCommand : MWKUserCommand
    {
        /// <summary>
        /// 玩家的 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("fid")]
        public int FriendPID = 0;
    }

    /// <summary>
    /// 贈送好友點數的結果
    /// </summary>
    public class GiveFriendPointResult : MWKUserResult
    {
        /// <summary>
        /// 玩家的 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("fid")]
        public int FriendPID = 0;

        /// <summary>
        /// 上次傳送時間
        /// </summary>
        [JsonName("st")]
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        public DateTime SendTime = MWKConstData.EmptyDateTime;
    }
}
