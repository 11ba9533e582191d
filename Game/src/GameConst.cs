/// <summary>
/// Plain data classes, one shape per configuration table, each made only of public fields with no
/// behaviour. Throughout, the n_, f_ and s_ prefixes match the field types int, float and string,
/// and each class begins with an int n_ID. AchievementManager reads ACHIEVEMENT_SETTING rows
/// through ConstDataHelp.GetDatas and matches them against player records. Unset fields keep the
/// language defaults: 0 for numbers and null for strings. Several classes repeat a fixed group of
/// fields per level or slot instead of using arrays, so the class shape fixes the counts.
/// ROLE_SETTING, for instance, has one ATK and NEED pair for each of levels 1 through 50.
/// </summary>
public class ROLE_SETTING
{
	public int n_ID;
	public int n_OpenClose;
	public int n_JOB;
	public int n_NAME;
	public int n_MOUNT;
	public int n_DREAM;
	public int n_FEATURE;
	public int n_SKILL1;
	public int n_SKILL2;
	public int n_HIGH_LV;
	public int n_STAR;
	public int n_EQUIP_REWARD;
	public int n_CHIP_ID;
	public int n_CHIP_UNLOCK;
	public int n_NEEDCHIP_2STAR;
	public int n_NEEDCHIP_3STAR;
	public int n_NEEDCHIP_4STAR;
	public int n_NEEDCHIP_5STAR;
	public int n_SPECIAL;
	public int n_GOLDEN_SELL;
	public int n_DIAMOND_SELL;
	public int n_LV1_ATK;
	public int n_LV1_NEED;
	public int n_LV2_ATK;
	public int n_LV2_NEED;
	public int n_LV3_ATK;
	public int n_LV3_NEED;
	public int n_LV4_ATK;
	public int n_LV4_NEED;
	public int n_LV5_ATK;
	public int n_LV5_NEED;
	public int n_LV6_ATK;
	public int n_LV6_NEED;
	public int n_LV7_ATK;
	public int n_LV7_NEED;
	public int n_LV8_ATK;
	public int n_LV8_NEED;
	public int n_LV9_ATK;
	public int n_LV9_NEED;
	public int n_LV10_ATK;
	public int n_LV10_NEED;
	public int n_LV11_ATK;
	public int n_LV11_NEED;
	public int n_LV12_ATK;
	public int n_LV12_NEED;
	public int n_LV13_ATK;
	public int n_LV13_NEED;
	public int n_LV14_ATK;
	public int n_LV14_NEED;
	public int n_LV15_ATK;
	public int n_LV15_NEED;
	public int n_LV16_ATK;
	public int n_LV16_NEED;
	public int n_LV17_ATK;
	public int n_LV17_NEED;
	public int n_LV18_ATK;
	public int n_LV18_NEED;
	public int n_LV19_ATK;
	public int n_LV19_NEED;
	public int n_LV20_ATK;
	public int n_LV20_NEED;
	public int n_LV21_ATK;
	public int n_LV21_NEED;
	public int n_LV22_ATK;
	public int n_LV22_NEED;
	public int n_LV23_ATK;
	public int n_LV23_NEED;
	public int n_LV24_ATK;
	public int n_LV24_NEED;
	public int n_LV25_ATK;
	public int n_LV25_NEED;
	public int n_LV26_ATK;
	public int n_LV26_NEED;
	public int n_LV27_ATK;
	public int n_LV27_NEED;
	public int n_LV28_ATK;
	public int n_LV28_NEED;
	public int n_LV29_ATK;
	public int n_LV29_NEED;
	public int n_LV30_ATK;
	public int n_LV30_NEED;
	public int n_LV31_ATK;
	public int n_LV31_NEED;
	public int n_LV32_ATK;
	public int n_LV32_NEED;
	public int n_LV33_ATK;
	public int n_LV33_NEED;
	public int n_LV34_ATK;
	public int n_LV34_NEED;
	public int n_LV35_ATK;
	public int n_LV35_NEED;
	public int n_LV36_ATK;
	public int n_LV36_NEED;
	public int n_LV37_ATK;
	public int n_LV37_NEED;
	public int n_LV38_ATK;
	public int n_LV38_NEED;
	public int n_LV39_ATK;
	public int n_LV39_NEED;
	public int n_LV40_ATK;
	public int n_LV40_NEED;
	public int n_LV41_ATK;
	public int n_LV41_NEED;
	public int n_LV42_ATK;
	public int n_LV42_NEED;
	public int n_LV43_ATK;
	public int n_LV43_NEED;
	public int n_LV44_ATK;
	public int n_LV44_NEED;
	public int n_LV45_ATK;
	public int n_LV45_NEED;
	public int n_LV46_ATK;
	public int n_LV46_NEED;
	public int n_LV47_ATK;
	public int n_LV47_NEED;
	public int n_LV48_ATK;
	public int n_LV48_NEED;
	public int n_LV49_ATK;
	public int n_LV49_NEED;
	public int n_LV50_ATK;
	/// <summary>
	/// Level 50 is the last ATK/NEED pair; the class has no field for any higher level.
	/// </summary>
	public int n_LV50_NEED;
}

