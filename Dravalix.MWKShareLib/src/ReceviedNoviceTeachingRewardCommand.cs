namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 領取新手指導獎勵的 Command
    /// </summary>
    [CommandTesting("玩家領取每日獎勵的 Command", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceviedNoviceTeachingRewardCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// 領取新手指導獎勵的結果
    /// </summary>
    public class ReceviedNoviceTeachingRewardResult : MWKUserResult
    {
        /// <summary>
        /// 更新後的玩家 Gold
        /// </summary>
        [JsonName("ag")]
        [DefaultValue(0l)]
        public long ActorGold = 0L;
    }
}
