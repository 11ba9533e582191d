/*
 * Wraps the shared constant-table reader so game code can fetch configuration rows by table ID and
 * row ID, as a raw ConstDataRow, as one typed column value, or parsed into a strongly typed row
 * class through ConstDataParser. Higher-level helpers build on these: level data comes from
 * columns whose names are built from the level number, text lookups fill {0}, {1} placeholders,
 * and chip helpers join the CHIP table to ROLE_SETTING or PET_SETTING through their n_CHIP_ID
 * column. Its only mutable fields are the two public level caps, which the level readers check on
 * every call.
 */
using Dravalix.MWKShareLib;
using System.Collections.Generic;
using System;
using UtilityLib;
using RoleOrPetType = Dravalix.MWKShareLib.ChipType;

/// <summary>
/// Each value is cast to int and passed as the tableID of the lookups below, so changing a value
/// changes which table every such lookup reads.
/// </summary>
public enum ConstTableID
{
	VARIABLE_INTEGER				= 1,    //变量类型（整数）
	VARIABLE_FLOAT					= 2,    //变量类型（浮点数）
    ROLE_SETTING                    = 20,   //角色设置
    EVERYDAY_REWAROD                = 21,   //每日登陆奖励
    PET_SETTING                     = 22,   //宠物设置
    STORE_SETTING                   = 23,   //商店道具设置
    MONSTER_SETTING                 = 24,   //怪物设置
    ITEM_SETTING                    = 25,   //道具设置
    RELIVE                          = 26,   //复活设置
    PLAYER_LV                       = 27,   //玩家升级设置
    STORE_ITEM_SETTING              = 28,   //商店道具设置
    ROLE_SKILL                      = 29,   //角色技能设置
    BOSS_SETTING                    = 30,   //BOSS设置
    RANDOM_NAME                     = 31,   //随机玩家名字
    FRIEND_SLOT                     = 32,   //好友竖列设置
    GAIN                            = 33,   //掉落设置
    CHIP                            = 34,   //碎片设置
    CHANGE_CRIT                     = 35,   //转蛋器暴击公式
    CHANGE_EXPEND                   = 36,   //转蛋器次数按照增量算
    CHANGE_ENERGY                   = 37,   //转蛋器转一次需要的体力
    CHEST                           = 38,   //宝箱表
    EVENT                           = 39,   //随机事件
    HASTILY_RODS                    = 40,   //应急棒表
    EQUIP_ITEM_SETTING              = 41,   //装备表
    LUCKY_BAG_SETTING               = 42,   //礼包表
    EQUIP_STRENGTHEN                = 43,   //装备强化校正表
    ONLINE_REWARD                   = 44,   //在线奖励
    MISSION_SETTING                 = 45,   //任务设置
    ACHIEVEMENT_SETTING             = 46,   //成就设置
    ACTIVITY_TIME                   = 47,   //活动时间
    ACTIVITY_SETTING                = 48,   //活动设置
    HELP_SETTING                    = 49,   //帮助设置
    IOS_STORE_SETTING               = 50,   //ios商店道具设置
    CHINAMOBILE_STORE_SETTING       = 51,   //中国移动商店道具设置

    UI_TEXT                         = 101,  //界面文字表
    SYSTEM_TEXT                     = 102,  //系统文字表
    SERVER_RESULT_TEXT              = 103,  //服务器返回结果提示字
    SENSITIVE_WORD_TEXT             = 104,  //敏感字段
}

public class ConstDataHelp
{
    /// <summary>
    /// UI_TEXT row IDs of the templates that ParseString fills: GetChipName uses 26, and
    /// GetChipInfo uses 25 for pets and 24 for roles.
    /// </summary>
    protected const int CHIP_NAME_TEXT_ID = 26;
    protected const int CHIP_PET_INFO_TEXT_ID = 25;
    protected const int CHIP_ROLE_INFO_TEXT_ID = 24;

