namespace Dravalix.MWKShareLib
{
    using System.ComponentModel;
    using JsonFx.Json;

    /// <summary>
    /// 遊戲完成的結果
    /// </summary>
    public class Action_GameOverResult : MWKUserResult
    {
        /// <summary>
        /// 遊戲撈到的分數
        /// </summary>
        [JsonName("sc")]
        [DefaultValue(0)]
        public int Score = 0;

        /// <summary>
        /// EXP
        /// </summary>
        [DefaultValue(0)]
        [JsonName("ex")]
        public int Exp = 0;

        /// <summary>
        /// Gold
        /// </summary>
        [JsonName("gd")]
        [DefaultValue(0)]
        public int Gold = 0;
    }
}