/// <summary>
/// Each row pairs an n_LOGIN_DAY value with gold, energy and diamond amounts and one item, given by
/// n_GET_ITEM_ID and n_GET_ITEM_COUNT. A row has room for only one item.
/// </summary>
public class EVERYDAY_REWAROD
{
	public int n_ID;
	public int n_LOGIN_DAY;
	public int n_GET_GOLD;
	public int n_GET_ENERGY;
	public int n_GET_DIAMOND;
	public int n_GET_ITEM_ID;
	public int n_GET_ITEM_COUNT;
}

/// <summary>
/// Shares the header fields of ROLE_SETTING (n_OpenClose, n_STAR, the chip, n_NEEDCHIP_ and sell
/// fields) and adds n_INTRODUCTION. It has no job, mount, dream or skill fields.
/// </summary>
public class PET_SETTING
{
	public int n_ID;
	public int n_OpenClose;
	public int n_NAME;
	public int n_INTRODUCTION;
	public int n_FEATURE;
	public int n_HIGH_LV;
	public int n_EQUIP_REWARD;
	public int n_STAR;
	public int n_CHIP_ID;
	public int n_CHIP_UNLOCK;
	public int n_NEEDCHIP_2STAR;
	public int n_NEEDCHIP_3STAR;
	public int n_NEEDCHIP_4STAR;
	public int n_NEEDCHIP_5STAR;
	public int n_SPECIAL;
	public int n_GOLDEN_SELL;
	public int n_DIAMOND_SELL;
	public int n_LV1_ATK;
	/// <summary>
	/// Each level group has three fields: an int attack, a float speed and an int
	/// n_LVx_LVUP_GOLDEN.
	/// </summary>
	public float f_LV1_SPEED;
	public int n_LV1_LVUP_GOLDEN;
	public int n_LV2_ATK;
	public float f_LV2_SPEED;
	public int n_LV2_LVUP_GOLDEN;
	public int n_LV3_ATK;
	public float f_LV3_SPEED;
	public int n_LV3_LVUP_GOLDEN;
	public int n_LV4_ATK;
	public float f_LV4_SPEED;
	public int n_LV4_LVUP_GOLDEN;
	public int n_LV5_ATK;
	public float f_LV5_SPEED;
	public int n_LV5_LVUP_GOLDEN;
	public int n_LV6_ATK;
	public float f_LV6_SPEED;
	public int n_LV6_LVUP_GOLDEN;
	public int n_LV7_ATK;
	public float f_LV7_SPEED;
	public int n_LV7_LVUP_GOLDEN;
	public int n_LV8_ATK;
	public float f_LV8_SPEED;
	public int n_LV8_LVUP_GOLDEN;
	public int n_LV9_ATK;
	public float f_LV9_SPEED;
	public int n_LV9_LVUP_GOLDEN;
	public int n_LV10_ATK;
	public float f_LV10_SPEED;
	public int n_LV10_LVUP_GOLDEN;
	public int n_LV11_ATK;
	public float f_LV11_SPEED;
	public int n_LV11_LVUP_GOLDEN;
	public int n_LV12_ATK;
	public float f_LV12_SPEED;
	public int n_LV12_LVUP_GOLDEN;
	public int n_LV13_ATK;
	public float f_LV13_SPEED;
	public int n_LV13_LVUP_GOLDEN;
	public int n_LV14_ATK;
	public float f_LV14_SPEED;
	public int n_LV14_LVUP_GOLDEN;
	public int n_LV15_ATK;
	public float f_LV15_SPEED;
	public int n_LV15_LVUP_GOLDEN;
	public int n_LV16_ATK;
	public float f_LV16_SPEED;
	public int n_LV16_LVUP_GOLDEN;
	public int n_LV17_ATK;
	public float f_LV17_SPEED;
	public int n_LV17_LVUP_GOLDEN;
	public int n_LV18_ATK;
	public float f_LV18_SPEED;
	public int n_LV18_LVUP_GOLDEN;
	public int n_LV19_ATK;
	public float f_LV19_SPEED;
	public int n_LV19_LVUP_GOLDEN;
	public int n_LV20_ATK;
	public float f_LV20_SPEED;
	public int n_LV20_LVUP_GOLDEN;
	public int n_LV21_ATK;
	public float f_LV21_SPEED;
	public int n_LV21_LVUP_GOLDEN;
	public int n_LV22_ATK;
	public float f_LV22_SPEED;
	public int n_LV22_LVUP_GOLDEN;
	public int n_LV23_ATK;
	public float f_LV23_SPEED;
	public int n_LV23_LVUP_GOLDEN;
	public int n_LV24_ATK;
	public float f_LV24_SPEED;
	public int n_LV24_LVUP_GOLDEN;
	public int n_LV25_ATK;
	public float f_LV25_SPEED;
	public int n_LV25_LVUP_GOLDEN;
	public int n_LV26_ATK;
	public float f_LV26_SPEED;
	public int n_LV26_LVUP_GOLDEN;
	public int n_LV27_ATK;
	public float f_LV27_SPEED;
	public int n_LV27_LVUP_GOLDEN;
	public int n_LV28_ATK;
	public float f_LV28_SPEED;
	public int n_LV28_LVUP_GOLDEN;
	public int n_LV29_ATK;
	public float f_LV29_SPEED;
	public int n_LV29_LVUP_GOLDEN;
	public int n_LV30_ATK;
	public float f_LV30_SPEED;
	public int n_LV30_LVUP_GOLDEN;
	public int n_LV31_ATK;
	public float f_LV31_SPEED;
	public int n_LV31_LVUP_GOLDEN;
	public int n_LV32_ATK;
	public float f_LV32_SPEED;
	public int n_LV32_LVUP_GOLDEN;
	public int n_LV33_ATK;
	public float f_LV33_SPEED;
	public int n_LV33_LVUP_GOLDEN;
	public int n_LV34_ATK;
	public float f_LV34_SPEED;
	public int n_LV34_LVUP_GOLDEN;
	public int n_LV35_ATK;
	public float f_LV35_SPEED;
	/// <summary>
	/// Level 35 is the last group here, fewer than the 50 levels of ROLE_SETTING.
	/// </summary>
	public int n_LV35_LVUP_GOLDEN;

}