    /// <summary>
    /// ConstTableID values as int under the names some callers use: ConstDataHelp.X, DataEnum.X,
    /// and through file aliases ConstData.eType.X (ConstData = ConstDataHelp) and ConstDataType.X.
    /// </summary>
    public const int BOSS_SETTING = (int)ConstTableID.BOSS_SETTING;
    public const int MONSTER_SETTING = (int)ConstTableID.MONSTER_SETTING;
    public class DataEnum
    {
        public const int PLAYER_LV = (int)ConstTableID.PLAYER_LV, HELP_SETTING = (int)ConstTableID.HELP_SETTING,
            EQUIP_ITEM_SETTING = (int)ConstTableID.EQUIP_ITEM_SETTING, ROLE_SETTING = (int)ConstTableID.ROLE_SETTING,
            ROLE_SKILL = (int)ConstTableID.ROLE_SKILL, CHEST = (int)ConstTableID.CHEST, CHIP = (int)ConstTableID.CHIP,
            ITEM_SETTING = (int)ConstTableID.ITEM_SETTING, PET_SETTING = (int)ConstTableID.PET_SETTING;
    }
    /// <summary>
    /// This empty subclass lets the same constants be written as eType.X, because C# resolves a
    /// base class's constants through a derived class name.
    /// </summary>
    public class eType : DataEnum { }

    /// <summary>
    /// Reads s_TEXT from UI_TEXT through GetStringValue, so a missing row gives "" rather than
    /// going through GetUIText's row access, and id 0 is looked up like any other id.
    /// </summary>
    public static string Get101UIText(int n_ID)
    {
        return GetStringValue((int)ConstTableID.UI_TEXT, n_ID, "s_TEXT");
    }

    //查询常量数据(常量生成器生成的强类型对象会是转为值类型)
    public static T Get<T>(int tableID, int id)
    {
        // Unlike the Get*Value helpers, this makes no null check, so the row is handed to
        // ConstDataParser exactly as the reader returned it.
        ConstDataRow row = MWKConstData.Reader.GetRow(tableID, id);
        return ConstDataParser.ParseRow<T>(row);
    }

    //查询常量数据的行
    public static ConstDataRow GetRow(int tableID, int id)
    {
        ConstDataRow row = MWKConstData.Reader.GetRow(tableID, id);
        return row;
    }

    /// <summary>
    /// Returns the column value untyped, or null when the table has no row with this id, and the
    /// caller casts it.
    /// </summary>
    public static object GetValue(int tableID, int id, string calumnName)
    {
        ConstDataRow row = MWKConstData.Reader.GetRow(tableID, id);
        if (row != null)
        {
            object value = row.GetValue(calumnName);
            return value;
        }
        else
            return null;
    }

    /// <summary>
    /// The three typed getters share one shape: a missing row gives the fallback (0, 0f or ""), so
    /// a zero result can mean either a stored zero or no row at all.
    /// </summary>
    public static int GetIntValue(int tableID, int id, string calumnName)
    {
        ConstDataRow row = MWKConstData.Reader.GetRow(tableID, id);
        int value = 0;
        if (row != null)
        {
            value = row.GetValue<int>(calumnName);
        }

        return value;
    }

    public static float GetFloatValue(int tableID, int id, string calumnName)
    {
        ConstDataRow row = MWKConstData.Reader.GetRow(tableID, id);
        float value = 0;
        if (row != null)
        {
            value = row.GetValue<float>(calumnName);
        }

        return value;
    }

    public static string GetStringValue(int tableID, int id, string calumnName)
    {
        ConstDataRow row = MWKConstData.Reader.GetRow(tableID, id);
        string value = "";
        if (row != null)
        {
            value = row.GetValue<string>(calumnName);
        }

        return value;
    }


    //获取常量表的个数
    public static int GetTableCount(int tableID)
    {
        // Row count of the whole table, the same bound GetDatas loops to.
        ConstDataTable table = MWKConstData.Reader.GetTable(tableID);
        return table.RowCount;
    }

    //获取常量表的全部数据行
    public static ConstDataRow[] GetAllRows(int tableID)
    {
        ConstDataTable table = MWKConstData.Reader.GetTable(tableID);
        return table.Rows;
    }

