using JsonFx.Json;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 玩家復活通知的結果
    /// </summary>
    public class Action_PlayerReviveResult : MWKUserResult
    {
        /// <summary>
        /// 復活的玩家 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("rp")]
        public int RevivePlayerPID = 0;
    }
}
