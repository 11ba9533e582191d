using JsonFx.Json;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 玩家死亡通知的結果
    /// </summary>
    public class Action_PlayerDeadResult : MWKUserResult
    {
        /// <summary>
        /// 死亡的玩家 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("dp")]
        public int DeadPlayerPID = 0;
    }
}
