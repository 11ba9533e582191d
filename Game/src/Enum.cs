/// <summary>
/// These values are probably exchanged with the server, so keep the numbers fixed.
/// </summary>
public enum RoleType
{
    None        = 0,
    Warriors    = 1,
    Princess    = 2,
    Prince      = 3,
    Master      = 4,
    Inventor    = 5,
    Mermaid     = 6,
}

/// <summary>
/// count is one past the last style and can be used to size arrays or loop over styles. Append new
/// styles before it.
/// </summary>
public enum MailStyle
{
    Announcement    = 0,
    Friend          = 1,
    System          = 2,
    FriendInvite    = 3,
    count,
    // Other names the mail screens use for the same styles; All (no tab) is UIMail's start value.
    Sale = Announcement, NoticeMail = Announcement, FriendMessage = Friend, FriendMail = Friend,
    SystemMail = System, InviteMail = FriendInvite, All = -1,
}

public enum AssistFriendType
{
    SystemAssist    = 0,
    Friend          = 1,
    Empty           = 2,
    // Names the round and select screens use: a paid friend cheers up and adds exp and coin.
    SYSTEM = SystemAssist, NORMAL = Friend, NO_ONE = Empty, CHEARUP = Friend, AddScoreExpCoin = Friend,
}

/// <summary>
/// IDs are row IDs in VARIABLE_FLOAT, table 2, and are read through GetFloatValue.
/// </summary>
public enum ENUM_VARIABLE_FLOAT
{
    TestVariableF= 1,         //测试数据的浮点类型
}

/// <summary>
/// IDs are row IDs in VARIABLE_INTEGER, table 1, and are read through GetIntValue. They must keep
/// matching the table. 19 and 99 are not used.
/// </summary>
public enum ENUM_VARIABLE_INTEGER
{
    EnergyPointMax                     = 1,//#定义 体力上限
    RecoveryEP_0                       = 2,//#定义 15秒恢复一点体力
    RecoveryEP_1                       = 3,//#定义 30秒恢复一点体力
    RecoveryEP_2                       = 4,//#定义 60秒恢复一点体力
    RecoveryEP_3                       = 5,//#定义 120秒恢复一点体力
    RecoveryEP_4                       = 6,//#定义 240秒恢复一点体力
    ReliveMax                          = 7,//#定义 最大复活数
    ReliveCostType_1                   = 8,//#定义 花钱复活类型1
    ReliveCostNumber_1                 = 9,//#定义 花钱复活数量1
    ReliveCostType_2                   = 10,//#定义 花钱复活类型2
    ReliveCostNumber_2                 = 11,//#定义 花钱复活数量2
    ReliveCostType_3                   = 12,//#定义 花钱复活类型3
    ReliveCostNumber_3                 = 13,//#定义 花钱复活数量3
    GiveEP                             = 14,//#定义 赠送体力数量
    DontGetEP                          = 15,//#你今天送过了 体力赠送时
    RecoveryMail                       = 16,//#定义 一次性恢复所有体力道具的ID号
    FriendRecommend                    = 17,//#定义 友情指数选取的人数
    FriendUseCoolDown                  = 18,//#定义 使用关系能量冷却时间
    /// <summary>
    /// ID 19 has no entry, so these numbers are not contiguous.
    /// </summary>
    FriendUseSecondCost                = 20,//#定义 第二次以后使用关系能量消耗
    FriendUseCumulative                = 21,//#定义 连续使用关系能量红利
    FriendPoint                        = 22,//#定义 友情点-增加满格值
    FriendSlotRefCostType              = 23,//#定义 下次好友刷新消耗类型
    FriendSlotRefCostNumber            = 24,//#定义 每日友情点上限
    RefreshNumber_VIP1                 = 25,//#定义 VIP1
    RefreshNumber_VIP2                 = 26,//#定义 VIP2
    RefreshNumber_VIP3                 = 27,//#定义 VIP3
    FriendPointReceive                 = 28,//#定义 单次应援收到友情点
    ReceiveLimit                       = 29,//#定义 每天领取上限
    FriendPointComplex                 = 30,//#定义 单次干柴烈火收到友情点
    ComplexLimit                       = 31,//#定义 每天收到上限
    FriendPointAdd                     = 32,//#定义 点击友情点
    AddLimit                           = 33,//#定义 每天领取上限
    FriendConsumeDiamond               = 34,//#定义 消耗钻石-升级数值
    FriendAddNum                       = 35,//#定义 友情点每1点增加奖励
    FriendBasicNum                     = 36,//#定义 友情点每1点增加奖励
    ChangeGolden                       = 37,//#定义 转蛋器金币消耗翻倍值
    /// <summary>
    /// Per the note, this doubling value applies from the eleventh consecutive use onward.
    /// </summary>
    ChangeGoldenContinuous             = 38,//#定义 转蛋器金币消耗翻倍值(连续第11次之后)