    /// <summary>
    /// Parses every row, in table order, into a new list with one element per row; GetAllRows gives
    /// the same rows unparsed.
    /// </summary>
    public static List<T> GetDatas<T>(int tableID)
    {
        UtilityLib.ConstDataTable table = Dravalix.MWKShareLib.MWKConstData.Reader.GetTable(tableID);

        List<T> list = new List<T>();
        for (int i = 0; i < table.RowCount; i++)
        {
            UtilityLib.ConstDataRow row = table.Rows[i];
            T constData = ConstDataParser.ParseRow<T>(row);
            list.Add(constData);
        }

        return list;
    }


    /// <summary>
    /// Gold wins whenever n_GOLDEN_SELL is positive, otherwise diamonds if n_DIAMOND_SELL is
    /// positive; e.g. gold 0 and diamond 30 give (Diamond, 30), while gold 500 and diamond 30 give
    /// (Gold, 500).
    /// </summary>
    public static void BuyRoleData(int constDataID, ref CurrencyType currencyType, ref int money)
    {
        // Defaults are written first so a role with neither price set comes back as Diamond with
        // money 0.
        currencyType = CurrencyType.Diamond;
        money = 0;
        ROLE_SETTING roleSetData = ConstDataHelp.Get<ROLE_SETTING>((int)ConstTableID.ROLE_SETTING, constDataID);
        if (roleSetData.n_GOLDEN_SELL > 0)
        {
            currencyType = CurrencyType.Gold;
            money = roleSetData.n_GOLDEN_SELL;
        }
        else if (roleSetData.n_DIAMOND_SELL > 0)
        {
            currencyType = CurrencyType.Diamond;
            money = roleSetData.n_DIAMOND_SELL;
        }
    }

    /// <summary>
    /// A public static field, not a const, so other code can change it at run time, and the level
    /// methods read it on every call.
    /// </summary>
    public static int MAX_ROLE_LV = 50;

    /// <summary>
    /// Column names are built from the level, so level 7 reads n_LV7_ATK for atk and n_LV7_NEED for
    /// gold; a level above the cap is clamped, so 60 reads n_LV50_ATK.
    /// </summary>
    public static void GetRoleLVData(int constDataID, int level, ref int gold, ref int atk)
    {
        if (level > MAX_ROLE_LV)
            level = MAX_ROLE_LV;

        atk = 0;
        gold = 0;
        ConstDataRow row = GetRow((int)ConstTableID.ROLE_SETTING, constDataID);
        string lvStrATK = "n_LV" + level + "_ATK";
        string lvStrGold = "n_LV" + level + "_NEED";

        atk = row.GetValue<int>(lvStrATK);

        // At the cap gold is forced to 0 and the n_LV{level}_NEED column is never read.
        if (level >= MAX_ROLE_LV)
            gold = 0;
        else
            gold = row.GetValue<int>(lvStrGold);

    }

    /// <summary>
    /// Attack-only form of GetRoleLVData, with the same clamp and the same n_LV{level}_ATK column.
    /// </summary>
    public static int GetRoleLVATK(int constDataID,int level)
    {
        if (level > MAX_ROLE_LV)
            level = MAX_ROLE_LV;

        ConstDataRow row = GetRow((int)ConstTableID.ROLE_SETTING, constDataID);
        string lvStrATK = "n_LV" + level + "_ATK";
        return row.GetValue<int>(lvStrATK);
    }

    /// <summary>
    /// Reads the role's own n_HIGH_LV column, which nothing here relates to MAX_ROLE_LV.
    /// </summary>
    public static int GetRoleMaxLV(int constDataID)
    {
        ConstDataRow row = GetRow((int)ConstTableID.ROLE_SETTING, constDataID);
        return row.GetValue<int>("n_HIGH_LV");
    }