/// <summary>
/// f_NEED_COST is a float here, whereas CHEST keeps n_NEED_COST as an int. Both classes place
/// n_NEED_TYPE beside their cost.
/// </summary>
public class STORE_SETTING
{
	public int n_ID;
	public int n_TYPE;
	public int n_NAME;
	public int n_NUMBER;
	public float f_NEED_COST;
	public int n_NEED_TYPE;
	public int n_REWARD_P;
	public int n_REWARD_N;
	public int n_TOTAL_N;
}

/// <summary>
/// After the attack fields come eighteen pairs of _NUMBER and _CHANCE ints, one pair per named
/// kind, running from STAR through LVMAX.
/// </summary>
public class MONSTER_SETTING
{
	public int n_ID;
	public int n_MODEL;
	public int n_GET_EXP;
	public int n_GET_SCORE;
	public int n_HP;
	public float f_MOVE_SPEED;
	/// <summary>
	/// n_ATK_TIME and f_ATK_INTERVAL have no matching n_ATK field, unlike the ATK1 and ATK2 groups
	/// that follow, which each have an int attack, an int _TIME and a float _INTERVAL.
	/// </summary>
	public int n_ATK_TIME;
	public float f_ATK_INTERVAL;
	public int n_ATK1;
	public int n_ATK1_TIME;
	public float f_ATK1_INTERVAL;
	public int n_ATK2;
	public int n_ATK2_TIME;
	public float f_ATK2_INTERVAL;
	public int n_CHANCE_STYLE;
	public int n_STAR_NUMBER;
	public int n_STAR_CHANCE;
	public int n_L_NUMBER;
	public int n_L_CHANCE;
	public int n_U_NUMBER;
	public int n_U_CHANCE;
	public int n_C_NUMBER;
	public int n_C_CHANCE;
	public int n_K_NUMBER;
	public int n_K_CHANCE;
	public int n_Y_NUMBER;
	public int n_Y_CHANCE;
	public int n_GOLDEN_NUMBER;
	public int n_GOLDEN_CHANCE;
	public int n_REDGEM_NUMBER;
	public int n_REDGEM_CHANCE;
	public int n_GREENGEM_NUMBER;
	public int n_GREENGEM_CHANCE;
	public int n_BLUEGEM_NUMBER;
	public int n_BLUEGEM_CHANCE;
	public int n_2XPOWER_NUMBER;
	public int n_2XPOWER_CHANCE;
	public int n_2XREWARD_NUMBER;
	public int n_2XREWARD_CHANCE;
	public int n_FAST_NUMBER;
	public int n_FAST_CHANCE;
	public int n_MAGNET_NUMBER;
	public int n_MAGNET_CHANCE;
	public int n_BIGBOOM_NUMBER;
	public int n_BIGBOOM_CHANCE;
	public int n_SHIELD_NUMBER;
	public int n_SHIELD_CHANCE;
	public int n_HEART_NUMBER;
	public int n_HEART_CHANCE;
	public int n_LVMAX_NUMBER;
	public int n_LVMAX_CHANCE;

}

