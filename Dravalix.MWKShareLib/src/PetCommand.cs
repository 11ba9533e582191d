/*
 * Declares the pet message pairs sent to the game server. Each command derives from
 * MWKUserCommand, is tagged with CommandTesting for GameServer under the Pet category, and holds
 * the request fields. The result class with the same stem derives from MWKUserResult and holds the
 * reply. JsonFx reads and writes each field under the short key in its JsonName, so those keys,
 * not the field names, are the wire format both ends must share. Each DefaultValue matches its
 * field's initializer, so the two must be changed together.
 */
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

    #region 寵物的購買、升級、使用、解鎖、取消
    [CommandTesting("購買寵物", CommandSendTo.GameServer, CommandCategory.Pet)]
    public class BuyPetCommand : MWKUserCommand
    {
        /// <summary>
        /// The four other pet commands that take a pet, including PetLevelRewardCommand, send its
        /// ID under this same key "pi".
        /// </summary>
        [JsonName("pi")]
        [DefaultValue(0)]
        public int PetID = 0;
    }

    public class BuyPetResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        [JsonName("pd")]
        [DefaultValue(null)]
        public PetData Pet = null;
    }

    [CommandTesting("寵物升級", CommandSendTo.GameServer, CommandCategory.Pet)]
    public class PetLevelUPCommand : MWKUserCommand
    {
        [JsonName("pi")]
        [DefaultValue(0)]
        public int PetID = 0;
    }

    /// <summary>
    /// The misspelled NowMonwy is only the C# name; the JSON key is "nm", so renaming the field
    /// leaves the wire format unchanged.
    /// </summary>
    public class PetLevelUPResult : MWKUserResult
    {
        //升級後的金幣
        [JsonName("nm")]
        [DefaultValue(0L)]
        public long NowMonwy = 0;

        [JsonName("pd")]
        [DefaultValue(null)]
        public PetData Pet = null;
    }

    [CommandTesting("更換使用的寵物", CommandSendTo.GameServer, CommandCategory.Pet)]
    public class ChangeUsePetCommand : MWKUserCommand
    {
        [JsonName("pi")]
        [DefaultValue(0)]
        public int PetID = 0;
    }

    /// <summary>
    /// Declares no fields of its own; the reply carries only what MWKUserResult holds.
    /// </summary>
    public class ChangeUsePetResult : MWKUserResult
    {
    }

    [CommandTesting("解鎖寵物", CommandSendTo.GameServer, CommandCategory.Pet)]
    public class UnlockPetCommand : MWKUserCommand
    {
        [JsonName("pi")]
        [DefaultValue(0)]
        public int PetID = 0;
    }

    public class UnlockPetResult : MWKUserResult
    {
        //解鎖後剩下的碎片
        [JsonName("cd")]
        [DefaultValue(null)]
        public Chip UnlockChipData = null;

        [JsonName("puf")]
        [DefaultValue(null)]
        public IntFlag PetUnlockFlags = null;
    }

    //不使用寵物
    [CommandTesting("取消使用寵物", CommandSendTo.GameServer, CommandCategory.Pet)]
    public class CancelPetCommand : MWKUserCommand
    {
    }

    /// <summary>
    /// Like its command, it adds nothing to the base type.
    /// </summary>
    public class CancelPetResult : MWKUserResult
    {
    }
    #endregion
}
