/*
 * Keeps the client-side copy of one player's state and gives other code read and update access to
 * it. The state covers owned equipment, friends and their three score rankings, mail, the actor
 * profile, chips, pets, roles, the assist helper, revive pricing, battle invites and items. Server
 * data comes in through property setters and Update/Add/Remove methods. These change the shared
 * lists in place and then call ValueChange, which raises OnValueChanged only once currentState is
 * past Login. Equipment entries join server EquipData with config rows fetched through
 * ConstDataHelp. Mail display lists and unread counts are rebuilt from the raw lists by
 * ResetMailStatus. saveLocalDataManager must be assigned before ActorData, and ActorData before
 * the role, pet and slot lookups that read mActorData.
 */
using System;
using System.Collections.Generic;
using Dravalix;
using Dravalix.MWKShareLib;

/// <summary>
/// One shared instance through SingletonSystem&lt;GameData&gt;; several members reach it again
/// through SingletonSystem&lt;GameData&gt;.Instance instead of this.
/// </summary>
public class GameData : SingletonSystem<GameData>
{

    #region Equipment
    /// <summary>
    /// Null until UpdateServerEquipDateToClient runs. AddNewEquipment and RemoveAnEquipData
    /// dereference it without a check, while GetEquipData tolerates null.
    /// </summary>
    private List<EquipmentCoreData> mListOwnEquipment;
    /// <summary>
    /// Every read re-sorts the stored list and replaces the field with the sorted copy, grouped S,
    /// A, B, C with the original order kept inside each grade. For example, [B1, S1, C1, S2]
    /// becomes [S1, S2, B1, C1]. An entry whose quality is none of those four is left out of the
    /// new list and so disappears from the field.
    /// </summary>
    public List<EquipmentCoreData> ReadListOwnEquipment
    {
        get
        {
            SortingEquipmentList(ref mListOwnEquipment);
            return mListOwnEquipment;
        }
    }

    #region Util
    /// <summary>
    /// Fetches every row of config table 41, the same id the single-row lookups below use with an
    /// EquipNo. The result can be null, which the caller checks.
    /// </summary>
    private List<EQUIP_ITEM_SETTING> GetLocalAllEquipment()
    {
        List<EQUIP_ITEM_SETTING> tempList = null;
        tempList = ConstDataHelp.GetDatas<EQUIP_ITEM_SETTING>(41);
        return tempList;
    }

    /// <summary>
    /// Builds a catalogue of every configured equipment at level 1, each marked EquipListArea.
    /// Returns null rather than an empty list when the table yields nothing. Each entry keeps the
    /// blank EquipData created by ParamParseToReturnType, so it has no server identity.
    /// </summary>
    public List<EquipmentCoreData> GetLocalAllEquipmentData()
    {
        List<EQUIP_ITEM_SETTING> allList = GetLocalAllEquipment();
        if (allList == null || allList.Count <= 0)
        {
            return null;
        }
        List<EquipmentCoreData> resultList = new List<EquipmentCoreData>();
        for (int i = 0; i < allList.Count; i++)
        {
            // Level 1 makes ParamParseToReturnType read f_LV1 as the increase.
            EquipmentCoreData temp = ParamParseToReturnType(allList[i], (short)1);
            temp.mLocation = EquipmentLocation.EquipListArea;
            resultList.Add(temp);
        }
        return resultList;
    }

    /// <summary>
    /// Turns one config row plus a level into an EquipmentCoreData. The rank becomes a quality, the
    /// level picks one of the f_LV1..f_LV10 columns as the increase, and that increase is formatted
    /// into the effect text. Wear state, location and the attached EquipData are often overwritten
    /// by callers afterwards.
    /// </summary>
    private EquipmentCoreData ParamParseToReturnType(EQUIP_ITEM_SETTING excleData, short equipLv)
    {

        EquipmentCoreData temp = new EquipmentCoreData();
        // Created before the null check so even the bare result for a missing row carries an
        // EquipData whose level can be set.
        temp.mEquipData = new EquipData();
        if (excleData == null)
        {
            // With no row, quality, texts, price and increase all stay at their defaults. Neither
            // mLocation nor EquipLevel is assigned.
            return temp;
        }

        // Type 0 starts as Initiative and every other type as NotWear. CreateEquipmentCoreData
        // later forces NotWear regardless of type.
        if (excleData.n_EQUIP_TYPE == 0)
        {
            temp.mWearState = EquipmentWearState.Initiative;
        }
        else
        {
            temp.mWearState = EquipmentWearState.NotWear;
        }

        // Only ranks 1 to 4 map to C, B, A and S. Any other rank leaves mQuality at its default,
        // and such an entry then falls out of the list on the next ReadListOwnEquipment sort.
        switch (excleData.n_RANK)
        {
            case 1:
                temp.mQuality = EquipmentQuality.C_Quality;
                break;
            case 2:
                temp.mQuality = EquipmentQuality.B_Quality;
                break;
            case 3:
                temp.mQuality = EquipmentQuality.A_Quality;
                break;
            case 4:
                temp.mQuality = EquipmentQuality.S_Quality;
                break;
        }

        // Every entry sells for coins; the amount is the row's n_PRICE.
        temp.mSellEquipPriceType = EquipPriceType.Coin;
        temp.mEquipmentSellPrice = excleData.n_PRICE;
        // The row holds text ids, and GetUIText resolves each one into the displayed string.
        temp.mEquipmentName = ConstDataHelp.GetUIText(excleData.n_NAME);
        temp.mEquipEffectInstructions = ConstDataHelp.GetUIText(excleData.n_EFECT_EXPLAIN);
        temp.mEquipStoryInstructions = ConstDataHelp.GetUIText(excleData.n_STORY_EXPLAIN);
        temp.mEquitAtlasName = excleData.s_PHOTO;
        // Callers that then attach the server EquipData pass that same object's EquipLevel here,
        // so the stored level matches the one used for the increase.
        temp.mEquipData.EquipLevel = equipLv;

        float increaseValue = 0;
        // Levels 1 to 10 pick the matching column. Any other level, including 0, leaves the
        // increase at 0, so a level-3 item gets f_LV3 while a level-11 one gets 0.
        switch (temp.mEquipData.EquipLevel)
        {
            case 1:
                increaseValue = excleData.f_LV1;
                break;
            case 2:
                increaseValue = excleData.f_LV2;
                break;
            case 3:
                increaseValue = excleData.f_LV3;
                break;
            case 4:
                increaseValue = excleData.f_LV4;
                break;
            case 5:
                increaseValue = excleData.f_LV5;
                break;
            case 6:
                increaseValue = excleData.f_LV6;
                break;
            case 7:
                increaseValue = excleData.f_LV7;
                break;
            case 8:
                increaseValue = excleData.f_LV8;
                break;
            case 9:
                increaseValue = excleData.f_LV9;
                break;
            case 10:
                increaseValue = excleData.f_LV10;
                break;
        }

        temp.mEquipedIncrease = increaseValue;
        // The raw effect text set above is replaced here with a version that has the increase
        // worked in by ConstDataHelp.ParseString.
        temp.mEquipEffectInstructions = ConstDataHelp.ParseString(temp.mEquipEffectInstructions, increaseValue);
        // The row's integer effect type is cast straight to EquipEffect, so the numbers in the
        // table must match the enum values.
        temp.mEquipEffect = (EquipEffect)excleData.n_EFECT_TYPE;
        // Keeps the config row id so the entry can be tied back to its table row.
        temp.mExcleRowID = excleData.n_ID;
        return temp;
    }

    /// <summary>
    /// Rebuilds the list grade by grade and assigns the new list through ref, so the caller's
    /// variable points to a fresh list and any list reference taken earlier goes stale. A null or
    /// empty list is left as it is.
    /// </summary>
    public void SortingEquipmentList(ref List<EquipmentCoreData> dataList)
    {
        if (dataList != null && dataList.Count > 0)
        {
            List<EquipmentCoreData> tempList = new List<EquipmentCoreData>();
            // Counting down from 4 emits S first and C last; each GetNeedGradeEquipmentList call
            // scans the whole input once.
            for (int i = 4; i > 0; i--)
            {
                switch (i)
                {
                    case 1:
                        tempList.AddRange(GetNeedGradeEquipmentList(dataList, EquipmentQuality.C_Quality));
                        break;
                    case 2:
                        tempList.AddRange(GetNeedGradeEquipmentList(dataList, EquipmentQuality.B_Quality));
                        break;
                    case 3:
                        tempList.AddRange(GetNeedGradeEquipmentList(dataList, EquipmentQuality.A_Quality));
                        break;
                    case 4:
                        tempList.AddRange(GetNeedGradeEquipmentList(dataList, EquipmentQuality.S_Quality));
                        break;
                }
            }
            dataList = tempList;
        }
    }