/// <summary>
/// n_NAME and n_EXPLAIN are ints, as in most classes here; only s_-prefixed fields are strings.
/// </summary>
public class ITEM_SETTING
{
	public int n_ID;
	public int n_NAME;
	public int n_GET_SCORE;
	public int n_GET_EXP;
	public int n_EXPLAIN;
}

/// <summary>
/// Exactly three requirement slots, each pairing an n_NEEDx_TYPE with an n_NEEDx_NUMBER.
/// </summary>
public class RELIVE
{
	public int n_ID;
	public int n_NEED1_TYPE;
	public int n_NEED1_NUMBER;
	public int n_NEED2_TYPE;
	public int n_NEED2_NUMBER;
	public int n_NEED3_TYPE;
	public int n_NEED3_NUMBER;
}

/// <summary>
/// f_STAR_ADD, f_SCORE_ADD and the two f_EXCHANGE_ fields are floats; the other fields are ints.
/// </summary>
public class PLAYER_LV
{
	public int n_ID;
	public int n_EXP;
	public int n_REWARD_GOLD;
	public float f_STAR_ADD;
	public float f_SCORE_ADD;
	public int n_DISCOUNT_GOLD;
    public float f_EXCHANGE_2XGOLD;
    public float f_EXCHANGE_3XGOLD;
	public int n_ENERGY_CUMULATIVE_MAX;
}

