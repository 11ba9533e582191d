using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;


namespace Dravalix.MWKShareLib
{
    #region 寵物相關Command
    //玩家領取寵物滿級獎勵的Command
    [CommandTesting("玩家領取寵物滿級獎勵的 Command", CommandSendTo.GameServer, CommandCategory.Pet)]
    public class PetLevelRewardCommand : MWKUserCommand
    {
        //寵物的 ID
        [JsonName("pi")]
        [DefaultValue(0)]
        public int PetID = 0;
    }

    //回傳玩家領取寵物滿級獎勵的Command
    public class PetLevelRewardResult : MWKUserResult
    {
        //寵物
        [JsonName("pd")]
        [DefaultValue(null)]
        public PetData Pet = null;

        //滿級獎勵
        [JsonName("eqd")]
        [DefaultValue(null)]
        public EquipData EquipData = null;
    }
    #endregion
}
