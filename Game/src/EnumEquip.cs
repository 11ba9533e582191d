/// <summary>
/// 装备品质类型
/// </summary>
public enum EquipmentQuality
{
    /// <summary>
    /// 普通品质（C Quality）
    /// </summary>
    C_Quality,
    /// <summary>
    /// 优秀品质（B Quality）
    /// </summary>
    B_Quality,
    /// <summary>
    /// 精良（A Quality）
    /// </summary>
    A_Quality,
    /// <summary>
    /// 史诗（S Quality）
    /// </summary>
    S_Quality,
    C = C_Quality, B = B_Quality, A = A_Quality, S = S_Quality, // short names UIUpgradeEquip uses
}

/// <summary>
/// 装备可激活类型
/// </summary>
public enum EquipType
{
    /// <summary>
    /// 默认不可激活
    /// </summary>
    InActive,
    /// <summary>
    /// 可以佩戴
    /// </summary> 
    CanWear,
}

/// <summary>
/// 装备位置
/// </summary>
public enum EquipmentLocation
{
    /// <summary>
    /// 背包区域
    /// </summary>
    BackpackArea,
    /// <summary>
    /// 强化装备列表区域
    /// </summary>
    EquipListArea,
    /// <summary>
    /// 角色装备区域
    /// </summary>
    PlayerEquipArea,
    /// <summary>
    /// 宝箱展示区域
    /// </summary>
    BoxDisplayArea,
    /// <summary>
    /// 交换装备区域
    /// </summary>
    ExchangeBoxArea,
}

/// <summary>
/// The members are numbered implicitly from 0. Inserting a member shifts every later value.
/// </summary>
public enum EquipmentWearState
{
    /// <summary>
    /// 没有佩戴
    /// </summary>
    NotWear,

    /// <summary>
    /// 已经佩戴
    /// </summary>
    worn,

    /// <summary>
    /// 不可以佩戴
    /// </summary>

    CanNotWear,
    /// <summary>
    /// 激活类型
    /// </summary>
    Initiative,
}

/// <summary>
/// Implicit values start at 0. Append new members rather than inserting them.
/// </summary>
public enum EquipmentBuySellState
{
    /// <summary>
    /// 仅购买
    /// </summary>
    OnlyCanBuy,
    /// <summary>
    /// 仅卖出
    /// </summary>
    OnlyCanSell,
    /// <summary>
    /// 仅查看
    /// </summary>
    OnlyCanLook,
}

/// <summary>
/// 购买装备的价格类型
/// </summary>
public enum EquipPriceType
{
    /// <summary>
    /// 金币
    /// </summary>
    Coin,
    /// <summary>
    /// 钻石
    /// </summary>
    Diammand,
}

/// <summary>
/// 装备类型效果
/// </summary>
public enum EquipEffect
{
    /// <summary>
    /// 没有装备类型  0一个类型都没有
    /// </summary>
    None,

    /// <summary>
    /// 分数加成 1
    /// </summary>
    BonusPoints,

    /// <summary>
    /// 经验加成 2
    /// </summary>
    ExpPoints,

    /// <summary>
    /// 金币加成 3
    /// </summary>
    CoinPoints,

    /// <summary>
    /// 第一次登录赠送好友点 4
    /// </summary>
    FirstLoginSendFriendShip,

    /// <summary>
    /// 首次登录赠送金币
    /// </summary>
    FirstLoginSendCoin,

    /// <summary>
    /// 玩游戏的时候有几率双倍奖励
    /// </summary>
    PlayGameSendDoubleReward,

    /// <summary>
    /// 磁铁暂时没开放  全屏爱心出现
    /// </summary>
    PlayGameSendMagnet,

    /// <summary>
    /// 全力一击加成分数概率   8
    /// </summary>
    AttackValuePoints,
    
    /// <summary>
    /// 全力一击增加普通威力概率
    /// </summary>
    AttackNormalMonsterPoints,
    
    /// <summary>
    /// 全力一击增加大BOSS威力概率
    /// </summary>
    AttackBossPoints,
    // Names the round uses: timed drops, all-bullet damage, normal-monster and boss damage.
    EE_DOUBLE_REWARD = PlayGameSendDoubleReward, EE_MAGNET = PlayGameSendMagnet, EE_IMPROVE_BULLET_DAMAGE = AttackValuePoints,
    MonsterDamage = AttackNormalMonsterPoints, BossDamage = AttackBossPoints,
}
