 
/*
 * Bundles one equipment entry's data (quality, wear state, sale price, display text, location and
 * layer IDs) as public fields with no behavior of their own.
 */
using System.Runtime.CompilerServices;

/// <summary>
/// Has no constructor, so reference fields start as null and numeric fields start at zero until a
/// caller assigns them.
/// </summary>
public class EquipmentCoreData
{
    /// 品质
    public EquipmentQuality mQuality;

    /// 穿戴状态
    public EquipmentWearState mWearState;

    /// 龙窝ID
    public int mRoleEquipNestID;

    /// 出售价格类型
    public EquipPriceType mSellEquipPriceType;

    /// 出售价格
    public int mEquipmentSellPrice;

    /// 装备表里的名字
    public string mEquipmentName;

    /// 装备表里的描述
    public string mEquipEffectInstructions;

    /// 像关联的剧情
    public string mEquipStoryInstructions;

    /// 图集名
    public string mEquitAtlasName;

    /// 装备位置
    public EquipmentLocation mLocation;
    
    public EquipData mEquipData;

    /// 装备层级框ID(层级框数据库ID,最高层级框,次高层级框...)
    public int mLayerBoxId;                                       
                                                                   
    /// 装备层级ID(层级数据库ID,层级1,层级2,层级3...)             
    public int mLayerId;                                          

    public float mEquipedIncrease;

    public EquipEffect mEquipEffect;
    public int mExcleRowID;
}
