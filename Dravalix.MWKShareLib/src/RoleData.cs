using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

/// <summary>
/// 角色資料: one role the actor owns.
/// </summary>
[Serializable]
public class RoleData
{
    //角色的企劃 ID
    [JsonName("cdi")]
    [DefaultValue(0)]
    public int ConstDataID = 0;

    //角色等級
    [JsonName("lv")]
    [DefaultValue((short)1)]
    public short Level = 1;

    //滿級獎勵是否已領取
    [JsonName("lr")]
    [DefaultValue(eRewardFlag.NOT_REWARD)]
    public eRewardFlag LevelReward = eRewardFlag.NOT_REWARD;

    //裝備欄位上的裝備序號, 0 為空
    [JsonName("esl")]
    [DefaultValue(null)]
    public List<long> EquipSlotList = null;
}

/// <summary>
/// 寵物資料: one pet the actor owns.
/// </summary>
[Serializable]
public class PetData
{
    //寵物的企劃 ID
    [JsonName("cdi")]
    [DefaultValue(0)]
    public int ConstDataID = 0;

    //寵物等級
    [JsonName("lv")]
    [DefaultValue((short)1)]
    public short Level = 1;

    //滿級獎勵是否已領取
    [JsonName("lr")]
    [DefaultValue(eRewardFlag.NOT_REWARD)]
    public eRewardFlag LevelReward = eRewardFlag.NOT_REWARD;
}

/// <summary>
/// 滿級獎勵的領取狀態
/// </summary>
public enum eRewardFlag
{
    NOT_REWARD = 0,
    REWARDED = 1,
}

/// <summary>
/// 道具: an item kind and how many the actor holds.
/// </summary>
[Serializable]
public class Item
{
    [JsonName("ii")]
    [DefaultValue(0)]
    public int ItemID = 0;

    [JsonName("c")]
    [DefaultValue((short)0)]
    public short Count = 0;
}

/// <summary>
/// 碎片: a chip kind and how many the actor holds.
/// </summary>
[Serializable]
public class Chip
{
    [JsonName("ci")]
    [DefaultValue(0)]
    public int ChipID = 0;

    [JsonName("c")]
    [DefaultValue((short)0)]
    public short Count = 0;
}

/// <summary>
/// 裝備: one piece of equipment the actor owns.
/// </summary>
[Serializable]
public class EquipData
{
    //裝備序號
    [JsonName("sid")]
    [DefaultValue(0L)]
    public long SeqID = 0;

    //擁有者
    [JsonName("pid")]
    [DefaultValue(0)]
    public int OwnerPID = 0;

    //裝備的企劃 ID (EQUIP_ITEM_SETTING)
    [JsonName("eno")]
    [DefaultValue(0)]
    public int EquipNo = 0;

    //強化等級, 1 為未強化
    [JsonName("elv")]
    [DefaultValue((short)1)]
    public short EquipLevel = 1;
}