    /// <summary>
    /// 恢复体力默认时间
    /// </summary>
    RecoveryEnergyTime                 = 39,//#定义 恢复体力默认时间
    /// <summary>
    /// The cost differs from two-player mode (46), so pick the member that matches the mode.
    /// </summary>
    PlayCostEnergy                     = 40,//#定义 玩一次消耗体力单人模式下
    /// <summary>
    /// 转蛋机转一次消耗体力
    /// </summary>
    ChangeEnergy                       = 41,//#定义 转蛋机转一次消耗体力
    GiveFriendPointTime                = 42,//#定义 赠送友情点冷却时间
    WaitFriendRespond                  = 43,//#定义 等待好友回应时间,单位（秒）
    RefreshNumber_VIP4                 = 44,//#定义 VIP4
    SceneNumber                        = 45,//#定义 场景数量
    PlayCostEnergy_2Players            = 46,//#定义 玩一次消耗体力双人模式下
    /// <summary>
    /// Score thresholds run SSS, S, A, B, C. Grading logic elsewhere depends on these IDs being in
    /// that order.
    /// </summary>
    Evaluation_SSS                     = 47,//#定义 节后勋章：SSS的分数
    Evaluation_S                       = 48,//#定义 节后勋章：S的分数
    Evaluation_A                       = 49,//#定义 节后勋章：A的分数
    Evaluation_B                       = 50,//#定义 节后勋章：B的分数
    Evaluation_C                       = 51,//#定义 节后勋章：C的分数
    TotalScore_Stage1                  = 52,//#定义 关卡1总分
    TotalScore_Stage2                  = 53,//#定义 关卡2总分
    TotalScore_Stage3                  = 54,//#定义 关卡3总分
    TotalScore_Stage4                  = 55,//#定义 关卡4总分
    TotalScore_Stage5                  = 56,//#定义 关卡5总分
    TotalScore_Stage6                  = 57,//#定义 关卡6总分
    TotalScore_Stage7                  = 58,//#定义 关卡7总分
    TotalScore_Stage8                  = 59,//#定义 关卡8总分
    TotalScore_Stage9                  = 60,//#定义 关卡9总分
    TotalScore_Stage10                 = 61,//#定义 关卡10总分
    TotalScore_Stage11                 = 62,//#定义 关卡11总分
    TotalScore_Stage12                 = 63,//#定义 关卡12总分
    TotalScore_Stage13                 = 64,//#定义 关卡13总分
    TotalScore_Stage14                 = 65,//#定义 关卡14总分
    TotalScore_Stage15                 = 66,//#定义 关卡15总分
    TotalScore_Stage16                 = 67,//#定义 关卡16总分
    TotalScore_Stage17                 = 68,//#定义 关卡17总分
    TotalScore_Stage18                 = 69,//#定义 关卡18总分
    TotalScore_Stage19                 = 70,//#定义 关卡19总分
    TotalScore_Stage20                 = 71,//#定义 关卡20总分
    TotalScore_Stage21                 = 72,//#定义 关卡21总分
    TotalScore_Stage22                 = 73,//#定义 关卡22总分
    TotalScore_Stage23                 = 74,//#定义 关卡23总分
    TotalScore_Stage24                 = 75,//#定义 关卡24总分
    FirstCreatGift_Gold                = 76,//#定义 新号创建完毕赠送金币的数量
    FirstCreatGift_Diamond             = 77,//#定义 新号创建完毕赠送钻石的数量
    FirstCreatGift_Friend              = 78,//#定义 新号创建完毕赠送友情点的数量
    GetShipStage1_Score                = 79,//#定义 雷芳的饰物分数
    GetShipStage2_Score                = 80,//#定义 清的饰物分数
    GetShipStage3_Score                = 81,//#定义 亚迪科尔贝特的饰物分数
    GetShipStage4_Score                = 82,//#定义 迪的饰物分数
    GetShipStage5_Score                = 83,//#定义 夏拉的饰物分数
    GetShipStage6_Score                = 84,//#定义 蒂迪恩的饰物分数
    /// <summary>
    /// Per the notes, the probabilities are out of 10000, so 250 means 2.5%.
    /// </summary>
    GetShipStage1_Probability          = 85,//#定义 雷芳的饰物概率万分之
    GetShipStage2_Probability          = 86,//#定义 清的饰物概率万分之
    GetShipStage3_Probability          = 87,//#定义 亚迪科尔贝特的饰物概率万分之
    GetShipStage4_Probability          = 88,//#定义 迪的饰物概率万分之
    GetShipStage5_Probability          = 89,//#定义 夏拉的饰物概率万分之
    GetShipStage6_Probability          = 90,//#定义 蒂迪恩饰物概率万分之
    GetShipStage7_Probability          = 91,//#定义 达芬奇饰物概率万分之
    EquipSpaceLimit                    = 92,//#定义 初始装备背包容量上限
    EquipLevelLimit                    = 93,//#定义 装备强化等级上限
    EquipColumnLimit                   = 94,//#定义 装备栏位上限
    PrayValueLimit                     = 95,//#定义 祈愿值的上限
    AttackBoxCount                     = 96,//#定义 宝箱装备攻击出现的次数
    /// <summary>
    /// Per the note, a score below this threshold awards friend points.
    /// </summary>
    PlayGetFriendValues                = 97,//#定义 玩家玩这局的分数低于这个数就会获得友情点(原来没有这个需求为了不用修改到之前的程序)
    NoviceTeachingReward               = 98,//#定义 新手教学奖励的金币数
    /// <summary>
    /// ID 98 is followed by 100, so 99 is skipped.
    /// </summary>
    GetExpPerSecond                    = 100,  //#定义 挂机每秒的经验，服务器下发每秒的经验由服务器推送给每个玩家
    TIME_CAN_SEND_FP                   = 101,//#定义 gift to the same friend again only after this many minutes (FriendItem)
    GIVE_FRIEND_POINT                  = 102,//#定义 friend points one gift gives (FriendItem)
    GEM_COST_FRIEND_SPACE              = 103,//#定义 gems for one friend-space purchase (UIFriendList)
    FRIENDS_SPACE_ADD_NUMBER           = 104,//#定义 friend spaces one purchase adds (UIFriendList)
    LOTTERY_FRIENDSHIP_ONECE           = 105,//#定义 friend points per lottery spin (UIGambling)
    EVI_TEAM_FRIENG_MAX_COUNT          = 106,//#定义 most repeat assists the gem price counts (UISelectFriendItem)
    EquipSpaceMax                      = 300,//#定义 the most equipment-bag space that can be bought (UIEquip)
    ENUM_VARIABLE_INTEGER_60           = EquipSpaceMax,//UIEquip's name for the equipment-space cap
}

/// <summary>
/// Lock is separate from Empty, so a slot must be unlocked before it can hold equipment.
/// </summary>
public enum RoleWearEquipSlotStatus
{
    Empty = 0,
    HasEquip = 1,
    Lock = 2,
    Equip = HasEquip,
}
