using System;
namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 領取成就獎勵的 Command
    /// </summary>
    [CommandTesting("玩家領取成就獎勵的 Command", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceivedAchievementRewardCommand : MWKUserCommand
    {
        /// <summary>
        /// 領取的成就類型
        /// </summary>
        public AchievementData.Type ReceivType = AchievementData.Type.SingleScore;
    }

    /// <summary>
    /// 領取成就獎勵的結果
    /// </summary>
    public class ReceivedAchievementRewardResult : MWKUserResult
    {
        /// <summary>
        /// 更新後的玩家 Gem
        /// </summary>
        [JsonName("age")]
        [DefaultValue(0)]
        public int ActorGem = 0;
    }
}