/// <summary>
/// Carries both n_NEED_GOLDEN and n_NEED_DIAMOND. It ends with the s_PHOTO, n_FRIEND_CHANCE and
/// n_CHEST1_CHANCE fields that CHIP also has.
/// </summary>
public class STORE_ITEM_SETTING
{
	public int n_ID;
	public int n_NAME;
	public int n_NEED_GOLDEN;
	public int n_NEED_DIAMOND;
	public int n_GET_SCORE;
	public int n_GET_EXP;
	public int n_USE_LIMIT;
	public int n_EXPLAIN;
	public string s_PHOTO;
	public int n_FRIEND_CHANCE;
	public int n_CHEST1_CHANCE;

}

/// <summary>
/// Shares the field name n_MOUNT with ROLE_SETTING; all four fields are ints.
/// </summary>
public class ROLE_SKILL
{
	public int n_ID;
	public int n_NAME;
	public int n_MOUNT;
	public int n_KEEP_TIME;
}

/// <summary>
/// Unlike MONSTER_SETTING, n_MOVE_SPEED is an int here. There are four attack slots, each only an
/// int plus a float interval, and the GOLDEN and gem _NUMBER fields have no _CHANCE partner.
/// </summary>
public class BOSS_SETTING
{
	public int n_ID;
	public int n_MODEL;
	public int n_GET_EXP;
	public int n_GET_SCORE;
	public int n_HP;
	public int n_MOVE_SPEED;
	public float f_HURT;
	public int n_ATK1;
	public float f_ATK1_INTERVAL;
	public int n_ATK2;
	public float f_ATK2_INTERVAL;
	public int n_ATK3;
	public float f_ATK3_INTERVAL;
	public int n_ATK4;
	public float f_ATK4_INTERVAL;
	public int n_GOLDEN_NUMBER;
	public int n_REDGEM_NUMBER;
	public int n_GREENGEM_NUMBER;
	public int n_BLUEGEM_NUMBER;
	/// <summary>
	/// n_Fragment_YN is followed by six role and ten pet fragment counts, one field each. The
	/// numbered names, not an array, fix those limits.
	/// </summary>
	public int n_Fragment_YN;
	public int n_Role1Fragment_NUMBER;
	public int n_Role2Fragment_NUMBER;
	public int n_Role3Fragment_NUMBER;
	public int n_Role4Fragment_NUMBER;
	public int n_Role5Fragment_NUMBER;
	public int n_Role6Fragment_NUMBER;
	public int n_Pet1Fragment_NUMBER;
	public int n_Pet2Fragment_NUMBER;
	public int n_Pet3Fragment_NUMBER;
	public int n_Pet4Fragment_NUMBER;
	public int n_Pet5Fragment_NUMBER;
	public int n_Pet6Fragment_NUMBER;
	public int n_Pet7Fragment_NUMBER;
	public int n_Pet8Fragment_NUMBER;
	public int n_Pet9Fragment_NUMBER;
	public int n_Pet10Fragment_NUMBER;

}

/// <summary>
/// Holds a single string, s_TEXT, for each n_ID.
/// </summary>
public class RANDOM_NAME
{
	public int n_ID;
	public string s_TEXT;	
}

/// <summary>
/// The n_REFRESH_MIN and n_REFRESH_MAX pair is followed by seven n_PRO_ fields, suffixed MON
/// through SUN. n_Type here is spelled with a lowercase ype, unlike the n_TYPE fields in other
/// classes.
/// </summary>
public class FRIEND_SLOT
{
	public int n_ID;
	public int n_NAME;

    public int n_Type;

