/*
 * Declares the role message pairs and one lucky-bag purchase pair, built like the pet messages.
 * Each pair is a command that derives from MWKUserCommand and is tagged with CommandTesting for
 * GameServer, and a result that derives from MWKUserResult. Every command here is in the Role
 * category except BuyEquipLuckyBagCommand, which is filed under Equip. Fields travel under their
 * JsonName keys: "rd" carries RoleData and "ad" the Actor in each result that has them.
 */
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;


namespace Dravalix.MWKShareLib
{
    #region 角色相關Command
    //玩家領取角色滿級獎勵的Command
    [CommandTesting("玩家領取角色滿級獎勵的 Command", CommandSendTo.GameServer, CommandCategory.Role)]
    public class RoleLevelRewardCommand : MWKUserCommand
    {
        //角色的 ID
        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;
    }

    //回傳玩家領取角色滿級獎勵的Command
    public class RoleLevelRewardResult : MWKUserResult
    {
        //角色
        [JsonName("rd")]
        [DefaultValue(null)]
        public RoleData Role = null;

        //滿級獎勵
        [JsonName("eqd")]
        [DefaultValue(null)]
        public EquipData EquipData = null;
    }
    #endregion
    #region 神器福袋相關Command
    //玩家購買神器福袋的Command
    [CommandTesting("購買裝備福袋的 Command", CommandSendTo.GameServer, CommandCategory.Equip)]
    public class BuyEquipLuckyBagCommand : MWKUserCommand
    {
        //神器福袋的編號
        [JsonName("lu")]
        [DefaultValue(0)]
        public int LuckyBagID = 0;
    }

    //回傳玩家購買神器福袋的Command
    public class BuyEquipLuckyBagResult : MWKUserResult
    {
        //玩家資料，要更新貨幣資料
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        //獲得的物品種類
        [JsonName("it")]
        [DefaultValue((byte)0)]
        public byte ItemType = 0;

        //獲得物品編號
        [JsonName("ii")]
        [DefaultValue(0)]
        public int ItemID = 0;

        //獲得物品的數量
        [JsonName("ic")]
        [DefaultValue((short)0)]
        public short ItemCount = 0;

        //獲得裝備的編號
        [JsonName("es")]
        [DefaultValue(0L)]
        public long EquipSeqID = 0;
    }
    #endregion

    #region 角色的購買、升級、使用、解鎖
    [CommandTesting("購買角色", CommandSendTo.GameServer, CommandCategory.Role)]
    public class BuyRoleCommand : MWKUserCommand
    {
        /// <summary>
        /// Each role command in this file sends the role's ID under "ri", while
        /// ExchangeEquipCommand uses "ro" for its role ID, so the keys are not interchangeable
        /// between the two families.
        /// </summary>
        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;
    }

    public class BuyRoleResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        [JsonName("rd")]
        [DefaultValue(null)]
        public RoleData Role = null;
    }

    [CommandTesting("角色升級", CommandSendTo.GameServer, CommandCategory.Role)]
    public class RoleLevelUPCommand : MWKUserCommand
    {
        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;
    }

    /// <summary>
    /// Mirrors PetLevelUPResult, with "nm" and the updated record, and adds an optional change to
    /// EquipInUseSpace.
    /// </summary>
    public class RoleLevelUPResult : MWKUserResult
    {
        //升級後的金幣
        [JsonName("nm")]
        [DefaultValue(0L)]
        public long NowMonwy = 0;

        [JsonName("rd")]
        [DefaultValue(null)]
        public RoleData Role = null;

        //1: EquipInUseSpace 有更新
        [JsonName("iu")]
        [DefaultValue((byte)0)]
        public byte IsUpdateEquipInUseSpace = 0;

        /// <summary>
        /// This value is meaningful only when IsUpdateEquipInUseSpace is 1; otherwise it stays at
        /// its default 0, which does not stand for a real space count. As a byte it holds 0 to 255.
        /// </summary>
        [JsonName("eis")]
        [DefaultValue((byte)0)]
        public byte EquipInUseSpace = 0;
    }

    [CommandTesting("更換使用的角色", CommandSendTo.GameServer, CommandCategory.Role)]
    public class ChangeUseRoleCommand : MWKUserCommand
    {
        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;
    }

    /// <summary>
    /// Declares no fields of its own.
    /// </summary>
    public class ChangeUseRoleResult : MWKUserResult
    {
    }

    [CommandTesting("解鎖角色", CommandSendTo.GameServer, CommandCategory.Role)]
    public class UnlockRoleCommand : MWKUserCommand
    {
        [JsonName("ri")]
        [DefaultValue(0)]
        public int RoleID = 0;
    }

    public class UnlockRoleResult : MWKUserResult
    {
        //解鎖後剩下的碎片
        [JsonName("cd")]
        [DefaultValue(null)]
        public Chip UnlockChipData = null;

        /// <summary>
        /// Uses key "ruf", whereas UnlockPetResult sends its pet flags under "puf".
        /// </summary>
        [JsonName("ruf")]
        [DefaultValue(null)]
        public IntFlag RoleUnlockFlags = null;
    }
    #endregion
}
