namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 復活的 Command
    /// </summary>
    [CommandTesting("同頻時玩家要求復活的 Command", CommandSendTo.GameServer, CommandCategory.Battle)]
    public class BattleReviveCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// 復活的結果
    /// </summary>
    public class BattleReviveResult : MWKUserResult
    {
        /// <summary>
        /// 更新後的玩家角色資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("ad")]
        public Actor ActorData = default(Actor);

        /// <summary>
        /// 是否為第一次使用寶石復活
        /// </summary>
        [JsonName("frbg")]
        [DefaultValue(false)]
        public bool FirstReliveByGem = false;
    }
}
