/*
 * Defines GameServer message pairs for equipment: swapping the item in a role's slot,
 * strengthening an item with a chosen currency, expanding equipment space, unlocking a slot and
 * selling an item. Commands name items by long sequence IDs, and most results return the updated
 * Actor.
 */
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using UtilityLib;


namespace Dravalix.MWKShareLib
{
    #region 玩家相關 Command

    #region 更換裝備
    [CommandTesting("裝備置換的 Command", CommandSendTo.GameServer, CommandCategory.Equip)]
    public class ExchangeEquipCommand : MWKUserCommand
    {
        /// <summary>
        /// Geton is a byte under key "gt". RoleID, ExchangeSlot and ExchangeEquipSeqID pick the
        /// role, the slot and the item to put on.
        /// </summary>
        [JsonName("gt")]
        [DefaultValue(0)]
        public byte Geton = 0;

        //角色編號
        [JsonName("ro")]
        [DefaultValue(0)]
        public int RoleID = 0;

        //欲置換的欄位
        [JsonName("ex")]
        [DefaultValue(0)]
        public int ExchangeSlot = 0;
        
        //欲裝備的裝備編號
        [JsonName("eq")]
        [DefaultValue(0L)]
        public long ExchangeEquipSeqID = 0;
    }
    /// <summary>
    /// Here "ex" holds the removed item's long sequence ID, while in the command "ex" is the int
    /// slot number. The same key means different things in the two classes.
    /// </summary>
    public class ExchangeEquipResult : MWKUserResult
    {
        //角色編號
        [JsonName("ro")]
        [DefaultValue(0)]
        public int RoleID = 0;

        //欄位裝備
        [JsonName("bl")]
        [DefaultValue(null)]
        public List<long> EquipSlotList = null;

        //脫下來的裝備編號
        [JsonName("ex")]
        [DefaultValue(0L)]
        public long TakeOffEquipSeqID = 0;
    }
    #endregion

    #region 裝備強化使用
    /// <summary>
    /// StrenType picks the currency used for strengthening and defaults to StrengType.Gold.
    /// </summary>
    [CommandTesting("裝備強化的 Command", CommandSendTo.GameServer, CommandCategory.Equip)]
    public class EquipStrengCommand : MWKUserCommand
    {
        //欲強化的編號
        [JsonName("se")]
        [DefaultValue(0L)]
        public long EquipSeqID = 0;

        //使用哪種貨幣
        [JsonName("et")]
        [DefaultValue(StrengType.Gold)]
        public StrengType StrenType = StrengType.Gold;
    }
    public class EquipStrengResult : MWKUserResult
    {
        //玩家資料
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        //裝備資料
        [JsonName("eqd")]
        [DefaultValue(null)]
        public EquipData EquipData = null;
    }

    #endregion

    #endregion

    #region 擴充裝備欄、解鎖裝備格、賣裝備
    [CommandTesting("擴充裝備欄容量", CommandSendTo.GameServer, CommandCategory.Equip)]
    public class ExpandEquipSpaceCommand : MWKUserCommand
    {
    }

    public class ExpandEquipSpaceResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;
    }

    /// <summary>
    /// UnlockSlot names the slot to unlock; the result returns only the updated Actor.
    /// </summary>
    [CommandTesting("解鎖裝備格", CommandSendTo.GameServer, CommandCategory.Equip)]
    public class EquipSlotUnlockCommand : MWKUserCommand
    {
        [JsonName("us")]
        [DefaultValue(0)]
        public int UnlockSlot = 0;
    }

    public class EquipSlotUnlockResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;
    }

    [CommandTesting("賣裝備", CommandSendTo.GameServer, CommandCategory.Equip)]
    public class SellEquipCommand : MWKUserCommand
    {
        [JsonName("se")]
        [DefaultValue(0L)]
        public long SellEquipSeqID = 0;
    }

    /// <summary>
    /// Besides the Actor, the result returns the role list, since a sold item may have sat in a
    /// role's slot. It also echoes the sold item's ID under "se".
    /// </summary>
    public class SellEquipResult : MWKUserResult
    {
        [JsonName("ad")]
        [DefaultValue(null)]
        public Actor ActorData = null;

        //角色的裝備格可能有變
        [JsonName("rl")]
        [DefaultValue(null)]
        public List<RoleData> RoleList = null;

        [JsonName("se")]
        [DefaultValue(0L)]
        public long SellEquipSeqID = 0;
    }
    #endregion
}