    /// <summary>
    /// Uses the same gold-first price rule as BuyRoleData on PET_SETTING; it takes out parameters
    /// where BuyRoleData takes ref, so callers need not initialise the arguments.
    /// </summary>
    public static void BuyPetData(int constDataID, out CurrencyType currencyType, out int money)
    {
        currencyType = CurrencyType.Diamond;
        money = 0;
        PET_SETTING petSetData = ConstDataHelp.Get<PET_SETTING>((int)ConstTableID.PET_SETTING, constDataID);
        if (petSetData.n_GOLDEN_SELL > 0)
        {
            currencyType = CurrencyType.Gold;
            money = petSetData.n_GOLDEN_SELL;
        }
        else if (petSetData.n_DIAMOND_SELL > 0)
        {
            currencyType = CurrencyType.Diamond;
            money = petSetData.n_DIAMOND_SELL;
        }
    }
    public static int MAX_PET_LV = 50;

    /// <summary>
    /// Level 12 reads n_LV12_ATK, n_LV12_LVUP_GOLDEN and the float f_LV12_SPEED, and a level above
    /// MAX_PET_LV is clamped; speed is still read at the cap, while gold is then 0.
    /// </summary>
    public static void GetPetLVData(int constDataID, int level, out int gold,out int atk, out float speed)
    {
        if (level > MAX_PET_LV)
            level = MAX_PET_LV;

        atk = 0;
        gold = 0;

        ConstDataRow row = GetRow((int)ConstTableID.PET_SETTING, constDataID);
        string lvStrATK = "n_LV" + level + "_ATK";
        string lvStrGold = "n_LV" + level + "_LVUP_GOLDEN";
        string lvSpeed = "f_LV" + level + "_SPEED";

        atk = row.GetValue<int>(lvStrATK);
        if (level >= MAX_PET_LV)
        {
            gold = 0;
        }
        else
        {
            gold = row.GetValue<int>(lvStrGold);
        }

        speed = row.GetValue<float>(lvSpeed);
    }

    /// <summary>
    /// Attack-only pet read, with the same clamp as GetPetLVData.
    /// </summary>
    public static int GetPetLVATK(int constDataID, int level)
    {
        if (level > MAX_PET_LV)
            level = MAX_PET_LV;

        ConstDataRow row = GetRow((int)ConstTableID.PET_SETTING, constDataID);
        string lvStrATK = "n_LV" + level + "_ATK";
        return row.GetValue<int>(lvStrATK);
    }

    public static int GetPetMaxLV(int constDataID)
    {
        ConstDataRow row = GetRow((int)ConstTableID.PET_SETTING, constDataID);
        return row.GetValue<int>("n_HIGH_LV");
    }

    /// <summary>
    /// Id 0 means no text and returns "" without a lookup, so a row whose text id is 0 shows
    /// nothing.
    /// </summary>
    public static string GetUIText(int id)
    {
        if (id == 0)
            return "";

        ConstDataRow row = GetRow((int)ConstTableID.UI_TEXT, id);
        string val = row.GetValue<string>("s_TEXT");
        return val;
    }

    /// <summary>
    /// The enum value is used directly as the row ID in the VARIABLE_FLOAT table.
    /// </summary>
    public static float GetFloatValue(ENUM_VARIABLE_FLOAT id)
    {
        return GetFloatValue((int)id);
    }

    /// <summary>
    /// Both variable tables keep their value in a column named n_VALUE_VARIABLE, the float table
    /// included.
    /// </summary>
    public static float GetFloatValue(int  id)
    {
        ConstDataRow row = GetRow((int)ConstTableID.VARIABLE_FLOAT, id);
        float val = row.GetValue<float>("n_VALUE_VARIABLE");
        return val;
    }

    /// <summary>
    /// For example, EnergyPointMax is 1, so it reads row 1 of VARIABLE_INTEGER.
    /// </summary>
    public static int GetIntValue(ENUM_VARIABLE_INTEGER id)
    {
        return GetIntValue((int)id);
    }

    public static int GetIntValue(int id)
    {
        ConstDataRow row = GetRow((int)ConstTableID.VARIABLE_INTEGER, id);
        int val = row.GetValue<int>("n_VALUE_VARIABLE");
        return val;
    }
    //根据对应的系统文字id 和  desc
    public static string GetSystemText(int constDataID, params object[] objs)
    {
        // Loads the SYSTEM_TEXT template and then replaces each {i} with objs[i].ToString() in
        // turn; "Level {0}: {1} gold" with (3, 200) gives "Level 3: 200 gold".
        ConstDataRow row = GetRow((int)ConstTableID.SYSTEM_TEXT, constDataID);
        string val = row.GetValue<string>("s_TEXT");
        for (int i = 0; i < objs.Length; ++i)
        {
            // This is a plain Replace, not string.Format: placeholders beyond objs.Length stay in
            // the text, and braces that aren't placeholders need no escaping.
            val = val.Replace("{" + i + "}", objs[i].ToString());
        }
        return val;
    }

