namespace Dravalix.MWKShareLib
{
    using JsonFx.Json;

    /// <summary>
    /// 重設回應時間的 Command
    /// </summary>
    [CommandTesting("重設處理時間的 Command", CommandSendTo.LoginServer, CommandCategory.Uncategorized)]
    public class LResetProcessTimeCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// 重設回應時間的結果
    /// </summary>
    public class LResetProcessTimeResult : MWKUserResult
    {
    }
}