	public int n_REFRESH_MIN;
	public int n_REFRESH_MAX;
    public string s_PHOTO;
	public int n_PRO_MON;
	public int n_PRO_TUE;
	public int n_PRO_WEN;
	public int n_PRO_THU;
	public int n_PRO_FRI;
	public int n_PRO_SAT;
	public int n_PRO_SUN;	
}

/// <summary>
/// Has the s_PHOTO and n_FRIEND_CHANCE fields also found in CHIP and STORE_ITEM_SETTING, but no
/// chest chance or price.
/// </summary>
public class GAIN
{
    public int n_ID;
    public int n_NAME;
    public string s_PHOTO;
    public int n_FRIEND_CHANCE;
}

/// <summary>
/// Adds n_TYPE and n_PRICE around the s_PHOTO and chance fields it shares with STORE_ITEM_SETTING.
/// </summary>
public class CHIP
{
	public int n_ID;
	public int n_TYPE;
	public int n_NAME;
	public string s_PHOTO;
	public int n_FRIEND_CHANCE;
	public int n_CHEST1_CHANCE;
	public int n_PRICE;
}

/// <summary>
/// Three int fields numbered 1 to 3, with the digit placed before CRIT in each name.
/// </summary>
public class CHANGE_CRIT
{
	public int n_ID;
	public int n_1CRIT;
	public int n_2CRIT;
	public int n_3CRIT;
}

/// <summary>
/// Has the same two fields as CHANGE_ENERGY, yet it is a distinct type, so rows of one cannot be
/// used as the other.
/// </summary>
public class CHANGE_EXPEND
{
	public int n_ID;
	public int n_EXPEND_DIAMOND;
}

/// <summary>
/// Same field layout as CHANGE_EXPEND: an ID and a single int n_EXPEND_DIAMOND.
/// </summary>
public class CHANGE_ENERGY
{
	public int n_ID;
	public int n_EXPEND_DIAMOND;
}

/// <summary>
/// An int n_NEED_COST sits beside n_NEED_TYPE, then come three pairs, each an n_RPO_ or n_PRO_
/// field followed by its _NUMBER count.
/// </summary>
public class CHEST
{
	public int n_ID;
	public int n_NAME;
	public string s_PHOTO;
	public int n_EXPLAIN;
	public int n_NEED_TYPE;
	public int n_NEED_COST;
	public int n_SWITCH;
	public int n_RPO_ROLECHIP;
	public int n_ROLECHIP_NUMBER;
	public int n_RPO_PETCHIP;
	public int n_PETCHIP_NUMBER;
	public int n_PRO_ITEM;
	public int n_ITEM_NUMBER;
}

/// <summary>
/// n_CHECKPOINT also appears in ONLINE_REWARD; all four fields are ints.
/// </summary>
public class EVENT
{
	public int n_ID;
	public int n_CHECKPOINT;
	public int n_EVENT_RANK;
	public int n_EVENT_TYPE;
}

/// <summary>
/// Start and max speed are floats. Ten fixed n_TYPE fields follow, so one row holds at most ten
/// type values.
/// </summary>
public class HASTILY_RODS
{
	public int n_ID;
	public int n_CHOICE_NUMBER;
	public float f_SPEED_START;
	public float f_SPEED_MAX;
	public int n_TYPE1;
	public int n_TYPE2;
	public int n_TYPE3;
	public int n_TYPE4;
	public int n_TYPE5;
	public int n_TYPE6;
	public int n_TYPE7;
	public int n_TYPE8;
	public int n_TYPE9;
	public int n_TYPE10;
}

