using JsonFx.Json;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 玩家觸發道具結果
    /// </summary>
    public class Action_PlayerItemEventResult : MWKUserResult
    {
        /// <summary>
        /// 觸發道具的玩家 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("pp")]
        public int PlayerPID = 0;

        /// <summary>
        /// 道具 no
        /// </summary>
        [DefaultValue(0)]
        [JsonName("no")]
        public int ItemNo = 0;
    }
}
