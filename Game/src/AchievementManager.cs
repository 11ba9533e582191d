/*
 * Keeps the player's achievement records in the shared GameData.AchievementList and builds one
 * ordered display list from them and the ACHIEVEMENT_SETTING table. UpdateList merges incoming
 * records by ID, or installs them whole when nothing is stored, and then rebuilds the list through
 * SortList, which also recomputes hasNew. The sortList getter builds the list on demand while it
 * is still empty. SortList keeps at most one unrewarded row per n_TYPE and can write to
 * AchievementList itself, marking rows it displaces as Rewarded. CompareList orders the result by
 * record state, then by n_TYPE and n_NUMBER.
 */
using System;
using System.Collections.Generic;

public class AchievementManager : SingletonSystem<AchievementManager>
{
    /// <summary>
    /// Set by each SortList run: true when any stored record is in the Ready state. Only SortList
    /// changes it.
    /// </summary>
    private bool mHasNew = false;
    /// <summary>
    /// SortList clears and refills this list on every rebuild; the field itself is never
    /// reassigned.
    /// </summary>
    private List<ACHIEVEMENT_SETTING> mSortList = new List<ACHIEVEMENT_SETTING>();

    public bool hasNew
    {
        get { return mHasNew; }
    }
    public List<ACHIEVEMENT_SETTING> sortList
    {
        get {
            // An empty list is rebuilt on every read, so a table with no rows makes each access
            // run SortList again.
            if (mSortList == null || mSortList.Count == 0)
            {
                SortList();
            }
            return mSortList; 
        }
    }

    public void UpdateList(List<AchievementData> achieveDatas)
    {
        // When records are already stored, incoming ones are merged one at a time; otherwise the
        // incoming list is assigned as the stored list.
        if (SingletonSystem<GameData>.Instance.AchievementList != null)
        {
            for (int i = 0; i < achieveDatas.Count; i++)
            {
                UpdateData(achieveDatas[i]);
            }
        }
        else
        {
            SingletonSystem<GameData>.Instance.AchievementList = achieveDatas;
        }

        // A null or empty update leaves the display list and hasNew unchanged.
        if (achieveDatas != null && achieveDatas.Count > 0)
        {
            SortList();
        }
    }

    /// <summary>
    /// Replaces the first stored record with the same ID, or appends the record when no ID matches.
    /// The list is created first if it is absent.
    /// </summary>
    private void UpdateData(AchievementData data)
    {
        if (SingletonSystem<GameData>.Instance.AchievementList != null)
        {
            for (int i = 0; i < SingletonSystem<GameData>.Instance.AchievementList.Count; i++)
            {
                if (data.ID == SingletonSystem<GameData>.Instance.AchievementList[i].ID)
                {
                    SingletonSystem<GameData>.Instance.AchievementList[i] = data;
                    return;
                }
            }
            SingletonSystem<GameData>.Instance.AchievementList.Add(data);
        }
        else
        {
            SingletonSystem<GameData>.Instance.AchievementList = new List<AchievementData>();
            SingletonSystem<GameData>.Instance.AchievementList.Add(data);
        }
    }

    /// <summary>
    /// Linear search by ID. It returns the first match, or null when nothing is stored or no record
    /// has that ID.
    /// </summary>
    public AchievementData GetAchievement(int constID)
    {
        if (SingletonSystem<GameData>.Instance.AchievementList == null)
            return null;

        for (int i = 0; i < SingletonSystem<GameData>.Instance.AchievementList.Count; i++)
        {
            if (SingletonSystem<GameData>.Instance.AchievementList[i].ID == constID)
            {
                return SingletonSystem<GameData>.Instance.AchievementList[i];
            }
        }
        return null;
    }