/// <summary>
/// f_LV1 through f_LV10 hold one float for each of levels 1 to 10, following n_EFECT_TYPE and
/// n_EFECT_EXPLAIN.
/// </summary>
public class EQUIP_ITEM_SETTING
{
	public int n_ID;
	public int n_NAME;
	public string s_PHOTO;
	public int n_RANK;
	public int n_EQUIP_TYPE;
	public int n_PRICE;
	public int n_EFECT_TYPE;
	public int n_EFECT_EXPLAIN;
	public float f_LV1;
	public float f_LV2;
	public float f_LV3;
	public float f_LV4;
	public float f_LV5;
	public float f_LV6;
	public float f_LV7;
	public float f_LV8;
	public float f_LV9;
	public float f_LV10;
	public int n_STORY_EXPLAIN;
}

/// <summary>
/// Fifteen item slots, each with TYPE, ID, PRO and NUM ints. n_ITEM_TOTAL is a separate field, and
/// nothing in the class ties it to how many slots hold values.
/// </summary>
public class LUCKY_BAG_SETTING
{
	public int n_ID;
	public int n_NAME;
	public string s_PHOTO;
	public int n_EXPLAIN;
	public int n_SALE_TYPE;
	public int n_SALE_NUMBER;
	public int n_ITEM_TOTAL;
	public int n_ITEM01_TYPE;
	public int n_ITEM01_ID;
	public int n_ITEM01_PRO;
	public int n_ITEM01_NUM;
	public int n_ITEM02_TYPE;
	public int n_ITEM02_ID;
	public int n_ITEM02_PRO;
	public int n_ITEM02_NUM;
	public int n_ITEM03_TYPE;
	public int n_ITEM03_ID;
	public int n_ITEM03_PRO;
	public int n_ITEM03_NUM;
	public int n_ITEM04_TYPE;
	public int n_ITEM04_ID;
	public int n_ITEM04_PRO;
	public int n_ITEM04_NUM;
	public int n_ITEM05_TYPE;
	public int n_ITEM05_ID;
	public int n_ITEM05_PRO;
	public int n_ITEM05_NUM;
	public int n_ITEM06_TYPE;
	public int n_ITEM06_ID;
	public int n_ITEM06_PRO;
	public int n_ITEM06_NUM;
	public int n_ITEM07_TYPE;
	public int n_ITEM07_ID;
	public int n_ITEM07_PRO;
	public int n_ITEM07_NUM;
	public int n_ITEM08_TYPE;
	public int n_ITEM08_ID;
	public int n_ITEM08_PRO;
	public int n_ITEM08_NUM;
	public int n_ITEM09_TYPE;
	public int n_ITEM09_ID;
	public int n_ITEM09_PRO;
	public int n_ITEM09_NUM;
	public int n_ITEM10_TYPE;
	public int n_ITEM10_ID;
	public int n_ITEM10_PRO;
	public int n_ITEM10_NUM;
	public int n_ITEM11_TYPE;
	public int n_ITEM11_ID;
	public int n_ITEM11_PRO;
	public int n_ITEM11_NUM;
	public int n_ITEM12_TYPE;
	public int n_ITEM12_ID;
	public int n_ITEM12_PRO;
	public int n_ITEM12_NUM;
	public int n_ITEM13_TYPE;
	public int n_ITEM13_ID;
	public int n_ITEM13_PRO;
	public int n_ITEM13_NUM;
	public int n_ITEM14_TYPE;
	public int n_ITEM14_ID;
	public int n_ITEM14_PRO;
	public int n_ITEM14_NUM;
	public int n_ITEM15_TYPE;
	public int n_ITEM15_ID;
	public int n_ITEM15_PRO;
	public int n_ITEM15_NUM;
}

/// <summary>
/// Gold cost and fail point come in four lettered pairs, S, A, B and C. The diamond and point
/// fields each have just one _UP_PRO and one cost.
/// </summary>
public class EQUIP_STRENGTHEN
{
	public int n_ID;
	public int n_GOLD_UP_PRO;
	public int n_S_GOLD_COST;
	public int n_S_FAIL_GET_POINT;
	public int n_A_GOLD_COST;
	public int n_A_FAIL_GET_POINT;
	public int n_B_GOLD_COST;
	public int n_B_FAIL_GET_POINT;
	public int n_C_GOLD_COST;
	public int n_C_FAIL_GET_POINT;
	public int n_DIAMOND_UP_PRO;
	public int n_DIAMOND_COST;
	public int n_SUCCESS_GET_POINT;
	public int n_POINT_UP_PRO;
	public int n_POINT_COST;
}

