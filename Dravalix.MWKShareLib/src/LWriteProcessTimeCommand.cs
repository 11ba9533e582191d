using System;
namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 紀錄回應時間的 Command
    /// </summary>
    [CommandTesting("記錄處理時間的 Command", CommandSendTo.LoginServer, CommandCategory.Uncategorized)]
    public class LWriteProcessTimeCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// 紀錄回應時間的結果
    /// </summary>
    public class LWriteProcessTimeResult : MWKUserResult
    {
        /// <summary>
        /// 紀錄前一次處理的時間
        /// </summary>
        [JsonName("pt")]
        [DefaultValue(typeof(TimeSpan))]
        public TimeSpan ProcessTime = TimeSpan.Zero;
    }
}
