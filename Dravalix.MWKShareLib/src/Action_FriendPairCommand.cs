using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

// 朋友配對
namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 朋友配對 Command
    /// </summary>
    [CommandTesting("朋友配對", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_FriendPairCommand : MWKUserCommand
    {
        /// <summary>
        /// 玩家的 PID
        /// </summary>
        [DefaultValue(null)]
        [JsonName("fl")]
        public List<int> FriendList = default(List<int>);
    }

    /// <summary>
    /// 朋友配對結果
    /// </summary>
    public class Action_FriendPairResult : MWKUserResult
    {
        /// <summary>
        /// 玩家列表
        /// </summary>
        [DefaultValue(null)]
        [JsonName("fl")]
        public List<FriendData> FriendList = default(List<FriendData>);
    }
}
