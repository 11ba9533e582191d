/*
 * Keeps the player's daily quest progress in GameData.Instance.DailyQuestList current from server
 * lists and builds a display order over all MISSION_SETTING rows. UpdateList either adopts the
 * incoming list or overwrites entries with a matching QuestID, then re-sorts. The order puts
 * CanGet quests first, then HavGet, then Hav, then rows with no progress, and hasNew is set when
 * any entry is CanGet. sortList builds the order lazily.
 */
using System.Collections.Generic;
using Dravalix;

public class DailyQuestManager : SingletonSystem<DailyQuestManager>
{
    /// <summary>
    /// Only SortList sets this, and it stays false until a sort finds a CanGet entry.
    /// </summary>
    bool mHasNew = false;
    public bool hasNew
    {
        get
        {
            return mHasNew;
        }
    }

    List<MISSION_SETTING> mSortList = new List<MISSION_SETTING>();
    public List<MISSION_SETTING> sortList
    {
        get
        {
            // An empty list counts as not built, so the table is parsed again on each access until
            // it yields rows.
            if (mSortList == null || mSortList.Count == 0)
            {
                SortList();
            }
            return mSortList;
        }
    }

    /// <summary>
    /// If a list exists, incoming entries only replace entries with the same QuestID, and quests
    /// with no match are not added; only when no list exists is the incoming list adopted, as the
    /// same object.
    /// </summary>
    public void UpdateList(List<DailyQuestData> dailyQuests)
    {
        if (GameData.Instance.DailyQuestList != null)
        {
            for (int i = 0; i < dailyQuests.Count; i++)
            {
                UpdateData(dailyQuests[i]);
            }
        }
        else
        {
            GameData.Instance.DailyQuestList = dailyQuests;
        }

        // Re-sorts only on a non-empty update, so an empty list leaves both the order and hasNew
        // unchanged.
        if (dailyQuests != null && dailyQuests.Count > 0)
        {
            SortList();
        }
    }

    void UpdateData(DailyQuestData data)
    {
        if (GameData.Instance.DailyQuestList != null)
        {
            for (int i = 0; i < GameData.Instance.DailyQuestList.Count; i++)
            {
                if (data.QuestID == GameData.Instance.DailyQuestList[i].QuestID)
                {
                    GameData.Instance.DailyQuestList[i] = data;
                    break;
                }
            }
        }
        else
        {
            GameData.Instance.DailyQuestList = new List<DailyQuestData>();
            GameData.Instance.DailyQuestList.Add(data);
        }
    }

 
    /// <summary>
    /// A linear search by QuestID that returns null when the quest is absent or no list exists;
    /// CompareList calls it twice per comparison.
    /// </summary>
    public DailyQuestData GetQuest(int constID)
    {
        if (GameData.Instance.DailyQuestList != null)
        {
            for (int i = 0; i < GameData.Instance.DailyQuestList.Count; i++)
            {
                if (GameData.Instance.DailyQuestList[i].QuestID == constID)
                {
                    return GameData.Instance.DailyQuestList[i];
                }
            }
        }
        return null;
    }
  
    /// <summary>
    /// Rebuilds the list from every MISSION_SETTING row, whether or not the player has progress for
    /// it. When DailyQuestList is null the flag stays false.
    /// </summary>
    void SortList()
    {
        mHasNew = false;
        mSortList.Clear();

        List<MISSION_SETTING> list = ConstDataHelp.GetDatas<MISSION_SETTING>((int)ConstTableID.MISSION_SETTING);
        mSortList.AddRange(list.ToArray());
        // List.Sort is not stable, so rows that compare equal can end up in any order.
        mSortList.Sort(CompareList);

        for (int i = 0; GameData.Instance.DailyQuestList != null && i < GameData.Instance.DailyQuestList.Count; i++)
        {
            if (GameData.Instance.DailyQuestList[i].enState == DailyQuestData.State.CanGet)
            {
                mHasNew = true;
                // Stops at the first CanGet entry, after the sort has already finished.
                return;
            }
        }
    }

    /// <summary>
    /// A CanGet quest against a Hav quest returns -1, so the claimable one comes first; two quests
    /// in the same state fall through to CompareConstData.
    /// </summary>
    int CompareList(MISSION_SETTING a, MISSION_SETTING b)
    {
        DailyQuestData dataA = GetQuest(a.n_ID);
        DailyQuestData dataB = GetQuest(b.n_ID);

        if (dataA != null && dataB != null)
        {
            if (dataA.enState == dataB.enState)
            {
                return CompareConstData(a, b);
            }
            else if (dataA.enState == DailyQuestData.State.CanGet)
            {
                return -1;
            }
            else if (dataA.enState == DailyQuestData.State.Hav)
            {
                return 1;
            }
            else if (dataA.enState == DailyQuestData.State.HavGet)
            {
                if (dataB.enState == DailyQuestData.State.CanGet)
                {
                    return 1;
                }
                else if (dataB.enState == DailyQuestData.State.Hav)
                {
                    return -1;
                }
            }
        }
        else
        {
            if (dataA == null && dataB == null)
            {
                return CompareConstData(a, b);
            }

            if (dataA == null)
            {
                return 1;
            }
            if (dataB == null)
            {
                return -1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Higher n_NUMBER sorts first, so a row with 5 comes before one with 2.
    /// </summary>
    int CompareConstData(MISSION_SETTING a, MISSION_SETTING b)
    {
        if (a.n_NUMBER < b.n_NUMBER)
        {
            return 1;
        }
        else if (a.n_NUMBER > b.n_NUMBER)
        {
            return -1;
        }

        return 0;
    }
}