/// <summary>
/// Five int reward amounts (gold, energy, diamond, friend and chip01) share a row with
/// n_CHECKPOINT.
/// </summary>
public class ONLINE_REWARD
{
	public int n_ID;
	public int n_CHECKPOINT;
	public int n_GOLD_REWARD;
	public int n_ENERGY_REWARD;
	public int n_DIAMOND_REWARD;
    public int n_FRIEND_REWARD;
    public int n_CHIP01_REWARD;
}

/// <summary>
/// Has the same seven fields, in the same order, as ACHIEVEMENT_SETTING, but it is a separate type.
/// Code typed for ACHIEVEMENT_SETTING, such as AchievementManager, cannot take these rows.
/// </summary>
public class MISSION_SETTING
{
    public int n_ID;
    public int n_NAME;
    public int n_TYPE;
	public int n_NUMBER;
	public int n_EXPLAIN;
	public int n_COUNT;
	public int n_DIAMOND_REWARD;
}

/// <summary>
/// AchievementManager matches n_ID to AchievementData.ID, groups rows by n_TYPE and orders them
/// within a type by n_NUMBER. When it creates a record, it copies n_COUNT into Value, narrows
/// n_NUMBER to a byte for Order, and casts n_TYPE to AchievementData.Type.
/// </summary>
public class ACHIEVEMENT_SETTING
{
    public int n_ID;
    public int n_NAME;
    public int n_TYPE;
    public int n_NUMBER;
    public int n_EXPLAIN;
    public int n_COUNT;
    public int n_DIAMOND_REWARD;
}

/// <summary>
/// Start and end are four separate strings, with dates and times apart, not DateTime values; this
/// class does no parsing.
/// </summary>
public class ACTIVITY_TIME
{
    public int n_ID;
    public int n_SWITCH;
    public int n_NAME;
    public int n_EXPLAIN;
    public int n_CONTENT_TYPE;
    public int n_NUMBER;
    public string s_PHOTO_S;
    public string s_PHOTO_B;
    public string s_START_DATE;
    public string s_START_TIME;
    public string s_END_DATE;
    public string s_END_TIME;
}

/// <summary>
/// Five reward slots, each a type, an ID and a count. n_REWARD_TOTAL is a separate int alongside
/// them.
/// </summary>
public class ACTIVITY_SETTING
{
    public int n_ID;
    public int n_SWITCH;
    public int n_CONDITION;
    public int n_CONTENT_TYPE;
    public int n_NUMBER;
    public int n_COUNT;
    public int n_REWARD_TOTAL;
	public int n_REWARD_TYPE_1;
	public int n_REWARD_ID_1;
	public int n_REWARD_COUNT_1;
	public int n_REWARD_TYPE_2;
	public int n_REWARD_ID_2;
	public int n_REWARD_COUNT_2;
	public int n_REWARD_TYPE_3;
	public int n_REWARD_ID_3;
	public int n_REWARD_COUNT_3;
	public int n_REWARD_TYPE_4;
	public int n_REWARD_ID_4;
	public int n_REWARD_COUNT_4;
	public int n_REWARD_TYPE_5;
	public int n_REWARD_ID_5;
	public int n_REWARD_COUNT_5;
}

/// <summary>
/// Shares the n_CONDITION field name with ACTIVITY_SETTING and keeps its one picture name in the
/// string s_PHOTO.
/// </summary>
public class HELP_SETTING
{
	public int n_ID;
	public int n_NAME;
	public int n_CONDITION;
	public string s_PHOTO;
}
