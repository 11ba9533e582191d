namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 定時更新的 Command
    /// </summary>
    [CommandTesting("玩家定時要求更新例行資訊 Command", CommandSendTo.GameServer, CommandCategory.Uncategorized)]
    public class RoutineJobCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// 定時更新的結果
    /// </summary>
    public class RoutineJobResult : MWKUserResult
    {
        /// <summary>
        /// 公告列表
        /// </summary>
        [DefaultValue(null)]
        [JsonName("bl")]
        public System.Collections.Generic.List<string> BroadcastList = new System.Collections.Generic.List<string>();
    }
}
