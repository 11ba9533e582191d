namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 領取在線獎勵的 Command 
    /// </summary>
    [CommandTesting("玩家領取在線獎勵的 Command", CommandSendTo.GameServer, CommandCategory.Reward)]
    public class ReceviedStaticActivityRewardCommand : MWKUserCommand
    {
        /// <summary>
        /// 活動 ID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("aid")]
        public int ActivityID = 0;
    }

    /// <summary>
    /// 領取在線獎勵的結果
    /// </summary>
    public class ReceviedStaticActivityRewardResult : MWKUserResult
    {
        /// <summary>
        /// 更新後的玩家角色資料
        /// </summary>
        [JsonName("eda")]
        [DefaultValue(null)]
        public Actor ActorData = default(Actor);

        /// <summary>
        /// 活動資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("act")]
        public StaticActivityData Actdata = default(StaticActivityData);

        /// <summary>
        /// 獲得道具
        /// </summary>
        [JsonName("ida")]
        [DefaultValue(null)]
        public Item ItemData = default(Item);

        /// <summary>
        /// 獲得龍珠
        /// </summary>
        [DefaultValue(null)]
        [JsonName("cda")]
        public Chip ChipData = default(Chip);

        /// <summary>
        /// 獲得裝備
        /// </summary>
        [DefaultValue(null)]
        [JsonName("eqda")]
        public EquipData Equipdata = default(EquipData);
    }
}
