using JsonFx.Json;
using System.ComponentModel;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// 回應開始攻擊結果
    /// </summary>
    public class Action_MonsterStartAttackResult : MWKUserResult
    {
        /// <summary>
        /// 怪物 No
        /// </summary>
        [JsonName("mn")]
        [DefaultValue(0)]
        public int MonsterNo = 0;

        /// <summary>
        /// 怪物攻擊模式
        /// </summary>
        [DefaultValue(0)]
        [JsonName("am")]
        public int AttackMode = 0;
    }
}