    private void SortList()
    {
        mSortList.Clear();
        // Rows are visited in the order the table returns them, and that order decides which row
        // of a type is met first.
        var sortDatas = ConstDataHelp.GetDatas<ACHIEVEMENT_SETTING>(46);
        List<ACHIEVEMENT_SETTING> had = new List<ACHIEVEMENT_SETTING>();
        // Keyed by n_TYPE. It holds the single unrewarded row shown for each type.
        Dictionary<int, ACHIEVEMENT_SETTING> notyet = new Dictionary<int, ACHIEVEMENT_SETTING>();
        for (int i = 0; i < sortDatas.Count; i++)
        {
            var constdata = sortDatas[i];
            var data = GetAchievement(constdata.n_ID);
            if(data != null)
            {
                if (data.enState == AchievementData.State.Rewarded)
                {
                    had.Add(constdata);
                }
                else
                {
                    // A second unrewarded row of the same type wins only if its n_ID is higher. A
                    // row with a lower or equal n_ID is left out of the display list entirely.
                    if (notyet.ContainsKey(constdata.n_TYPE))
                    {
                        if (constdata.n_ID > notyet[constdata.n_TYPE].n_ID)
                        {
                            // The displaced row moves to the rewarded group, and its record is
                            // forced to Rewarded, built from the table row if it is missing.
                            // Example: records 101 Notyet and 102 Ready, both n_TYPE 1. Row 101
                            // enters notyet first, then 102 has the higher ID and displaces it, so
                            // record 101 becomes Rewarded.
                            had.Add(notyet[constdata.n_TYPE]);
                            var tmpdata = GetAchievement(notyet[constdata.n_TYPE].n_ID);
                            if(tmpdata == null)
                            {
                                var keyVal = notyet[constdata.n_TYPE];
                                tmpdata = new AchievementData();
                                tmpdata.ID = keyVal.n_ID;
                                tmpdata.Value = keyVal.n_COUNT;
                                tmpdata.Order = (byte)keyVal.n_NUMBER;
                                tmpdata.enType = (AchievementData.Type)keyVal.n_TYPE;
                                // A record was found for the current row above, so AchievementList
                                // is non-null at this point.
                                SingletonSystem<GameData>.Instance.AchievementList.Add(tmpdata);
                            }
                            tmpdata.enState = AchievementData.State.Rewarded;
                            notyet[constdata.n_TYPE] = constdata;
                        }
                    }
                    else
                    {
                        notyet.Add(constdata.n_TYPE, constdata);
                    }
                }
            }
            else
            {
                // A row with no record only fills an empty slot for its type; later record-less
                // rows of that type are dropped. Example: 101 Rewarded, 102 Ready, 103 no record
                // gives 101 in had, 102 in notyet, and 103 omitted.
                if (!notyet.ContainsKey(constdata.n_TYPE))
                {
                    notyet.Add(constdata.n_TYPE, constdata);
                }
            }
        }

        mSortList.Clear();
        foreach (var keyVal in notyet)
        {
            mSortList.Add(keyVal.Value);
        }
        // Dictionary order does not matter here, because the Sort below reorders every row.
        mSortList.AddRange(had.ToArray());

        mSortList.Sort(CompareList);

        mHasNew = false;
        // Nothing is stored yet when the sortList getter runs before any UpdateList, and hasNew
        // then stays false.
        for (int i = 0; SingletonSystem<GameData>.Instance.AchievementList != null && i < SingletonSystem<GameData>.Instance.AchievementList.Count; i++)
        {
            if (SingletonSystem<GameData>.Instance.AchievementList[i].enState == AchievementData.State.Ready)
            {
                mHasNew = true;
                break;
            }
        }
    }

    /// <summary>
    /// Rows that have records sort before rows without. Among rows with records, Ready comes first,
    /// then Notyet, then Rewarded; equal states fall back to CompareConstData. Any pair of states
    /// not covered here compares as 0.
    /// </summary>
    private int CompareList(ACHIEVEMENT_SETTING a, ACHIEVEMENT_SETTING b)
    {
        AchievementData a_data = GetAchievement(a.n_ID);
        AchievementData b_data = GetAchievement(b.n_ID);
        if (a_data != null && b_data != null)
        {
            if (a_data.enState == b_data.enState)
            {
                return CompareConstData(a, b);
            }
            else if (a_data.enState == AchievementData.State.Ready)
            {
                return -1;
            }
            else if (a_data.enState == AchievementData.State.Rewarded)
            {
                return 1;
            }
            else if (a_data.enState == AchievementData.State.Notyet)
            {
                if (b_data.enState == AchievementData.State.Ready)
                {
                    return 1;
                }
                else if (b_data.enState == AchievementData.State.Rewarded)
                {
                    return -1;
                }
            }
        }
        else if (a_data == null && b_data == null)
        {
            return CompareConstData(a, b);
        }
        else if (a_data == null)
        {
            return 1;
        }
        else if (b_data == null)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Sorts ascending by n_TYPE, then by n_NUMBER. Rows equal in both compare as 0, and List.Sort
    /// is not stable, so their relative order can vary.
    /// </summary>
    private int CompareConstData(ACHIEVEMENT_SETTING a, ACHIEVEMENT_SETTING b)
    {
        if(a.n_TYPE < b.n_TYPE)
        {
            return -1;
        }
        else if(a.n_TYPE > b.n_TYPE)
        {
            return 1;
        }
        else if(a.n_NUMBER < b.n_NUMBER)
        {
            return -1;
        }
        else if(a.n_NUMBER > b.n_NUMBER)
        {
            return 1;
        }
        return 0;
    }
}
