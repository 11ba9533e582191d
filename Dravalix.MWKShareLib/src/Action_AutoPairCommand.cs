namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 配對的 Command
    /// </summary>
    [CommandTesting("隨機配對", CommandSendTo.ActionServer, CommandCategory.Battle)]
    public class Action_AutoPairCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// 配對的結果
    /// </summary>
    public class Action_AutoPairResult : MWKUserResult
    {
        /// <summary>
        /// 目標資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("td")]
        public FriendData TargetData = default(FriendData);
    }
}