    /// <summary>
    /// Does the same substitution as GetSystemText on text the caller already holds; the chip and
    /// equipment helpers fill UI_TEXT templates with it.
    /// </summary>
    public static string ParseString(string constText , params object[] objs)
    {
        string val = constText;
        for (int i = 0; i < objs.Length; ++i)
        {
            val = val.Replace("{" + i + "}", objs[i].ToString());
        }
        return val;
    }

    /// <summary>
    /// 根据玩家等级获取最大体力，返回0表示不存在该等级配置
    /// </summary>
    /// <param name="playerLevel"></param>
    /// <returns></returns>
    public static int GetMaxEnergyPoint(int playerLevel)
    {
        int value = 0;
        // Finds the table by name rather than by ConstTableID, through a try-style GetValue whose
        // false result is turned into 0.
        if (!MWKConstData.GetValue<int>("PLAYER_LV", 
            playerLevel, "n_ENERGY_CUMULATIVE_MAX", out value))
            return 0;

        return value;
    }


    /// <summary>
    /// The chip's n_TYPE picks the source: a role chip takes n_JOB from the first ROLE_SETTING row
    /// whose n_CHIP_ID equals chipID, and a pet chip takes n_NAME from PET_SETTING. Either is a
    /// UI_TEXT id that is resolved and put into {0} of template 26, and any other type returns the
    /// template unfilled.
    /// </summary>
    public static string GetChipName(int chipID)
    {
        CHIP chip = Get<CHIP>((int)ConstTableID.CHIP, chipID);
        string ret = GetUIText(CHIP_NAME_TEXT_ID);
        if (chip.n_TYPE == (int)RoleOrPetType.Role)
        {
            var row = MWKConstData.Reader.QueryFirstMatchedRow((int)ConstTableID.ROLE_SETTING, "n_CHIP_ID", chipID);
            ROLE_SETTING role = ConstDataParser.ParseRow<ROLE_SETTING>(row);

            ret = ParseString(ret, GetUIText(role.n_JOB));

        }
        else if (chip.n_TYPE == (int)RoleOrPetType.Pet)
        {
            var row = MWKConstData.Reader.QueryFirstMatchedRow((int)ConstTableID.PET_SETTING, "n_CHIP_ID", chipID);
            PET_SETTING pet = ConstDataParser.ParseRow<PET_SETTING>(row);

            ret = ParseString(ret, GetUIText(pet.n_NAME));
        }
        return ret;
    }

    /// <summary>
    /// Works like GetChipName, but the template depends on type (24 for roles, 25 for pets) and
    /// takes two values: {0} is the row's n_CHIP_UNLOCK and {1} the resolved name; any other type
    /// gives "".
    /// </summary>
    public static string GetChipInfo(int chipID)
    {
        CHIP chip = Get<CHIP>((int)ConstTableID.CHIP, chipID);
        string ret = "";
        if (chip.n_TYPE == (int)RoleOrPetType.Role)
        {
            ret = GetUIText(CHIP_ROLE_INFO_TEXT_ID);

            var row = MWKConstData.Reader.QueryFirstMatchedRow((int)ConstTableID.ROLE_SETTING, "n_CHIP_ID", chipID);
            ROLE_SETTING role = ConstDataParser.ParseRow<ROLE_SETTING>(row);

            ret = ParseString(ret, role.n_CHIP_UNLOCK, GetUIText(role.n_JOB));
        }
        else if (chip.n_TYPE == (int)RoleOrPetType.Pet)
        {
            ret = GetUIText(CHIP_PET_INFO_TEXT_ID);

            var row = MWKConstData.Reader.QueryFirstMatchedRow((int)ConstTableID.PET_SETTING, "n_CHIP_ID", chipID);
            PET_SETTING pet = ConstDataParser.ParseRow<PET_SETTING>(row);

            ret = ParseString(ret, pet.n_CHIP_UNLOCK, GetUIText(pet.n_NAME));
        }
        return ret;
    }

