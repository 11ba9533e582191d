using System;
namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 贈送體力的結果
    /// </summary>
    public class GiveFriendEPResult : MWKUserResult
    {
        /// <summary>
        /// 玩家的 PID
        /// </summary>
        [JsonName("fid")]
        [DefaultValue(0)]
        public int FriendPID = 0;

        /// <summary>
        /// 上次贈送的時間
        /// </summary>
        [DefaultValue(typeof(DateTime), "1900/01/01 00:00:00")]
        [JsonName("sep")]
        public DateTime SendEPTime = MWKConstData.EmptyDateTime;
    }
}
