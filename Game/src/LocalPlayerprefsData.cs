/*
 * Keeps per-player state in Unity PlayerPrefs: eight numbered item slots, the time chest-draw data
 * was last fetched from the server, and the player's PID. SaveItemData writes a slot's id, type
 * name and count under keys built from the per-slot constants. GetGalingListData reads slots 0–7
 * back through GetCurData in an order shuffled by GetRndList. IsNeedToLoadGamblingServerData
 * decides whether to fetch again. A PID that differs from the stored one forces a fetch and is
 * then stored. Otherwise the current time is compared with the 03:00 and 15:00 boundaries after
 * the time saved by SaveCurLoadGamblingDataTime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Dravalix.MWKShareLib;

/// <summary>
/// 本地数据存储类
/// </summary>
public class LocalPlayerprefsData
{
    #region =========抽宝箱时的上一次拉取服务器数据的时间=========
    /// <summary>
    /// 抽宝箱时的上一次拉取服务器数据的时间
    /// </summary>
    private const string LAST_LOAD_DATA_TIME_GAMBLING = "LAST_LOAD_DATA_TIME_GAMBLING";
    #endregion

    #region========本地物品单孔的ID等数据 start=======

    /// <summary>
    ///保存当前 除了鱼tag pid
    /// </summary>
    private const string CURRENT_PID = "MY_PID";

    /// <summary>
    ///0孔tag key
    /// </summary>
    private const string ITEM_ZORO = "ITEM_ZORO";

    /// <summary>
    ///1孔tag key
    /// </summary>
    private const string ITEM_ONE = "ITEM_ONE";
    /// <summary>
    ///2孔tag key
    /// </summary>
    private const string ITEM_TWO = "ITEM_TWO";
    /// <summary>
    ///3孔tag key
    /// </summary>
    private const string ITEM_THREE = "ITEM_THREE";
    /// <summary>
    ///4孔tag key
    /// </summary>
    private const string ITEM_FOUR = "ITEM_FOUR";
    /// <summary>
    ///5孔tag key
    /// </summary>
    private const string ITEM_FIVE = "ITEM_FIVE";
    /// <summary>
    /// 6孔tag key
    /// </summary>
    private const string ITEM_SIX = "ITEM_SIX";
    /// <summary>
    /// 7孔tag key
    /// </summary>
    private const string ITEM_SEVEN = "ITEM_SEVEN";
    /// <summary>
    /// 8孔tag key
    /// </summary>
    private const string ITEM_EIGHT = "ITEM_EIGHT";
    #endregion

    /// <summary>
    /// 保存当前  FriendSlot 具体信息
    /// </summary>
    /// <param name="girdId">孔位序号 0-7</param>
    /// <param name="itemid">物品Id</param>
    /// <param name="itemCount">物品数量</param>
    /// <param name="itemType">物品类型</param>
    public static void SaveItemData(int girdId, int itemid, int itemCount, FriendSlotType itemType)
    {
        // The type is stored by enum member name, not numeric value, and ToGetSlotType turns it
        // back by comparing names, so renaming a FriendSlotType member leaves earlier saved names
        // unmatched.
        string typeName = Enum.GetName(typeof(FriendSlotType), itemType);
        // Each slot uses three keys: the id as a string under the base key, the type under base
        // key plus "Type", and the count as an int under base key plus the slot digit. Example:
        // slot 3 uses "ITEM_THREE", "ITEM_THREEType" and "ITEM_THREE3". Any girdId outside 0–7
        // writes nothing.
        switch (girdId)
        {
            case 0:
                PlayerPrefs.SetString(ITEM_ZORO, itemid.ToString());
                PlayerPrefs.SetString("ITEM_ZOROType", typeName);
                PlayerPrefs.SetInt(ITEM_ZORO + girdId.ToString(), itemCount);
                break;
            case 1:
                PlayerPrefs.SetString(ITEM_ONE, itemid.ToString());
                PlayerPrefs.SetString("ITEM_ONEType", typeName);
                PlayerPrefs.SetInt(ITEM_ONE + girdId.ToString(), itemCount);
                break;
            case 2:
                PlayerPrefs.SetString(ITEM_TWO, itemid.ToString());
                PlayerPrefs.SetString("ITEM_TWOType", typeName);
                PlayerPrefs.SetInt(ITEM_TWO + girdId.ToString(), itemCount);
                break;
            case 3:
                PlayerPrefs.SetString(ITEM_THREE, itemid.ToString());
                PlayerPrefs.SetString("ITEM_THREEType", typeName);
                PlayerPrefs.SetInt(ITEM_THREE + girdId.ToString(), itemCount);
                break;
            case 4:
                PlayerPrefs.SetString(ITEM_FOUR, itemid.ToString());
                PlayerPrefs.SetString("ITEM_FOURType", typeName);
                PlayerPrefs.SetInt(ITEM_FOUR + girdId.ToString(), itemCount);
                break;
            case 5:
                PlayerPrefs.SetString(ITEM_FIVE, itemid.ToString());
                PlayerPrefs.SetString("ITEM_FIVEType", typeName);
                PlayerPrefs.SetInt(ITEM_FIVE + girdId.ToString(), itemCount);
                break;
            case 6:
                PlayerPrefs.SetString(ITEM_SIX, itemid.ToString());
                PlayerPrefs.SetString("ITEM_SIXType", typeName);
                PlayerPrefs.SetInt(ITEM_SIX + girdId.ToString(), itemCount);
                break;
            case 7:
                PlayerPrefs.SetString(ITEM_SEVEN, itemid.ToString());
                PlayerPrefs.SetString("ITEM_SEVENType", typeName);
                PlayerPrefs.SetInt(ITEM_SEVEN + girdId.ToString(), itemCount);
                break;
            default:
                break;
        }
    }

    /// <summary>
    ///  获取当前该道具id等具体信息
    /// </summary>
    /// <param name="girdId"></param>
    private static FriendSlot GetCurData(int girdId)
    {
        // For a girdId outside 0–7 no case matches, and this new FriendSlot is returned with none
        // of its fields set.
        FriendSlot item = new FriendSlot();
        switch (girdId)
        {
            case 0:
                // The slot must have been saved first: a missing key reads as an empty string, and
                // int.Parse throws a FormatException on it.
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_ZORO));
                // This count key matches the one SaveItemData builds, for example "ITEM_ZORO0". A
                // missing count reads as 0.
                item.Num = PlayerPrefs.GetInt(ITEM_ZORO + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_ZOROType"));
                break;
            case 1:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_ONE));
                item.Num = PlayerPrefs.GetInt(ITEM_ONE + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_ONEType"));
                break;
            case 2:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_TWO));
                item.Num = PlayerPrefs.GetInt(ITEM_TWO + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_TWOType"));
                break;
            case 3:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_THREE));
                item.Num = PlayerPrefs.GetInt(ITEM_THREE + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_THREEType"));
                break;
            case 4:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_FOUR));
                item.Num = PlayerPrefs.GetInt(ITEM_FOUR + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_FOURType"));
                break;
            case 5:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_FIVE));
                item.Num = PlayerPrefs.GetInt(ITEM_FIVE + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_FIVEType"));
                break;
            case 6:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_SIX));
                item.Num = PlayerPrefs.GetInt(ITEM_SIX + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_SIXType"));
                break;
            case 7:
                item.ID = int.Parse(PlayerPrefs.GetString(ITEM_SEVEN));
                item.Num = PlayerPrefs.GetInt(ITEM_SEVEN + girdId.ToString());
                item.Type = ToGetSlotType(PlayerPrefs.GetString("ITEM_SEVENType"));
                break;
            default:
                break;
        }
        return item;
    }

    /// <summary>
    /// Maps a stored type name back to its FriendSlotType by testing it against eight member names
    /// in turn. string.Equals is ordinal and case-sensitive, so "equip" does not match Equip.
    /// </summary>
    private static FriendSlotType ToGetSlotType(string slotTypeName)
    {
        if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.Equip)))
        {
            return FriendSlotType.Equip;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.Puzzle)))
        {
            return FriendSlotType.Puzzle;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.FishFood)))
        {
            return FriendSlotType.FishFood;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.FishingPole)))
        {
            return FriendSlotType.FishingPole;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.GoldItem)))
        {
            return FriendSlotType.GoldItem;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.Item)))
        {
            return FriendSlotType.Item;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.Shell)))
        {
            return FriendSlotType.Shell;
        }
        else if (slotTypeName.Equals(Enum.GetName(typeof(FriendSlotType), FriendSlotType.Bill)))
        {
            return FriendSlotType.Bill;
        }
        // Any other text, including the empty string read for a missing key, logs a warning and
        // falls back to FishingPole, so callers always get a value.
        Debug.LogWarning("it is wrong string !      " + slotTypeName);
        return FriendSlotType.FishingPole;
    }
    /// <summary>
    /// 获取当前物品槽数据
    /// </summary>
    /// <returns></returns>
    public static List<FriendSlot> GetGalingListData()
    {
        // The result always has eight entries, one per slot 0–7, each read once, in a new random
        // order on every call.
        List<FriendSlot> list = new List<FriendSlot>();
        List<int> curIndex = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            curIndex.Add(i);
        }
        curIndex = GetRndList(curIndex);
        foreach (int i in curIndex)
        {
            FriendSlot item = GetCurData(i);
            list.Add(item);
        }
        return list;
    }

    /// <summary>
    /// 随机提取列表
    /// </summary>
    /// <param name="listorigine"></param>
    /// <returns></returns>
    public static List<int> GetRndList(List<int> listorigine)
    {
        // Repeatedly moves a randomly chosen remaining element to the output, so every order is
        // possible and no element is lost or duplicated. The int overload of Random.Range excludes
        // its max, so num stays within 0..Count-1. The caller's list is emptied. Example: [0,1,2],
        // pick 2 gives [2] and leaves [0,1]; pick 0 gives [2,0] and leaves [1]; the result is
        // [2,0,1].
        List<int> list = new List<int>();
        while (listorigine.Count > 0)
        {
            int num = UnityEngine.Random.Range(0, listorigine.Count);
            list.Add(listorigine[num]);
            listorigine.RemoveAt(num);
        }
        return list;
    }
    #region=========抽宝箱上一次拉取服务器数据时间====

    /// <summary>
    /// 保存刷新宝箱列表时的时间
    /// </summary>
    public static void SaveCurLoadGamblingDataTime(DateTime curdateTime)
    {
        // ToString uses the current culture's format, and GetLastLoadGamblingDateTime reads it
        // back with DateTime.Parse under the current culture. This is the only writer of the
        // stored time, so after a fetch the caller must save here. Otherwise
        // IsNeedToLoadGamblingServerData keeps returning true once a boundary has passed.
        PlayerPrefs.SetString(LAST_LOAD_DATA_TIME_GAMBLING, curdateTime.ToString());
    }

    /// <summary>
    /// 刷新宝箱列表时对应服务器的时间
    /// </summary>
    /// <returns></returns>
    private static DateTime GetLastLoadGamblingDateTime()
    {
        string curData = PlayerPrefs.GetString(LAST_LOAD_DATA_TIME_GAMBLING);
        // If nothing was saved, MinValue makes the next 03:00 boundary fall on 2 January of year
        // 1, so any current time triggers a fetch.
        if (curData != null && curData != string.Empty)
        {
            return DateTime.Parse(curData);
        }
        else
        {
            return DateTime.MinValue;
        }
    }
    /// <summary>
    /// 判断抽宝箱是否需要拉取服务器数据 ，如果资料为空 ，则判断当前时间是否为第二天的3点  或15点，如果是则拉取服务器数据，否则不拉取
    /// </summary>
    /// <returns></returns>
    public static bool IsNeedToLoadGamblingServerData()
    {
        // The PID check comes first. IsPidChanged stores the new PID as a side effect, so only the
        // first call after a player switch returns true here.
        if (IsPidChanged())
        {
            return true;
        }
        DateTime lastdateTime = GetLastLoadGamblingDateTime();

        // Example: last load on day D at 10:00 gives checks at D 15:00 and D+1 03:00; a load at or
        // after D 15:00 waits for D+1 03:00.
        DateTime nextdatetime = lastdateTime.AddDays(1);
        // 03:00 on the calendar day after the last fetch.
        DateTime nextdatetime3 = new DateTime(nextdatetime.Year, nextdatetime.Month, nextdatetime.Day, 3, 0, 0, 0);
        // 15:00 on the same day as the last fetch. It counts only when the last fetch was earlier
        // than it.
        DateTime nextdatetime15 = new DateTime(lastdateTime.Year, lastdateTime.Month, lastdateTime.Day, 15, 0, 0, 0);

        // Example: last fetch on day D at 02:00 gives boundaries at D 15:00 and D+1 03:00. At D
        // 14:00 this returns false; at D 15:30 it returns true.
        if (DateTime.Now.CompareTo(nextdatetime3) >= 0 || (lastdateTime.CompareTo(nextdatetime15) < 0 && DateTime.Now.CompareTo(nextdatetime15) >= 0))
        {
            Debug.Log("update reward !");
            return true;
        }
        return false;

    }
    #endregion
    private static void SaveMyPID()
    {
        // The PID is stored as text. The only caller is IsPidChanged, when it sees a new or
        // missing PID.
        PlayerPrefs.SetString(CURRENT_PID, SingletonSystem<GameData>.Instance.ActorData.PID.ToString());
    }
    private static string GetMyPID()
    {
        return PlayerPrefs.GetString(CURRENT_PID);
    }

    /// <summary>
    /// On the first run nothing is stored, so the empty saved value counts as a change. The current
    /// PID is saved and true is returned.
    /// </summary>
    private static bool IsPidChanged()
    {
        string pid = SingletonSystem<GameData>.Instance.ActorData.PID.ToString();
        string savePid = GetMyPID();
        if (savePid == string.Empty || savePid == null || !savePid.Equals(pid))
        {
            SaveMyPID();
            return true;
        }
        return false;
    }
}