    /// <summary>
    /// Works from the chip ID's range alone, without the CHIP table: below 200 is a role offset by
    /// 100, and anything else is a pet offset by 200, so 105 gives role 5 and 203 gives pet 3.
    /// </summary>
    public static int GetIDBaseChipID(int chipID , out bool roleChip)
    {
        int _constID = 0;
        if (chipID < 200)
        {
            roleChip = true;
            _constID = chipID - 100;
        }
        else
        {
            roleChip = false;
            _constID = chipID - 200;
        }

        return _constID;
    }

    /// <summary>
    /// True when GameData.Instance returns non-null role or pet data for the ID that
    /// GetIDBaseChipID derives.
    /// </summary>
    public static bool IsChipRelatedUnlock(int chipID)
    {
        bool bRoleChip = false;
        int constID = GetIDBaseChipID(chipID , out bRoleChip);

        if (bRoleChip)
        {   
            if (GameData.Instance.GetRoleData(constID) != null)
            {
                return true;
            }
        }
        else
        {
            if (GameData.Instance.GetPetData(constID) != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// With no SERVER_RESULT_TEXT row, the result code's MWKResultValue member name is shown
    /// instead; Enum.GetName returns null when the number names no member.
    /// </summary>
    public static string GetServerResultText(int id)
    {
        ConstDataRow row = GetRow((int)ConstTableID.SERVER_RESULT_TEXT, id);
        if (row == null)
            return Enum.GetName(typeof(MWKResultValue), (MWKResultValue)id);
        else
            return row.GetValue<string>("s_TEXT");
    }

    /// <summary>
    /// typeNum 1 to 10 picks the matching n_TYPE field, and any other number, including 0, returns
    /// 0.
    /// </summary>
    public static int GetCurrentRodsEvnetType(HASTILY_RODS rodsEventData, int typeNum)
    {
        int currentEvent = 0;
        switch (typeNum)
        {
            case 1:
                currentEvent = rodsEventData.n_TYPE1;
                break;
            case 2:
                currentEvent = rodsEventData.n_TYPE2;
                break;
            case 3:
                currentEvent = rodsEventData.n_TYPE3;
                break;
            case 4:
                currentEvent = rodsEventData.n_TYPE4;
                break;
            case 5:
                currentEvent = rodsEventData.n_TYPE5;
                break;
            case 6:
                currentEvent = rodsEventData.n_TYPE6;
                break;
            case 7:
                currentEvent = rodsEventData.n_TYPE7;
                break;
            case 8:
                currentEvent = rodsEventData.n_TYPE8;
                break;
            case 9:
                currentEvent = rodsEventData.n_TYPE9;
                break;
            case 10:
                currentEvent = rodsEventData.n_TYPE10;
                break;
        }
        return currentEvent;
    }

    /// <summary>
    /// Equipment rows hold one float column per level, named f_LV plus the level, so level 3 reads
    /// f_LV3; unlike the role and pet readers, no clamp is applied.
    /// </summary>
    public static float GetEquipLevelValue(int constID, int level)
    {
        ConstDataRow row = GetRow((int)ConstTableID.EQUIP_ITEM_SETTING, constID);
        float val = row.GetValue<float>("f_LV" + level);
        return val;
    }

    /// <summary>
    /// 获取装备说明文字
    /// </summary>
    public static string GetEquipExplain(int constID, int level)
    {
        // n_EFECT_EXPLAIN holds a UI_TEXT id whose template gets the level value from
        // GetEquipLevelValue in {0}.
        ConstDataRow row = GetRow((int)ConstTableID.EQUIP_ITEM_SETTING, constID);
        int textID = row.GetValue<int>("n_EFECT_EXPLAIN");
        float value = GetEquipLevelValue(constID, level);
        string explain = GetUIText(textID);
        explain = ParseString(explain, value);
        return explain;
    }
}
