namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;
    using System.Collections.Generic;

    /// <summary>
    /// 計算獎勵的 Command
    /// </summary>
    [CommandTesting("遊戲結算的 Command", CommandSendTo.GameServer, CommandCategory.Battle)]
    public class BattleCalculateScoreCommand : MWKUserCommand
    {
        /// <summary>
        /// 遊戲分數
        /// </summary>
        [JsonName("sc")]
        [DefaultValue(0)]
        public int Score = 0;

        /// <summary>
        /// 玩家的遊戲 EXP
        /// </summary>
        [JsonName("ex")]
        [DefaultValue(0)]
        public int Exp = 0;

        /// <summary>
        /// 玩家的遊戲 Gold
        /// </summary>
        [JsonName("gd")]
        [DefaultValue(0)]
        public int Gold = 0;

        /// <summary>
        /// 觸發幸運球的次數
        /// </summary>
        [DefaultValue(0)]
        [JsonName("lkc")]
        public int LuckyCount = 0;

        /// <summary>
        /// 達到 SSS 星星的次數
        /// </summary>
        [JsonName("sss")]
        [DefaultValue(0)]
        public int SSSCount = 0;

        /// <summary>
        /// 打死 Boss 的次數
        /// </summary>
        [DefaultValue(0)]
        [JsonName("kbc")]
        public int KillBossCount = 0;

        /// <summary>
        /// 獲得龍珠列表
        /// </summary>
        [JsonName("cl")]
        [DefaultValue(null)]
        public List<Chip> ChipList = default(List<Chip>);
    }

    /// <summary>
    /// 計算獎勵的結果
    /// </summary>
    public class BattleCalculateScoreResult : MWKUserResult
    {
        /// <summary>
        /// 更新後的玩家角色資料
        /// </summary>
        [DefaultValue(null)]
        [JsonName("ad")]
        public Actor ActorData = default(Actor);

        /// <summary>
        /// 獲得龍珠列表
        /// </summary>
        [JsonName("cl")]
        [DefaultValue(null)]
        public List<Chip> ChipList = default(List<Chip>);

        /// <summary>
        /// 獲得裝備碎片
        /// </summary>
        [DefaultValue((byte)0)]
        [JsonName("ep")]
        public byte EquipPiece = 0;

        /// <summary>
        /// 達成的活動
        /// </summary>
        [JsonName("sat")]
        [DefaultValue(null)]
        public StaticActivityData StaticAct = default(StaticActivityData);

        /// <summary>
        /// 獲得的友情點數
        /// </summary>
        [JsonName("fp")]
        [DefaultValue(0)]
        public int FPoint = 0;
    }
}