    /// <summary>
    /// Keeps the input order of the entries of one quality. Returns null on null or empty input,
    /// which AddRange would not accept, but SortingEquipmentList only calls it with a non-empty
    /// list.
    /// </summary>
    private List<EquipmentCoreData> GetNeedGradeEquipmentList(List<EquipmentCoreData> dataList, EquipmentQuality quality)
    {
        if (dataList == null || dataList.Count <= 0)
        {
            return null;
        }
        List<EquipmentCoreData> tempList = new List<EquipmentCoreData>();
        foreach (var item in dataList)
        {
            if (item.mQuality == quality)
            {
                tempList.Add(item);
            }
        }
        return tempList;

    }
    #endregion

    /// <summary>
    /// Replaces the whole owned list with server data. Null or empty input leaves an empty list,
    /// not null, so the other equipment methods can run afterwards. Each entry is looked up by
    /// EquipNo, parsed at the server level, given the server EquipData and placed in BackpackArea;
    /// wear state here still comes from the config type.
    /// </summary>
    public void UpdateServerEquipDateToClient(List<EquipData> listEquipData)
    {
        mListOwnEquipment = new List<EquipmentCoreData>();
        if (listEquipData == null || listEquipData.Count <= 0)
        {
            return;
        }

        foreach (EquipData item in listEquipData)
        {
            EquipmentCoreData temp = new EquipmentCoreData();

            EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, item.EquipNo);
            temp = ParamParseToReturnType(setting, item.EquipLevel);
            // The server object replaces the blank EquipData so that SeqID, owner and level come
            // from the server.
            temp.mEquipData = item;
            temp.mLocation = EquipmentLocation.BackpackArea;
            mListOwnEquipment.Add(temp);
        }
    }


    /// <summary>
    /// Builds a fresh EquipData owned by the current actor and adds it as a new backpack entry.
    /// mActorData must be set, since its PID is read. The entry is appended without checking for an
    /// existing SeqID.
    /// </summary>
    public void AddNewEquipment(long seqID, int itemID, int itemCount)
    {
        EquipData tempData = new EquipData();
        tempData.SeqID = seqID;
        tempData.OwnerPID = mActorData.PID;
        tempData.EquipNo = itemID;
        AddNewEquipment(tempData);
    }

    /// <summary>
    /// Null is ignored. The new entry goes at the end; the grade order is restored only on the next
    /// ReadListOwnEquipment.
    /// </summary>
    private void AddNewEquipment(EquipData eqData)
    {
        if (eqData != null)
        {
            EquipmentCoreData temp = CreateEquipmentCoreData(eqData);
            mListOwnEquipment.Add(temp);
        }
    }



    public void UpdateEquipmentData(EquipData equip)
    {
        // An upsert by SeqID. When the entry already exists, the raw data is swapped and the
        // increase and effect text are rebuilt for the new level; location and wear state stay.
        EquipmentCoreData equipData = GetEquipData(equip.SeqID);
        if (equipData == null)
        {
            AddNewEquipment(equip);
        }
        else
        {
            // Only the increase and effect text are copied from the rebuilt entry. Name, quality,
            // price and icon stay as first parsed, even if the new data carries a different
            // EquipNo.
            EquipmentCoreData refreshed = CreateEquipmentCoreData(equip);
            equipData.mEquipData = equip;
            equipData.mEquipedIncrease = refreshed.mEquipedIncrease;
            equipData.mEquipEffectInstructions = refreshed.mEquipEffectInstructions;
        }
    }

    /// <summary>
    /// Parses the config row for eqData.EquipNo at eqData's level, then attaches eqData itself. The
    /// result is always in BackpackArea and NotWear, whatever the config type says.
    /// </summary>
    private EquipmentCoreData CreateEquipmentCoreData(EquipData eqData)
    {
        EquipmentCoreData newData = new EquipmentCoreData();
        EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, eqData.EquipNo);
        newData = ParamParseToReturnType(setting, eqData.EquipLevel);
        newData.mEquipData = eqData;
        newData.mLocation = EquipmentLocation.BackpackArea;
        newData.mWearState = EquipmentWearState.NotWear;
        return newData;
    }

    /// <summary>
    /// Removal goes by SeqID only; the other fields of removeData are not compared.
    /// </summary>
    public void RemoveAnEquipData(EquipData removeData)
    {
        RemoveAnEquipData(removeData.SeqID);
    }

    /// <summary>
    /// Removes the first entry with this SeqID and stops; an unknown SeqID changes nothing.
    /// </summary>
    public void RemoveAnEquipData(long seqID)
    {
        for (int i = 0; i < mListOwnEquipment.Count; i++)
        {
            if (mListOwnEquipment[i].mEquipData.SeqID == seqID)
            {
                mListOwnEquipment.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Linear search by SeqID. Returns null when the id is absent or the list has not been built
    /// yet.
    /// </summary>
    public EquipmentCoreData GetEquipData(long equipSeqId)
    {
        if (mListOwnEquipment != null)
        {
            foreach (var item in mListOwnEquipment)
            {
                if (item.mEquipData.SeqID == equipSeqId)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Walks the current role's slot list, where list index i is slot i + 1 for IsEquipSlotUnlock.
    /// Locked slots and ids of 0 or below are skipped. For example, slots [12, 0, 7] with slot 3
    /// locked give only the entry for 12. An id missing from the owned list adds a null element.
    /// CurrentRole must exist, since it is dereferenced.
    /// </summary>
    public List<EquipmentCoreData> GetCurrentRoleEquipData()
    {
        List<EquipmentCoreData> resultList = new List<EquipmentCoreData>();

        if (SingletonSystem<GameData>.Instance.CurrentRole.EquipSlotList != null)
        {
            long newEquipID = 0;
            for (int i = 0; i < CurrentRole.EquipSlotList.Count; i++)
            {


                if (mActorData.IsEquipSlotUnlock(i + 1))//是否解锁
                {
                    newEquipID = SingletonSystem<GameData>.Instance.CurrentRole.EquipSlotList[i];
                    if (newEquipID > 0)
                    {
                        resultList.Add(GetEquipData(newEquipID));
                    }
                }
            }
        }

        return resultList;
    }

    /// <summary>
    /// Strictly below capacity: 49 of 50 used gives true, 50 of 50 gives false.
    /// </summary>
    public bool IsSpaceEnoughToGetEquip()
    {
        if (mActorData.EquipInUseSpace < mActorData.EquipTotalSpace)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Each of slots 1 to 3 has its own unlock rule, taken from DataSetting. Any other slot id,
    /// including 0, returns false.
    /// </summary>
    public bool CheckRoleEquipCanUnLock(int slotID)
    {
        RoleData mainRole;
        int mCurrentCount;
        switch (slotID)
        {

            case 1:
                // GetRoleData returns null if that role is not owned, and the slot then stays
                // locked.
                mainRole = GetRoleData(DataSetting.EQUIP_LOCK1_ROLE_ID);
                if (mainRole != null && mainRole.Level >= DataSetting.EQUIP_LOCK1_ROLE_LEVEL)
                {
                    return true;
                }
                break;
            // Slot 2 depends only on the player's own level.
            case 2:
                if (mActorData.Level >= DataSetting.EQUIP_LOCK2_PLAYER_LEVEL)
                {
                    return true;
                }
                break;
            // Slot 3 counts every owned role in mRoleList, whatever their levels.
            case 3:
                mCurrentCount = mRoleList.Count;
                if (mCurrentCount >= DataSetting.EQUIP_LOCK3_ROLE_COUNT)
                {
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Returns the 1-based slot holding seqID, or 0 when the role does not wear it. For example,
    /// slots [0, 55, 0] with seqID 55 give 2.
    /// </summary>
    public int GetEquipSlotIDByRole(RoleData roleData, long seqID)
    {
        for (int i = 0; i < roleData.EquipSlotList.Count; i++)
        {
            if (roleData.EquipSlotList[i] == seqID)
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// slotIndex is 1-based and is turned into a list index. An index beyond the slot list makes
    /// the List indexer throw. A slot value of 0 matches only an owned entry whose SeqID is 0.
    /// </summary>
    public EquipmentCoreData GetEquipDataByRoleSlot(RoleData roleData, int slotIndex)
    {
        return GetEquipData(roleData.EquipSlotList[slotIndex - 1]);
    }

    /// <summary>
    /// Unlocked with equipment gives HasEquip, and unlocked without equipment gives Empty. Locked
    /// but meeting CheckRoleEquipCanUnLock also gives Empty; locked otherwise gives Lock. The slot
    /// lookup runs before the lock test, so slotIndex must be in range even for a locked slot.
    /// </summary>
    public RoleWearEquipSlotStatus CheckRoleWearStatus(int slotIndex, RoleData roleData)
    {
        bool isUnLock = mActorData.IsEquipSlotUnlock(slotIndex);
        EquipmentCoreData checkData = null;
        if (roleData.EquipSlotList != null)
        {
            checkData = GetEquipDataByRoleSlot(roleData, slotIndex);

        }
        if (isUnLock)
        {
            if (checkData != null)
            {
                return RoleWearEquipSlotStatus.HasEquip;
            }

        }
        else
        {
            bool checkCanUnlock = SingletonSystem<GameData>.Instance.CheckRoleEquipCanUnLock(slotIndex);

            if (checkCanUnlock)
            {
                return RoleWearEquipSlotStatus.Empty;
            }
            else
            {

                return RoleWearEquipSlotStatus.Lock;
            }
        }
        return RoleWearEquipSlotStatus.Empty;
    }

    #endregion

    #region addition
    #region friend friend invite

    /// <summary>
    /// ValueChange compares these as integers, so the order counts. Only Main, Game and SettleMent,
    /// which sit above Login, let change events through.
    /// </summary>
    public enum GameState
    {
        None,
        Login,
        Main,
        Game,
        SettleMent,
        // Signed out / gone offline: below Login, so ValueChange stays muted until the next login.
        LogoutState = -1,
        OFFLINE = -2,
    }

    /// <summary>
    /// Also holds the player's own entry, appended by the FriendList setter. GetFriendIDList
    /// filters that entry out by reference.
    /// </summary>
    public List<FriendData> mFriendList = null;
    /// <summary>
    /// Filled only by the FriendList setter. AddFriend and RemoveFriend leave it as it is, while
    /// UpdateFriend swaps entries in it.
    /// </summary>
    private List<FriendData> mLastWeekRandFriendList = null;
    private List<FriendData> mWeekRankFriendList = null;
    private List<FriendData> mHistoryRankFriendList = null;
    public ActorFriendData ActorFriendData = null;

    /// <summary>
    /// The list passed in is kept by reference and gets the player's own entry appended. The three
    /// ranking lists are shallow copies, holding the same FriendData objects, which RemoveFriend
    /// and UpdateFriend rely on. Null becomes an empty list holding only the player's entry.
    /// </summary>
    public List<FriendData> FriendList
    {
        get { return mFriendList; }
        set
        {
            mFriendList = value;
            if (mFriendList == null) mFriendList = new List<FriendData>();
            // The player's own entry takes part in all three rankings, so SaveBeforeGameFriendData
            // and IsShowLastWeekRank can find the player's position with IndexOf.
            mFriendList.Add(mSelfFriendData);

            mLastWeekRandFriendList = new List<FriendData>();
            mLastWeekRandFriendList.AddRange(mFriendList.ToArray());

            mWeekRankFriendList = new List<FriendData>();
            mWeekRankFriendList.AddRange(mFriendList.ToArray());

            mHistoryRankFriendList = new List<FriendData>();
            mHistoryRankFriendList.AddRange(mFriendList.ToArray());

            // Sorted before notifying, so listeners see ranked lists.
            RefreshFriendRank();
            ValueChange();
        }
    }

    public List<FriendData> LastWeekRankFriendList
    {
        get { return mLastWeekRandFriendList; }
    }

    public List<FriendData> WeekRankFriendList
    {
        get { return mWeekRankFriendList; }
    }

    public List<FriendData> HistoryRankFriendList
    {
        get { return mHistoryRankFriendList; }
    }

    /// <summary>
    /// Linear search by PID. Returns null before FriendList is set; the player's own PID matches
    /// the self entry.
    /// </summary>
    public FriendData GetFriend(int pid)
    {
        if (mFriendList == null) return null;
        for (int i = 0; i < mFriendList.Count; ++i)
        {
            if (mFriendList[i].PID == pid)
            {
                return mFriendList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Needs the FriendList setter to have run, since all three lists are dereferenced. The new
    /// friend is not added to the last-week list.
    /// </summary>
    public void AddFriend(FriendData friend)
    {
        mFriendList.Add(friend);
        mWeekRankFriendList.Add(friend);
        mHistoryRankFriendList.Add(friend);
        RefreshFriendRank();
        ValueChange();
    }

    /// <summary>
    /// An unknown pid removes nothing, but the lists are still re-sorted and ValueChange still
    /// fires.
    /// </summary>
    public void RemoveFriend(int pid)
    {
        for (int i = 0; i < mFriendList.Count; ++i)
        {
            if (mFriendList[i].PID == pid)
            {
                // The ranking lists are trimmed by reference before the entry leaves mFriendList.
                // This works only while the lists still share the same objects, which UpdateFriend
                // keeps by replacing the entry in every list.
                mWeekRankFriendList.Remove(mFriendList[i]);
                mHistoryRankFriendList.Remove(mFriendList[i]);
                mFriendList.RemoveAt(i);
                break;
            }
        }
        RefreshFriendRank();
        ValueChange();
    }

    /// <summary>
    /// An unknown PID replaces nothing, but the lists are still re-sorted and ValueChange still
    /// fires.
    /// </summary>
    public void UpdateFriend(FriendData friend)
    {
        for (int i = 0; i < mFriendList.Count; ++i)
        {
            if (mFriendList[i].PID == friend.PID)
            {
                // The new object replaces the old instance in mFriendList and in every ranking
                // list, so they re-sort on fresh scores and stay shared for RemoveFriend.
                ReplaceFriendInList(mLastWeekRandFriendList, mFriendList[i], friend);
                ReplaceFriendInList(mWeekRankFriendList, mFriendList[i], friend);
                ReplaceFriendInList(mHistoryRankFriendList, mFriendList[i], friend);
                mFriendList[i] = friend;
                break;
            }
        }
        RefreshFriendRank();
        ValueChange();
    }

    /// <summary>
    /// Locates oldFriend with List&lt;T&gt;.IndexOf. When it is absent, the list is left unchanged.
    /// </summary>
    private void ReplaceFriendInList(List<FriendData> list, FriendData oldFriend, FriendData newFriend)
    {
        int index = list.IndexOf(oldFriend);
        if (index >= 0) list[index] = newFriend;
    }

    /// <summary>
    /// Changes SendFPTime in place on the stored object. No re-sort is needed, since none of the
    /// ranking comparers reads that field.
    /// </summary>
    public void UpdateFriendEPTime(int pid, DateTime dt)
    {
        for (int i = 0; i < mFriendList.Count; ++i)
        {
            if (mFriendList[i].PID == pid)
            {
                mFriendList[i].SendFPTime = dt;
                break;
            }
        }
        ValueChange();
    }

    /// <summary>
    /// Each sort skips a null list, so this can run from RefreshSelfFriend(true) before FriendList
    /// has ever been assigned.
    /// </summary>
    private void RefreshFriendRank()
    {
        if (mLastWeekRandFriendList != null)
            mLastWeekRandFriendList.Sort(CompareFriendLastLastWeekRank);
        if (mWeekRankFriendList != null)
            mWeekRankFriendList.Sort(CompareFriendWeekRank);
        if (mHistoryRankFriendList != null)
            mHistoryRankFriendList.Sort(CompareFriendHistoryRank);
    }

    /// <summary>
    /// Lists every PID in mFriendList except the player's own entry, which is matched by reference.
    /// Needs mFriendList to be non-null.
    /// </summary>
    public List<int> GetFriendIDList()
    {
        List<int> tempResult = new List<int>();
        foreach (FriendData item in mFriendList)
        {
            if (item != mSelfFriendData)
            {
                tempResult.Add(item.PID);
            }
        }
        return tempResult;
    }

    /// <summary>
    /// Orders by last-week high score, highest first, with ties going to the lower PID. For
    /// example, A at 900 with PID 5 and B at 900 with PID 3 sort as B, then A.
    /// </summary>
    private int CompareFriendLastLastWeekRank(FriendData a, FriendData b)
    {
        if (a.LastWeekHighScore > b.LastWeekHighScore)
        {
            return -1;
        }
        if (a.LastWeekHighScore < b.LastWeekHighScore)
        {
            return 1;
        }

        return (a.PID < b.PID) ? -1 : 1;
    }

    /// <summary>
    /// Raw invite list, filled by the FriendInviteList setter or AddNewFriendInvite. CollectMail
    /// turns it into FriendInvite mail items.
    /// </summary>
    public List<InviterData> mFriendInviteList = null;


    /// <summary>
    /// Same pattern as the last-week comparer, applied to WeeklyHighScore.
    /// </summary>
    private int CompareFriendWeekRank(FriendData a, FriendData b)
    {
        if (a.WeeklyHighScore > b.WeeklyHighScore)
        {
            return -1;
        }
        if (a.WeeklyHighScore < b.WeeklyHighScore)
        {
            return 1;
        }


        return (a.PID < b.PID) ? -1 : 1;
    }

    /// <summary>
    /// Same pattern again, applied to the all-time HighestScore.
    /// </summary>
    private int CompareFriendHistoryRank(FriendData a, FriendData b)
    {
        if (a.HighestScore > b.HighestScore)
        {
            return -1;
        }
        if (a.HighestScore < b.HighestScore)
        {
            return 1;
        }
        return (a.PID < b.PID) ? -1 : 1;
    }
    #endregion

    #region mail
    /// <summary>
    /// Raw server mails. CollectMail sends Gift and BattleReport mails to the System style and
    /// Message mails to the Friend style.
    /// </summary>
    private List<MailData> mMailList = null;
    private List<OfficialNotificationData> mOfficialNotificationList;

    /// <summary>
    /// Write-only, and null is ignored. Only the raw list changes; the display lists and counts
    /// follow after ResetMailStatus.
    /// </summary>
    public List<MailData> MailList
    {
        set
        {
            if (value == null) return;
            mMailList = value;
            ValueChange();
        }
    }



    /// <summary>
    /// Null is ignored. As with MailList, the invite mail items are rebuilt only by
    /// ResetMailStatus.
    /// </summary>
    public List<InviterData> FriendInviteList
    {

        set
        {
            if (value == null) return;
            mFriendInviteList = value;
            ValueChange();
        }
    }

    /// <summary>
    /// Null is ignored. Announcement items read from this list with ShowType Notice or Both.
    /// </summary>
    public List<OfficialNotificationData> OfficialNotificationList
    {
        get { return mOfficialNotificationList; }
        set
        {
            if (value == null) return;
            mOfficialNotificationList = value;
            ValueChange();
        }
    }

    /// <summary>
    /// Unread count for each style. Filled only by CollectMail, so it is empty until
    /// ResetMailStatus runs.
    /// </summary>
    private Dictionary<MailStyle, int> mMailNewNumbers = new Dictionary<MailStyle, int>();

    /// <summary>
    /// Display items for each style, rebuilt from scratch by each ResetMailStatus.
    /// </summary>
    private Dictionary<MailStyle, List<MailItemData>> mailItemList = new Dictionary<MailStyle, List<MailItemData>>();

    public bool isBind = true;

    /// <summary>
    /// Returns 0 for a style that has not been collected yet.
    /// </summary>
    public int GetMailCount(MailStyle style)
    {

        if (mailItemList.ContainsKey(style)) return mailItemList[style].Count;
        return 0;
    }

    public int GetMailNewCount(MailStyle style)
    {
        if (mMailNewNumbers.ContainsKey(style)) return mMailNewNumbers[style];
        return 0;
    }

    /// <summary>
    /// Returns the live list, not a copy, so TakeMail and ResetMailStatus change what callers hold.
    /// Gives null for a style not collected.
    /// </summary>
    public List<MailItemData> GetMailList(MailStyle style)
    {
        if (mailItemList.ContainsKey(style)) return mailItemList[style];
        return null;
    }

    /// <summary>
    /// Appends without notifying or rebuilding, so the new mails appear in GetMailList only after
    /// ResetMailStatus. A null argument fails at ToArray.
    /// </summary>
    public void AddNewMails(List<MailData> mails)
    {
        if (mMailList == null) mMailList = new List<MailData>();
        mMailList.AddRange(mails.ToArray());

    }

    /// <summary>
    /// Same as AddNewMails, for invites.
    /// </summary>
    public void AddNewFriendInvite(List<InviterData> invites)
    {
        if (mFriendInviteList == null) mFriendInviteList = new List<InviterData>();
        mFriendInviteList.AddRange(invites.ToArray());
    }

    /// <summary>
    /// Reads styles 0 to 3 straight through the dictionary indexer. This expects ResetMailStatus to
    /// have run, since that is what adds a count for each of the four styles.
    /// </summary>
    public bool HasNewMail()
    {
        for (int i = 0; i < 4; i++)
        {
            MailStyle style = (MailStyle)i;
            if (mMailNewNumbers[style] > 0) return true;
        }
        return false;
    }




    /// <summary>
    /// Read flags keyed by style name followed by id, so MailStyle.System with id 1024 gives
    /// "System1024". The whole map is saved through saveLocalDataManager.
    /// </summary>
    private Dictionary<string, MailStatusData> mMailStatus = new Dictionary<string, MailStatusData>();

    /// <summary>
    /// A key with no status reads as unread.
    /// </summary>
    public bool IsMailRead(MailStyle style, Int64 seqId)
    {
        string key = style.ToString() + seqId;
        if (mMailStatus.ContainsKey(key))
        {
            return mMailStatus[key].IsRead;
        }
        return false;
    }

    /// <summary>
    /// Sets the shared status object to read, so the MailItemData holding it sees the change.
    /// Lowers the style's count and saves the whole status map. The style must already be in
    /// mMailNewNumbers, which ResetMailStatus ensures.
    /// </summary>
    public void ReadMail(MailStyle style, Int64 seqId)
    {
        string key = style.ToString() + seqId;
        if (mMailStatus.ContainsKey(key))
        {
            mMailStatus[key].IsRead = true;
        }
        mMailNewNumbers[style]--;
        saveLocalDataManager.SaveMailStatus(mActorData, mMailStatus);
    }

    /// <summary>
    /// Drops the status and the raw entry: from mMailList by SequenceID for System and Friend, or
    /// from the invites by PID for FriendInvite. It also drops the display item, then calls
    /// ResetMailStatus, which rebuilds all styles from the trimmed raw lists and the saved
    /// statuses.
    /// </summary>
    public void TakeMail(MailStyle style, Int64 seqId)
    {
        string key = style.ToString() + seqId;
        if (mMailStatus.ContainsKey(key))
        {
            mMailStatus.Remove(key);
        }

        if (style == MailStyle.System || style == MailStyle.Friend)
        {
            for (int i = 0; i < mMailList.Count; i++)
            {
                if (mMailList[i].SequenceID == seqId)
                {
                    mMailList.RemoveAt(i);
                    break;
                }
            }
        }
        else if (style == MailStyle.FriendInvite)
        {
            for (int i = 0; i < mFriendInviteList.Count; i++)
            {
                // Invites are keyed by the inviter's PID, which CollectMail also stores as their
                // SeqID.
                if (mFriendInviteList[i].PID == seqId)
                {
                    mFriendInviteList.RemoveAt(i);
                    break;
                }
            }
        }

        // Indexes the dictionary directly, so the style must already have been collected.
        List<MailItemData> tempMailList = mailItemList[style];

        for (int i = 0; i < tempMailList.Count; i++)
        {
            if (tempMailList[i].status.SeqID == seqId)
            {
                tempMailList.RemoveAt(i);
                break;
            }
        }
        ResetMailStatus();


    }

    /// <summary>
    /// Rebuilds every mail view. The three dictionaries are cleared first because CollectMail uses
    /// Dictionary.Add, which throws on a key that already exists. Saved statuses are then re-read
    /// and styles 0 to 3 collected in order, ending with a single notification.
    /// </summary>
    public void ResetMailStatus()
    {
        mailItemList.Clear();
        mMailNewNumbers.Clear();
        mMailStatus.Clear();


        Dictionary<string, MailStatusData> tempDatas = saveLocalDataManager.ReadMailStatus(mActorData);
        for (int i = 0; i < 4; i++)
        {
            CollectMail((MailStyle)i, tempDatas);
        }
        ValueChange();
    }

    /// <summary>
    /// Registers an empty item list and a zero count for the style first, so an early return on a
    /// null raw list still leaves the style present with 0 unread. Each item shares its status
    /// object with mMailStatus: the saved one when its key exists, otherwise a new unread one.
    /// </summary>
    private void CollectMail(MailStyle style, Dictionary<string, MailStatusData> tempDatas)
    {
        List<MailItemData> tempItemList = new List<MailItemData>();
        mailItemList.Add(style, tempItemList);

        int unReadNumber = 0;
        mMailNewNumbers.Add(style, unReadNumber);
        switch (style)
        {
            case MailStyle.Friend:
            case MailStyle.System:
                if (mMailList == null) return;
                for (int i = 0; i < mMailList.Count; i++)
                {
                    MailData data = mMailList[i];
                    // Gift and BattleReport go to System and Message goes to Friend. Every other
                    // mail type is skipped for both styles.
                    if ((data.Type == MailData.MailType.Gift && style == MailStyle.System) ||
                         (data.Type == MailData.MailType.Message && style == MailStyle.Friend) || (data.Type == MailData.MailType.BattleReport && style == MailStyle.System))
                    {
                        string key = style.ToString() + data.SequenceID;
                        MailStatusData tempData = null;

                        if (tempDatas.ContainsKey(key)) tempData = tempDatas[key];
                        else
                        {
                            MailStatusData status = new MailStatusData();
                            status.SeqID = data.SequenceID;
                            status.mailStyle = style;
                            status.IsRead = false;
                            tempData = status;
                        }

                        // The ContainsKey guard skips Add when two mails of one style share a
                        // SequenceID, so the second does not throw here.
                        if (!mMailStatus.ContainsKey(key)) mMailStatus.Add(key, tempData);

                        tempItemList.Add(new MailItemData() { mail = data, status = tempData, });
                        if (!tempData.IsRead) unReadNumber++;
                    }
                }
                break;
            case MailStyle.Announcement:
                if (mOfficialNotificationList == null) return;
                for (int i = 0; i < mOfficialNotificationList.Count; i++)
                {
                    OfficialNotificationData data = mOfficialNotificationList[i];
                    if (data.ShowType == NoticeShowType.Notice || data.ShowType == NoticeShowType.Both)
                    {
                        // Announcements are keyed by their notice ID.
                        string key = style.ToString() + data.ID;
                        MailStatusData tempData = null;
                        if (tempDatas.ContainsKey(key)) tempData = tempDatas[key];
                        else
                        {
                            MailStatusData status = new MailStatusData();
                            status.SeqID = data.ID;
                            status.mailStyle = style;
                            status.IsRead = false;
                            tempData = status;
                        }
                        // Unguarded Add: two notices with the same ID would throw here.
                        mMailStatus.Add(key, tempData);
                        tempItemList.Add(new MailItemData() { noticData = data, status = tempData });
                        if (!mMailStatus[key].IsRead) unReadNumber++;
                    }
                }
                break;
            case MailStyle.FriendInvite:
                if (mFriendInviteList == null) return;
                for (int i = 0; i < mFriendInviteList.Count; i++)
                {
                    InviterData data = mFriendInviteList[i];
                    string key = style.ToString() + data.PID;
                    MailStatusData tempData = null;
                    if (tempDatas.ContainsKey(key)) tempData = tempDatas[key];
                    else
                    {
                        MailStatusData status = new MailStatusData();
                        status.SeqID = data.PID;
                        status.mailStyle = style;
                        status.IsRead = false;
                        tempData = status;
                    }
                    mMailStatus.Add(key, tempData);
                    tempItemList.Add(new MailItemData() { inviteData = data, status = tempData });
                    if (!mMailStatus[key].IsRead) unReadNumber++;
                }
                break;
        }

        // The final tally is written after the loop; every early-return path above keeps the 0
        // added at the start.
        mMailNewNumbers[style] = unReadNumber;
    }
    #endregion

    #region actor data
    /// <summary>
    /// Local storage for login times and mail read flags. It must be set before ActorData, ReadMail
    /// or ResetMailStatus is used.
    /// </summary>
    public ISaveLocalDataManager saveLocalDataManager;
    /// <summary>
    /// Raised only by ValueChange, so nothing fires while currentState is at or below Login.
    /// </summary>
    public Action OnValueChanged;
    private Actor mActorData;
    /// <summary>
    /// The previous login time from local storage, captured before the new one is saved over it.
    /// IsDayFirstLogin compares against it.
    /// </summary>
    public DateTime LastLoginTime;
    /// <summary>
    /// This and the next two fields are snapshots taken by SaveBeforeGameFriendData; ResetData does
    /// not clear them.
    /// </summary>
    public int LastFriendWeekRankIndex;
    public FriendData LastSelfFriendWeekRankData;
    public Actor LastActorData;
    /// <summary>
    /// Null is ignored. The saved login time is read before the current one is written, because the
    /// other order would only read back this session's own value. RefreshSelfFriend(true) then
    /// copies the new profile into the self entry and re-sorts the rankings.
    /// </summary>
    public Actor ActorData
    {
        get { return mActorData; }
        set
        {
            if (value == null) return;
            mActorData = value;
            LastLoginTime = saveLocalDataManager.ReadLoginTime(mActorData);
            saveLocalDataManager.SaveLoginTime(mActorData, mActorData.LastLoginTime);
            RefreshSelfFriend(true);
            ValueChange();
            mSelfFriendData.Clone();
        }
    }

    /// <summary>
    /// Takes clones of the self entry and the actor, so later changes to the live objects leave the
    /// snapshot as it was. The weekly index is found by reference and is -1 if the self entry is
    /// not in that list.
    /// </summary>
    public void SaveBeforeGameFriendData()
    {
        LastSelfFriendWeekRankData = UIHelper.Clone(mSelfFriendData);
        LastFriendWeekRankIndex = mWeekRankFriendList.IndexOf(mSelfFriendData);
        LastActorData = UIHelper.Clone(mActorData);
    }

    public FriendData SelfFriendData
    {
        get { return mSelfFriendData; }
    }

    private FriendData mSelfFriendData;
    private ActorExtraData mExtraData;
    private StaticActivityData mStaticAct;

    /// <summary>
    /// This setter and the next two ignore null and notify. The old object stays in place when null
    /// is passed.
    /// </summary>
    public ActorExtraData ExtraData
    {
        get { return mExtraData; }
        set
        {
            if (value == null) return;
            mExtraData = value;
            ValueChange();
        }
    }

    public StaticActivityData StaticAct
    {
        get { return mStaticAct; }
        set
        {
            if (value == null) return;
            mStaticAct = value;
            ValueChange();
        }
    }

    public DailyRewardData ActorDailyRewardData
    {
        get { return mActorDailyRewardData; }
        set
        {
            if (value == null) return;
            mActorDailyRewardData = value;
            ValueChange();
        }
    }

    public List<BuyGoldResultData> TradResultList = null;
    public string currentTradNumber = "";

    private DailyRewardData mActorDailyRewardData = null;
    public List<string> mBroadcastList = new List<string>();
    /// <summary>
    /// Unlike most setters here, this one accepts null.
    /// </summary>
    public List<string> BroadcastList
    {
        get { return mBroadcastList; }
        set
        {
            mBroadcastList = value;
            ValueChange();
        }
    }

    public int lastRankIndex = 0;
    public List<AchievementData> AchievementList = null;

    public List<DailyQuestData> DailyQuestList = null;

    private List<FriendData> mRandomFriendList = null;

    /// <summary>
    /// Writes into the same FriendData object every time, so every friend and ranking list holding
    /// it sees new scores at once. SendFPTime and UniteTime reset to now and UniteCount to 0 on
    /// each call. Once RoleList is set, reading CurrentRole dereferences mActorData.
    /// </summary>
    public void RefreshSelfFriend(bool isRefreshRank = false)
    {
        if (mSelfFriendData == null) mSelfFriendData = new FriendData();
        if (mActorData != null)
        {
            mSelfFriendData.PID = mActorData.PID;
            mSelfFriendData.Name = mActorData.Name;
            mSelfFriendData.Level = mActorData.Level;
            mSelfFriendData.EXP = mActorData.EXP;
            mSelfFriendData.CreateTime = mActorData.CreateTime;
            mSelfFriendData.WeeklyHighScore = mActorData.WeeklyHighScore;
            mSelfFriendData.LastWeekHighScore = mActorData.LastWeekHighScore;
            mSelfFriendData.HighestScore = mActorData.HighestScore;
            mSelfFriendData.TotalBattleCount = mActorData.TotalBattleCount;
            mSelfFriendData.SendFPTime = DateTime.Now;
            mSelfFriendData.LastLoginTime = mActorData.LastLoginTime;
            mSelfFriendData.UniteTime = DateTime.Now;
            mSelfFriendData.UniteCount = 0;
            mSelfFriendData.BattleHighestScore = mActorData.BattleHighestScore;
            mSelfFriendData.BattleTotalBattleCount = mActorData.BattleTotalBattleCount;
            mSelfFriendData.BattleWeeklyHighScore = mActorData.BattleWeeklyHighScore;
        }

        if (CurrentRole != null)
        {
            mSelfFriendData.RoleID = this.CurrentRole.ConstDataID;
            mSelfFriendData.RoleLV = this.CurrentRole.Level;
            mSelfFriendData.ConstDataID = this.CurrentRole.ConstDataID;
        }

        if (CurrentPet != null)
        {
            mSelfFriendData.PetID = CurrentPet.ConstDataID;
            mSelfFriendData.PetLV = CurrentPet.Level;
        }

        if (mExtraData != null)
        {
            mSelfFriendData.WeeklyRank_1 = mExtraData.WeeklyRank_1;
            mSelfFriendData.WeeklyRank_2 = mExtraData.WeeklyRank_2;
            mSelfFriendData.WeeklyRank_3 = mExtraData.WeeklyRank_3;
        }

        // Only the ActorData setter passes true; the pet and role setters refresh the fields
        // without re-sorting.
        if (isRefreshRank) RefreshFriendRank();
    }

    /// <summary>
    /// Configured daily maximum minus uses so far. For example, a maximum of 5 with 2 used gives 3;
    /// the result goes negative if usage exceeds the maximum.
    /// </summary>
    public int GetRemainSystemAssistTimes()
    {
        int sysAssistMaxTimes = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.FriendRecommend);
        return sysAssistMaxTimes - mActorData.SysUniteCount;
    }

    /// <summary>
    /// Lists are emptied in place rather than nulled, so references held elsewhere see them empty.
    /// Owned equipment, the self entry, the Last* snapshots, saveLocalDataManager, OnValueChanged,
    /// currentState and the revive counters are left alone. No ValueChange is raised.
    /// </summary>
    public void ResetData()
    {
        mActorData = null;

        if (TradResultList != null) TradResultList.Clear();
        mExtraData = null;
        mActorDailyRewardData = null;
        if (mBroadcastList != null) mBroadcastList.Clear();
        lastRankIndex = 0;
        currentTradNumber = "";

        if (mChipList != null) mChipList.Clear();
        if (mPetList != null) mPetList.Clear();
        mCurrentPet = null;
        if (mRoleList != null) mRoleList.Clear();
        mCurrentRole = null;
        if (mRandomFriendList != null) mRandomFriendList.Clear();
        AssistFriend = null;
        if (InviteBattleMessageList != null) InviteBattleMessageList.Clear();
        if (mRandomBattlePlayerList != null) mRandomBattlePlayerList.Clear();
        if (mBattleFriendList != null) mBattleFriendList.Clear();
        mBIsInviter = false;
        mBIsReadyGo = false;
        m_battleMapno = 0;
        mBattleFirend = null;
        if (mFriendList != null) mFriendList.Clear();
        if (mLastWeekRandFriendList != null) mLastWeekRandFriendList.Clear();
        if (mWeekRankFriendList != null) mWeekRankFriendList.Clear();
        if (mHistoryRankFriendList != null) mHistoryRankFriendList.Clear();
        ActorFriendData = null;
        lastBuyItemTime = 0;
        if (mItemList != null) mItemList.Clear();
        if (mMailList != null) mMailList.Clear();
        if (mFriendInviteList != null) mFriendInviteList.Clear();
        if (mOfficialNotificationList != null) mOfficialNotificationList.Clear();
        if (mMailStatus != null) mMailStatus.Clear();
        if (mMailNewNumbers != null) mMailNewNumbers.Clear();
        if (mailItemList != null) mailItemList.Clear();
        // Dropped, not emptied: DailyQuestManager only fills a list that is null, and merges into one that exists.
        DailyQuestList = null;
        if (AchievementList != null) AchievementList.Clear();
    }
    #endregion

    #region Chip
    /// <summary>
    /// Null until the ChipList setter runs, and GetChipByID and AddChip need it set.
    /// </summary>
    private List<Chip> mChipList;

    public List<Chip> ChipList
    {
        get { return mChipList; }
        set
        {
            if (value == null) return;
            mChipList = value;
            ValueChange();
        }
    }

    /// <summary>
    /// Skips null slots in the list and returns the first chip with the id, or null.
    /// </summary>
    public Chip GetChipByID(int chipID)
    {
        for (int i = 0; i < mChipList.Count; i++)
        {
            if (mChipList[i] != null && mChipList[i].ChipID == chipID)
            {
                return mChipList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Sets an absolute count rather than adding to it.
    /// </summary>
    public void UpdateChip(Chip chip)
    {
        UpdateChip(chip.ChipID, chip.Count);
    }

    public void UpdateChip(int chipID, short count)
    {
        Chip tempChip = GetChipByID(chipID);
        if (tempChip != null)
        {
            tempChip.Count = count;
        }
        else
        {
            // AddChip notifies too, so a chip that was missing triggers ValueChange twice.
            AddChip(chipID, count);
        }
        ValueChange();
    }

    /// <summary>
    /// updateUI false silences only the existing-chip path, because AddChip always notifies.
    /// </summary>
    public void UpdateChip(int chipID, short count, bool updateUI)
    {
        Chip tempChip = GetChipByID(chipID);
        if (tempChip != null)
        {
            tempChip.Count = count;
        }
        else
        {
            AddChip(chipID, count);
        }
        if (updateUI)
        {
            ValueChange();
        }
    }

    /// <summary>
    /// Adds to the count of an existing chip, or creates one. Through UpdateChip it is reached only
    /// when the chip is missing, so the count given becomes the stored count.
    /// </summary>
    private void AddChip(int chipID, short count)
    {
        Chip tempChip = GetChipByID(chipID);
        if (tempChip == null)
        {
            Chip newChip = new Chip();
            newChip.ChipID = chipID;
            newChip.Count = count;
            mChipList.Add(newChip);
        }
        else
        {
            tempChip.Count += count;
        }
        ValueChange();
    }
    #endregion

    #region Pet
    private List<PetData> mPetList;
    private PetData mCurrentPet;

    /// <summary>
    /// Accepts null. RefreshSelfFriend then takes the pet fields through CurrentPet.
    /// </summary>
    public List<PetData> PetList
    {
        get { return mPetList; }
        set
        {
            mPetList = value;
            RefreshSelfFriend();
            ValueChange();
        }
    }

    public PetData CurrentPet
    {
        get
        {
            // The cached pet is reselected whenever UsePetID changes. If no pet matches (none in use),
            // there is none.
            if (mPetList != null)
                if (mCurrentPet == null || mCurrentPet.ConstDataID != mActorData.UsePetID)
                {
                    mCurrentPet = null;
                    for (int i = 0; i < mPetList.Count; i++)
                    {
                        if (mPetList[i].ConstDataID == mActorData.UsePetID)
                        {
                            mCurrentPet = mPetList[i];
                            break;
                        }
                    }
                }
            return mCurrentPet;
        }
        // The replaced entry is the one matching mActorData.UsePetID, not value's own id. For
        // example, with UsePetID 3, slot 3 receives value. No ValueChange is raised, unlike the
        // CurrentRole setter.
        set
        {
            mCurrentPet = value;
            for (int i = 0; i < mPetList.Count; i++)
            {
                if (mPetList[i].ConstDataID == mActorData.UsePetID)
                {
                    mPetList[i] = value;
                    break;
                }
            }
            RefreshSelfFriend();
        }
    }
    #region SelectPet Setting
    /// <summary>
    /// A plain holder; nothing here reads it.
    /// </summary>
    PET_SETTING mSelectPetSetting;

    public PET_SETTING SelectPetSetting
    {
        get
        {
            return mSelectPetSetting;
        }
        set
        {
            mSelectPetSetting = value;
        }
    }
    #endregion
    /// <summary>
    /// Linear search by config id; null when the pet is not owned.
    /// </summary>
    public PetData GetPetData(int constDataID)
    {
        for (int i = 0; i < mPetList.Count; i++)
        {
            if (mPetList[i].ConstDataID == constDataID) return mPetList[i];
        }
        return null;
    }

    /// <summary>
    /// One above the current pet's level, capped at ConstDataHelp.MAX_PET_LV. A level-12 pet gives
    /// 13, and a pet already at the cap stays at the cap. CurrentPet must not be null.
    /// </summary>
    public int GetPetNextLevel()
    {
        int nextLevel = CurrentPet.Level + 1;
        nextLevel = nextLevel > ConstDataHelp.MAX_PET_LV ? ConstDataHelp.MAX_PET_LV : nextLevel;
        return nextLevel;
    }

    /// <summary>
    /// Replaces the pet with the same config id; an unknown id is ignored. No notification is
    /// raised.
    /// </summary>
    public void UpdatePet(PetData petData)
    {
        for (int i = 0; i < mPetList.Count; i++)
        {
            if (mPetList[i].ConstDataID == petData.ConstDataID)
            {
                mPetList[i] = petData;
                return;
            }
        }
    }
    #endregion

    #region Role
    private List<RoleData> mRoleList;
    private RoleData mCurrentRole;
    public List<Chip> tempChipList;
    /// <summary>
    /// Chosen helper for the current run. Set by SetAssistFriend and cleared by ResetMainGame or
    /// ResetData.
    /// </summary>
    public FriendData AssistFriend;

    public List<RoleData> RoleList
    {
        get { return mRoleList; }
        set
        {
            mRoleList = value;
            RefreshSelfFriend();
            ValueChange();
        }
    }

    /// <summary>
    /// The cached role is reselected only when its id no longer equals mActorData.UseRoleID. A null
    /// mRoleList gives null.
    /// </summary>
    public RoleData CurrentRole
    {
        get
        {
            if (mRoleList == null) return null;
            if (mCurrentRole == null || mCurrentRole.ConstDataID != mActorData.UseRoleID)
            {
                for (int i = 0; i < mRoleList.Count; i++)
                {
                    if (mRoleList[i].ConstDataID == mActorData.UseRoleID)
                    {
                        mCurrentRole = mRoleList[i];
                        break;
                    }
                }
            }
            return mCurrentRole;
        }
        // Replaces the entry matching UseRoleID with the new object, then refreshes the self entry
        // and notifies.
        set
        {
            mCurrentRole = value;
            for (int i = 0; i < mRoleList.Count; i++)
            {
                if (mRoleList[i].ConstDataID == mActorData.UseRoleID)
                {
                    mRoleList[i] = mCurrentRole;
                    break;
                }
            }
            RefreshSelfFriend();
            ValueChange();
        }
    }

    /// <summary>
    /// Linear search by config id; null for a role not owned. CheckRoleEquipCanUnLock relies on
    /// that null.
    /// </summary>
    public RoleData GetRoleData(int constDataID)
    {
        for (int i = 0; i < mRoleList.Count; i++)
        {
            if (mRoleList[i].ConstDataID == constDataID) return mRoleList[i];
        }
        return null;
    }

    /// <summary>
    /// Replaces by config id; an unknown id is ignored, with no notification.
    /// </summary>
    public void UpdateRole(RoleData roleData)
    {
        for (int i = 0; i < mRoleList.Count; i++)
        {
            if (mRoleList[i].ConstDataID == roleData.ConstDataID)
            {
                mRoleList[i] = roleData;
                return;
            }
        }
    }

    /// <summary>
    /// Same capping as GetPetNextLevel, using MAX_ROLE_LV and the current role.
    /// </summary>
    public int GetRoleNextLevel()
    {
        int nextLevel = CurrentRole.Level + 1;
        nextLevel = nextLevel > ConstDataHelp.MAX_ROLE_LV ? ConstDataHelp.MAX_ROLE_LV : nextLevel;
        return nextLevel;
    }
    #endregion


    #region friend haupthelfer
    /// <summary>
    /// Null is ignored. ResetMainGame clears it after a run that used a helper.
    /// </summary>
    public List<FriendData> RandomFriendList
    {
        get { return mRandomFriendList; }
        set
        {
            if (value == null) return;
            mRandomFriendList = value;
            ValueChange();
        }
    }



    public void SetAssistFriend(FriendData f)
    {
        // AssistFriend prefers the stored friend entry. For a stranger, it is set only if the PID
        // is the helper chosen or in the random list (which UISelectFriend clears before the round
        // starts); otherwise it stays null.
        if (f == null) AssistFriend = null;
        else AssistFriend = GetFriend(f.PID) ?? (AssistFriend != null && AssistFriend.PID == f.PID ? f : null);
        if (f == null) return;
        // A stranger is found in mRandomFriendList here, so that list must be set whenever f is
        // not a friend.
        if (AssistFriend == null)
        {
            for (int i = 0; i < mRandomFriendList.Count; i++)
            {
                if (mRandomFriendList[i].PID == f.PID)
                {
                    mRandomFriendList[i] = f;
                    AssistFriend = f;
                    break;
                }
            }
        }
        else
        {
            // A stored friend goes through UpdateFriend, which swaps the object in the friend list
            // and every ranking list and re-sorts them.
            UpdateFriend(f);
        }


    }

    /// <summary>
    /// Null gives Empty; a PID found in the friend list gives Friend; anything else gives
    /// SystemAssist.
    /// </summary>
    public AssistFriendType GetFriendAssistType(FriendData data)
    {
        if (data == null) return AssistFriendType.Empty;
        FriendData tempData = data;
        if (SingletonSystem<GameData>.Instance.GetFriend(tempData.PID) != null)
        {
            return AssistFriendType.Friend;
        }
        else
        {

            return AssistFriendType.SystemAssist;
        }
    }
    #endregion

    #region relive
    /// <summary>
    /// Revives used in the current run. It is reset by ResetMainGame and BattleResetMainGame;
    /// nothing here increments it.
    /// </summary>
    public int ReliveTimes = 0;
    public bool isFirstRelieveUseDiamond = false;//是否首次复活花费了钻石

    /// <summary>
    /// The next revive number is ReliveTimes + 1. At or above ReliveMax the result is 0; otherwise
    /// it is n_NEED3_NUMBER from that row of table 26. With ReliveMax 3, ReliveTimes 1 reads row 2,
    /// while ReliveTimes 2 reaches 3 and gives 0.
    /// </summary>
    public int GetReliveCash()
    {
        int reliveTime = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.ReliveMax);
        int tempTime = ReliveTimes + 1;
        if (tempTime >= reliveTime)
        {
            return 0;
        }
        else
        {
            RELIVE reliveData = ConstDataHelp.Get<RELIVE>(26, tempTime);
            return reliveData.n_NEED3_NUMBER;
        }


    }

    /// <summary>
    /// Returns false with Diamond and 0 once the next revive is beyond ReliveMax. The first revive
    /// tries the NEED1 price and then the NEED2 price. Later revives use NEED2 if the first was
    /// paid in diamonds, otherwise NEED1. On a false return the out values still give the
    /// unaffordable price.
    /// </summary>
    public bool GetCurrentReliveCost(out CurrencyType currencyType, out int money)
    {
        currencyType = CurrencyType.Diamond;
        money = 0;
        int reliveTime = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.ReliveMax);
        int tempTime = ReliveTimes + 1;
        if (tempTime > reliveTime)
        {
            return false;
        }

        RELIVE reliveData = ConstDataHelp.Get<RELIVE>(26, tempTime);
        if (tempTime == 1)
        {
            if (CheckMoneyEnougth((CurrencyType)reliveData.n_NEED1_TYPE, reliveData.n_NEED1_NUMBER))
            {
                currencyType = (CurrencyType)reliveData.n_NEED1_TYPE;
                money = reliveData.n_NEED1_NUMBER;
                return true;
            }
            if (CheckMoneyEnougth((CurrencyType)reliveData.n_NEED2_TYPE, reliveData.n_NEED2_NUMBER))
            {
                currencyType = (CurrencyType)reliveData.n_NEED2_TYPE;
                money = reliveData.n_NEED2_NUMBER;
                return true;
            }
            currencyType = (CurrencyType)reliveData.n_NEED2_TYPE;
            money = reliveData.n_NEED2_NUMBER;
            return false;
        }
        else
        {
            if (isFirstRelieveUseDiamond)
            {
                if (CheckMoneyEnougth((CurrencyType)reliveData.n_NEED2_TYPE, reliveData.n_NEED2_NUMBER))
                {
                    currencyType = (CurrencyType)reliveData.n_NEED2_TYPE;
                    money = reliveData.n_NEED2_NUMBER;
                    return true;
                }
                else
                {
                    currencyType = (CurrencyType)reliveData.n_NEED2_TYPE;
                    money = reliveData.n_NEED2_NUMBER;
                    return false;
                }
            }
            else
            {
                if (CheckMoneyEnougth((CurrencyType)reliveData.n_NEED1_TYPE, reliveData.n_NEED1_NUMBER))
                {
                    currencyType = (CurrencyType)reliveData.n_NEED1_TYPE;
                    money = reliveData.n_NEED1_NUMBER;
                    return true;
                }
                else
                {
                    currencyType = (CurrencyType)reliveData.n_NEED1_TYPE;
                    money = reliveData.n_NEED1_NUMBER;
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Only Diamond, checked against Gem, and Gold, checked against Gold, are handled; any other
    /// currency type is treated as unaffordable.
    /// </summary>
    private bool CheckMoneyEnougth(CurrencyType currencyType, int money)
    {

        if (currencyType == CurrencyType.Diamond)
        {
            if (mActorData.Gem >= money) return true;
        }
        else if (currencyType == CurrencyType.Gold)
        {
            if (mActorData.Gold >= money) return true;
        }
        return false;
    }


    /// <summary>
    /// True only for the first revive when the row's NEED1 amount is more than the player's Gold.
    /// The row is looked up before the first-revive test, whatever the revive number.
    /// </summary>
    public bool CheckIsFirstReliveAndUseDiamond()
    {
        int tempTime = ReliveTimes + 1;


        RELIVE reliveData = ConstDataHelp.Get<RELIVE>(26, tempTime);

        if (tempTime == 1)
        {
            if (reliveData.n_NEED1_NUMBER > mActorData.Gold)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// When a helper was used, mRandomFriendList is cleared, so it must be non-null at that point.
    /// </summary>
    public void ResetMainGame()
    {
        ReliveTimes = 0;
        isFirstRelieveUseDiamond = false;
        if (AssistFriend != null)
        {
            mRandomFriendList.Clear();
            AssistFriend = null;
        }

    }
    #endregion

    #region battle
    /// <summary>
    /// Pending battle invites, added by AddInviteBattleMessage and removed by inviter PID.
    /// </summary>
    public List<InviteBattleMessage> InviteBattleMessageList = new List<InviteBattleMessage>();
    private List<FriendData> mRandomBattlePlayerList = null;
    private List<int> mBattleFriendList = null;
    private bool mBIsInviter = false;
    private bool mBIsReadyGo = false;
    private int m_battleMapno = 0;
    private FriendData mBattleFirend = null;



    /// <summary>
    /// Clearing BattleFriend goes through its setter, so a ValueChange is raised.
    /// </summary>
    public void BattleResetMainGame()
    {
        ReliveTimes = 0;
        isFirstRelieveUseDiamond = false;
        if (BattleFriend != null)
        {
            BattleFriend = null;
        }
    }
    public void AddInviteBattleMessage(string inviteName, int inviteID)
    {
        InviteBattleMessageList.Add(new InviteBattleMessage() { InviteName = inviteName, InvitePID = inviteID });
        ValueChange();
    }

    public List<FriendData> RandomBattlePlayerList
    {
        get { return mRandomBattlePlayerList; }
        set
        {
            if (value == null) return;
            mRandomBattlePlayerList = value;
            ValueChange();
        }
    }

    public List<int> BattleFriendList
    {
        get { return mBattleFriendList; }
        set
        {
            if (value == null) return;
            mBattleFriendList = value;
            ValueChange();
        }
    }

    public bool bIsInviter
    {
        get { return mBIsInviter; }
        set { mBIsInviter = value; }
    }

    public bool bIsReadyGo
    {
        get { return mBIsReadyGo; }
        set { mBIsReadyGo = value; }
    }

    public int battleMapno
    {
        get { return m_battleMapno; }
        set { m_battleMapno = value; }
    }

    public FriendData BattleFriend
    {
        get { return mBattleFirend; }
        set
        {
            mBattleFirend = value;

            ValueChange();
        }
    }

    public void RemoveBattleInvite(InviteBattleMessage msg)
    {
        RemoveBattleInvite(msg.InvitePID);
    }

    /// <summary>
    /// Removes the first invite from this PID; ValueChange fires even when none matched.
    /// </summary>
    public void RemoveBattleInvite(int InvitePID)
    {
        for (int i = 0; i < InviteBattleMessageList.Count; i++)
        {
            if (InviteBattleMessageList[i].InvitePID == InvitePID)
            {
                InviteBattleMessageList.RemoveAt(i);
                break;
            }
        }
        ValueChange();
    }
    #endregion

    #region friend game
    private FriendLotteryData mFriendGameData;
    public CurrencyType RefreshFriendGameCostType;
    public long RefreshFriendGamePrice;

    /// <summary>
    /// Accepts null and always notifies.
    /// </summary>
    public FriendLotteryData FriendGameData
    {
        get { return mFriendGameData; }
        set
        {
            mFriendGameData = value;
            ValueChange();
        }
    }
    #endregion

    #region last login
    /// <summary>
    /// Gates ValueChange; ResetData does not change it.
    /// </summary>
    public GameState currentState = GameState.None;

    public float lastBuyItemTime = 0;

    /// <summary>
    /// A LastLoginTime of DateTime.MinValue counts as the day's first login. Otherwise the result
    /// is true when the stored previous login and the actor's current login fall on different
    /// dates.
    /// </summary>
    public bool IsDayFirstLogin()
    {
        if (LastLoginTime == DateTime.MinValue)
        {
            return true;
        }
        DateTime currentTime = mActorData.LastLoginTime;
        if (!UIHelper.IsTheSameDate(LastLoginTime, currentTime))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when there is no reward record, or when the last receive date is not today's date.
    /// </summary>
    public bool HasWeekPriceCanReceive()
    {
        if (mActorDailyRewardData != null)
        {
            if (UIHelper.IsTheSameDate(mActorDailyRewardData.ReceviedDailyRewardTime, System.DateTime.Now))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Needs a non-zero last-week score and at least 3 entries in mFriendList, where the self entry
    /// counts. The self entry's last-week index must also be below 3. For example, 5 entries with
    /// the player at index 2 give true.
    /// </summary>
    public bool IsShowLastWeekRank()
    {
        if (mActorData.LastWeekHighScore == 0) return false;
        if (mFriendList.Count < 3) return false;
        int index = mLastWeekRandFriendList.IndexOf(mSelfFriendData);
        if (index >= 3) return false;
        return true;
    }
    #endregion

    public void ValueChange()
    {
        // None, Login, LogoutState and OFFLINE all stop here, since each is Login or below.
        if ((int)currentState <= (int)GameState.Login) return;
        if (OnValueChanged != null) OnValueChanged();
    }

    private List<Item> mItemList = null;

    public List<Item> ItemList
    {
        get { return mItemList; }
        set
        {
            mItemList = value;
            ValueChange();
        }
    }

    /// <summary>
    /// Sets an absolute count. A missing item is created through AddItem with that count.
    /// </summary>
    public void UpdateItem(int constDataID, short count)
    {
        Item tempData = GetItem(constDataID);
        if (tempData != null) tempData.Count = count;
        else AddItem(constDataID, count);
        ValueChange();
    }


    public void UpdateItem(int constDataID, short count, bool updateUI)
    {
        Item tempData = GetItem(constDataID);
        if (tempData != null) tempData.Count = count;
        else AddItem(constDataID, count);
        if (updateUI)
        {
            ValueChange();
        }
    }

    /// <summary>
    /// Adds to an existing count and truncates to short, so 32760 + 10 wraps to -32766. A new item
    /// needs mItemList to be set. No ValueChange is raised here.
    /// </summary>
    public void AddItem(int constDataID, short count)
    {
        Item tempData = GetItem(constDataID);
        if (tempData != null) tempData.Count = (short)(tempData.Count + count);
        else
        {
            tempData = new Item();
            tempData.ItemID = constDataID;
            tempData.Count = count;
            mItemList.Add(tempData);
        }
    }



    /// <summary>
    /// Linear search by item id. Null when the list is unset or the id is absent.
    /// </summary>
    public Item GetItem(int id)
    {
        if (mItemList == null) return null;
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].ItemID == id)
            {
                return mItemList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 0 for an item not held.
    /// </summary>
    public int GetItemCount(int id)
    {
        Item tempData = GetItem(id);
        if (tempData != null) return GetItem(id).Count;
        return 0;
    }
    #endregion
}
