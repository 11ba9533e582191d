using JsonFx.Json;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 玩家的同頻結束結果
    /// </summary>
    public class Action_PlayerGameOverResult : MWKUserResult
    {
        /// <summary>
        /// 結束的玩家 PID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("go")]
        public int GameOverPlayerPID = 0;
    }
}
