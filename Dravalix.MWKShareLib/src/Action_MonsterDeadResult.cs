using JsonFx.Json;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 怪物死亡通知的結果
    /// </summary>
    public class Action_MonsterDeadResult : MWKUserResult
    {
        /// <summary>
        /// 怪物 No
        /// </summary>
        [DefaultValue(0)]
        [JsonName("mo")]
        public int MonsterNo = 0;
    }
}
