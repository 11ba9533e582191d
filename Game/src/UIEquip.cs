/*
 * Runs the equipment screen: it pages through the player's roles, shows the selected role's three
 * wear slots beside a backpack grid of owned equipment, and turns taps on either into popups.
 * Awake wires buttons and list callbacks and subscribes UpdateDatas to GameData.OnValueChanged, so
 * any data change redraws money, role and backpack. Role paging and UpdateUI both end in
 * UpdateDatas, which reads the current role page into mSelectRole. Every wear, take-off, sell,
 * unlock or expand action only sends a request through ServerResultManager; the screen redraws
 * when GameData reports the change.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravalix.MWKShareLib;


public class UIEquip : UIBaseMoney
{
    /// <summary>
    /// Ids of UI texts fetched through ConstDataHelp.GetUIText; unlock and sell texts also get
    /// numbers spliced in by ParseString.
    /// </summary>
    public const int BACKPACK_SPACE_IS_MAX_TEXT = 43;
    public const int SELL_EQUIP_TEXT = 37;
    public const int WEAR_THE_SAME_EQUIP_TEXT = 38;
    public const int NO_EQUIP_SPACE_TEXT = 39;
    public const int EQUIP_UNLOCK_TEXT = 35;
    public const int EQUIP_UNLOCK_DIMOND_NOT_ENOUGTH_TEXT = 36;

    /// <summary>
    /// Wear slots are numbered 1 to this count, so loops run i from 0 and pass i + 1 as the slot
    /// ID.
    /// </summary>
    private const int EQUIP_SLOT_COUNT = 3;

    public UIButton equipViewButton;
    public UILabel spaceLabel;
    public UILabel maxSpaceLabel;
    public UIButton addSpaceButton;

    // Role
    public UILabel levelLabel;
    public UILabel nameLabel;
    public UIButton lastRoleButton;
    public UIButton nextRoleButton;
    /// <summary>
    /// Needs at least EQUIP_SLOT_COUNT entries, because UpdateRoleData indexes it up to that count
    /// without a length check.
    /// </summary>
    public UIEquipWearSpaceItem[] woreSpaces;

    public UIPageListComponent rolePageList;

    public UIButton luckyBagButton;
    public UIButton upgradeEquipButton;

    // Backpack
    public UIPageListComponent equipPageList;

    public UIEquipExpandBox expaneBox;
    public UIEquipSellBox sellBox;
    public UIEquipExchange exchangeBox;

    [HideInInspector]
    public int selectRoleID = 0;

    /// <summary>
    /// Current role, reset from the role page list on each page change and redraw; wear, take-off
    /// and info popups all act on it.
    /// </summary>
    private RoleData mSelectRole;

    void Awake()
    {
        InitButton();

        UIEventListener.Get(equipViewButton.gameObject).onClick += ClickEquipViewButton;
        UIEventListener.Get(addSpaceButton.gameObject).onClick += ClickAddSpaceButton;

        UIEventListener.Get(lastRoleButton.gameObject).onClick += ClickLastButton;
        UIEventListener.Get(nextRoleButton.gameObject).onClick += ClickNextButton;
        UIEventListener.Get(luckyBagButton.gameObject).onClick += ClickLuckyBagButton;
        UIEventListener.Get(upgradeEquipButton.gameObject).onClick += ClickUpgradeEquipButton;

        rolePageList.onChangePage += OnRolePageListChangePage;
        equipPageList.selectCallBack += OnEquipListSelectCallback;
        // Paired with the removal in OnDestroy, so a destroyed screen is no longer called when
        // GameData changes.
        SingletonSystem<GameData>.Instance.OnValueChanged += UpdateDatas;
    }

    public void OnDestroy()
    {
         SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateDatas;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        rolePageList.dataList = SingletonSystem<GameData>.Instance.RoleList;
        rolePageList.Reposition();

        int rolePageID = 0;
        // A selectRoleID that GetRoleData does not resolve leaves the page at 0, the first role in
        // RoleList.
        RoleData selectRoleDate = SingletonSystem<GameData>.Instance.GetRoleData(selectRoleID);
        if (selectRoleDate != null)
        {
            rolePageID = SingletonSystem<GameData>.Instance.RoleList.IndexOf(selectRoleDate);
        }
        rolePageList.currentPage = rolePageID;
        // Selection and backpack page are reset on every UpdateUI, so reopening the screen starts
        // at the first backpack page.
        rolePageList.SelectIndex = 0;
        equipPageList.currentPage = 0;
        UpdateDatas();
    }

    public override void ResetUI()
    {
        base.ResetUI();
        // Clearing the id makes the next UpdateUI fall back to whichever page id 0 resolves to.
        selectRoleID = 0;
    }

    /// <summary>
    /// Rebuilds the backpack data: owned equipment first, then null entries padding the list up to
    /// the current capacity, then one more null while capacity is below the configured maximum. For
    /// example, 5 owned items, capacity 8 and a maximum of 20 give 5 items, 3 nulls and 1 extra
    /// null, 9 entries.
    /// </summary>
    private void UpdateDatas()
    {
        UpdateMoney();
        UpdateRoleData();

        // Copied into a new list so the appended nulls never touch GameData's own list.
        List<EquipmentCoreData> coreEquipment = new List<EquipmentCoreData>(SingletonSystem<GameData>.Instance.ReadListOwnEquipment.ToArray());
        for (int i = 0; i < SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace; i++)
        {
            // Count grows as nulls are added, so padding stops exactly at EquipTotalSpace; if more
            // items are owned than the capacity, nothing is added.
            if (i >= coreEquipment.Count)
            {
                coreEquipment.Add(null);
            }
        }
        int equipmentMaxSpace = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.ENUM_VARIABLE_INTEGER_60);
        if (SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace < equipmentMaxSpace)
        {
            coreEquipment.Add(null);
        }
        equipPageList.dataList = coreEquipment;
        // Shows the owned count against capacity, not the length of the padded list.
        spaceLabel.text = SingletonSystem<GameData>.Instance.ReadListOwnEquipment.Count.ToString();
        maxSpaceLabel.text = "/" + SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace.ToString();
    }

    /// <summary>
    /// Assumes currentPage is a valid index into the role list; no range check is made here.
    /// </summary>
    private void UpdateRoleData()
    {
        mSelectRole = rolePageList.dataList[rolePageList.currentPage] as RoleData;
        levelLabel.text = "LV" + mSelectRole.Level;

        // Role name comes from the job text of the ROLE_SETTING row with the role's ConstDataID.
        ROLE_SETTING roleSetting = ConstDataHelp.Get<ROLE_SETTING>(20, mSelectRole.ConstDataID);
        nameLabel.text = ConstDataHelp.GetUIText(roleSetting.n_JOB);

        // Each backpack item and each wear slot is handed the new role, so per-role display in
        // those items follows a role change.
        for (int i = 0; i < equipPageList.listItems.Count; i++)
        {
            UIEquipListItem item = equipPageList.listItems[i] as UIEquipListItem;
            item.SetRoleData(mSelectRole);
        }

        for (int i = 0; i < (int)EQUIP_SLOT_COUNT; i++)
        {
            woreSpaces[i].SetRoleData(new UIEquipWearSpaceItem.ItemData { currentRoleData = mSelectRole, slotID = i + 1 }, ClickWearEquipCallback);
        }
    }

    private void ClickEquipViewButton(GameObject go)
    {
        UIManage.m_UIManageInstance.m_UIEquipViewList.Open();
    }

    private void ClickAddSpaceButton(GameObject go)
    {
        // Maximum check runs first, so a player at the limit sees the limit message even without
        // gems.
        int equipmentMaxSpace = ConstDataHelp.GetIntValue(ENUM_VARIABLE_INTEGER.ENUM_VARIABLE_INTEGER_60);
        if (SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace >= equipmentMaxSpace)
        {
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetUIText(BACKPACK_SPACE_IS_MAX_TEXT), "确定", null);
            return;
        }
        int cost = 0;
        int spaceCount = 0;
        GetExpendEquipListSpaceCost(out cost, out spaceCount);
        // Stops here when CheckEnoughMoney returns false; the expand popup only opens once the
        // cost can be paid.
        if (!UIManage.m_UIManageInstance.CheckEnoughMoney(CurrencyType.GEM, cost))
        {
            return;
        }
        // Cost and new capacity are shown only in the popup; the expand request sent on confirm
        // carries no cost.
        expaneBox.Open(spaceCount, cost, () => { ExpandEquip(); });
    }

    private void ClickLastButton(GameObject go)
    {
        // Only moves the page; the page list's onChangePage handler then calls
        // OnRolePageListChangePage to redraw.
        rolePageList.currentPage--;
    }

    private void ClickNextButton(GameObject go)
    {
        rolePageList.currentPage++;
    }

    private void ClickLuckyBagButton(GameObject go)
    {
        UIManage.m_UIManageInstance.SelectUI(ViewState.UILuckyBag, false);
    }

    private void ClickUpgradeEquipButton(GameObject go)
    {
        UIManage.m_UIManageInstance.m_UIUpgradeEquip.Open();
    }

    private void OnRolePageListChangePage()
    {
        mSelectRole = rolePageList.dataList[rolePageList.currentPage] as RoleData;
        UpdateDatas();
    }

    /// <summary>
    /// Routes a backpack tap by the kind of cell CheckSpaceType reports for the selected data and
    /// index: real equipment opens its info popup, an AddSpace cell runs the same flow as the
    /// expand button, and an empty cell does nothing.
    /// </summary>
    private void OnEquipListSelectCallback()
    {
        UIEquipListItem.SpaceType type = UIEquipListItem.CheckSpaceType(equipPageList.SelectData, equipPageList.SelectIndex);
        switch (type)
        {
            case UIEquipListItem.SpaceType.Equip:
                {
                    EquipmentCoreData coreData = equipPageList.SelectData as EquipmentCoreData;
                    OpenEquipInfo(coreData, false);
                    break;
                }
            case UIEquipListItem.SpaceType.AddSpace:
                {
                    ClickAddSpaceButton(null);
                    break;
                }
            case UIEquipListItem.SpaceType.Empty:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Handler passed to each wear slot: a locked slot ignores the tap, a filled slot opens info
    /// with take-off buttons, and a slot reported as Empty goes to UnlockEquipSpace.
    /// </summary>
    private void ClickWearEquipCallback(int slotID, EquipmentCoreData mCoreData)
    {
        RoleWearEquipSlotStatus status = SingletonSystem<GameData>.Instance.CheckRoleWearStatus(slotID, mSelectRole);
        switch (status)
        {
            case RoleWearEquipSlotStatus.Lock:
                {
                    break;
                }
            case RoleWearEquipSlotStatus.HasEquip:
                {
                    OpenEquipInfo(mCoreData, true);
                    break;
                }
            case RoleWearEquipSlotStatus.Empty:
                {
                    UnlockEquipSpace(slotID);
                    break;
                }
        }
    }

    private void UnlockEquipSpace(int slotID)
    {
        // Price by slot ID comes from GetUnlockSlotMoney; a slot outside 1 to 3 costs 0 and so
        // always takes the first branch.
        int money = GetUnlockSlotMoney(slotID);
        if (SingletonSystem<GameData>.Instance.ActorData.Gem >= money)
        {
            string descText = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(EQUIP_UNLOCK_TEXT), money);
            // Button texts and actions are parallel arrays; the null action makes the first button
            // simply close the box.
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, descText, new[] { "取消", "确定" }, new System.Action[] { null, () => { Singleton<ServerResultManager>.Instance.EquipSlotUnlock(slotID, null); } });
        }
        else
        {
            string descText = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(EQUIP_UNLOCK_DIMOND_NOT_ENOUGTH_TEXT), money);
            // With too few gems the confirm button leads to the game shop instead of sending an
            // unlock.
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, descText, new[] { "取消", "确定" }, new System.Action[] { null, () => { UIManage.m_UIManageInstance.SelectUI(ViewState.UIGameShop); } });
        }
    }

    private void ExpandEquip()
    {
        Singleton<ServerResultManager>.Instance.ExpandEquipSpace();
    }

    /// <summary>
    /// Builds parallel lists of button texts, callbacks and styles for the info popup: a worn item
    /// gets sell and take-off, exclusive gear gets sell only, an item already worn by this role
    /// gets one plain confirm button, and anything else gets sell and wear.
    /// </summary>
    private void OpenEquipInfo(EquipmentCoreData coreData, bool isWearSpace)
    {
        EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, coreData.mEquipData.EquipNo);

        List<System.Action<EquipmentCoreData>> buttonCallback = new List<System.Action<EquipmentCoreData>>();
        List<string> buttonTexts = new List<string>();
        List<BaseButton.ButtonStyle> styles = new List<BaseButton.ButtonStyle>();
        if (isWearSpace)
        {
            styles.Add(BaseButton.ButtonStyle.Pink);
            buttonCallback.Add(InfoSellCallback);
            buttonTexts.Add("卖出");
            styles.Add(BaseButton.ButtonStyle.Blue);
            buttonCallback.Add(InfoTakeOffCallback);
            buttonTexts.Add("取下");
        }
        else
        {
            // 非穿戴装备列表
            if (setting.n_EQUIP_TYPE == 0)
            {
                // 专属装备不能穿戴
                styles.Add(BaseButton.ButtonStyle.Pink);
                buttonCallback.Add(InfoSellCallback);
                buttonTexts.Add("卖出");
            }
            else if (mSelectRole.EquipSlotList != null && mSelectRole.EquipSlotList.Contains(coreData.mEquipData.SeqID))
            {
                // 已穿戴装备
                buttonCallback.Add(null);
                buttonTexts.Add("确定");
            }
            else
            {
                styles.Add(BaseButton.ButtonStyle.Pink);
                buttonCallback.Add(InfoSellCallback);
                buttonTexts.Add("卖出");
                styles.Add(BaseButton.ButtonStyle.Blue);
                buttonCallback.Add(InfoWearCallback);
                buttonTexts.Add("穿戴");
            }
        }

        UIManage.m_UIManageInstance.m_UIEquipInformation.Open(coreData, mSelectRole, buttonTexts.ToArray(), buttonCallback.ToArray(), styles.ToArray());
    }

    private void InfoSellCallback(EquipmentCoreData coreData)
    {
        EQUIP_ITEM_SETTING setting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, coreData.mEquipData.EquipNo);
        // Confirmation text gets the item's name text and its configured price.
        string descText = ConstDataHelp.ParseString(ConstDataHelp.GetUIText(SELL_EQUIP_TEXT), ConstDataHelp.GetUIText(setting.n_NAME), setting.n_PRICE);
        MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, descText, new[] { "取消", "确认" }, new System.Action[] { null, () => 
        {  
            Singleton<ServerResultManager>.Instance.SellEquip(coreData.mEquipData.SeqID);
        }});
    }

    private void InfoTakeOffCallback(EquipmentCoreData coreData)
    {
        // Slot position is looked up from the role and the item's SeqID before the take-off
        // request is sent with false as its flag.
        int positionID = SingletonSystem<GameData>.Instance.GetEquipSlotIDByRole(mSelectRole, coreData.mEquipData.SeqID);
        MainManage.GetAudioManage().PlayTakeOffEquipSound();
        Singleton<ServerResultManager>.Instance.ExchangeEquip(coreData.mEquipData.SeqID, positionID, false, mSelectRole.ConstDataID);
    }

    /// <summary>
    /// Checks run in order: some wear slot on screen must not be locked, the role must not already
    /// wear an item with the same EquipNo, and then the target slot is chosen. With more than one
    /// unlocked slot the player picks one in the exchange box; otherwise the first unlocked slot is
    /// used.
    /// </summary>
    private void InfoWearCallback(EquipmentCoreData coreData)
    {
        if (!CheckRoleHasEmptyEquipSpace())
        {
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetUIText(NO_EQUIP_SPACE_TEXT), "确定", null);
            return;
        }
        if (CheckHasTheSameEquip(mSelectRole, coreData))
        {
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, ConstDataHelp.GetUIText(WEAR_THE_SAME_EQUIP_TEXT), "确定", null);
            return;
        }

        if (CheckUnLockEquipSpaceCount() > 1)
        {
            exchangeBox.Open(mSelectRole, delegate(int index)
            {
                // The exchange box passes a 1-based slot ID, so only positive values send a wear
                // request.
                if (index > 0)
                {
                    MainManage.GetAudioManage().PlayWearEquipSound();
                    Singleton<ServerResultManager>.Instance.ExchangeEquip(coreData.mEquipData.SeqID, index, true, mSelectRole.ConstDataID);
                }
            });
        }
        else
        {
            MainManage.GetAudioManage().PlayWearEquipSound();
            // GetUnLockEquipSpace returns 0 when no slot is unlocked.
            Singleton<ServerResultManager>.Instance.ExchangeEquip(coreData.mEquipData.SeqID, GetUnLockEquipSpace(), true, mSelectRole.ConstDataID);
        }
    }

    /// <summary>
    /// Scans slots 1 to 3 in order against ActorData and returns the first unlocked one; the same
    /// data drives CheckUnLockEquipSpaceCount and the exchange box list.
    /// </summary>
    private int GetUnLockEquipSpace()
    {
        for (int i = 0; i < (int)EQUIP_SLOT_COUNT; i++)
        {
            if (SingletonSystem<GameData>.Instance.ActorData.IsEquipSlotUnlock(i + 1))
            {
                return i + 1;
            }
        }
        return 0;
    }

    private int CheckUnLockEquipSpaceCount()
    {
        int count = 0;
        for (int i = 0; i < (int)EQUIP_SLOT_COUNT; i++)
        {
            if (SingletonSystem<GameData>.Instance.ActorData.IsEquipSlotUnlock(i + 1))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Compares EquipNo, the equipment template, not SeqID, so any two copies of the same equipment
    /// count as the same; slot entries GetEquipData cannot resolve are skipped.
    /// </summary>
    private bool CheckHasTheSameEquip(RoleData roleData, EquipmentCoreData coreData)
    {
        if (roleData.EquipSlotList == null)
        {
            return false;
        }
        for (int i = 0; i < roleData.EquipSlotList.Count; i++)
        {
            EquipmentCoreData checkCoreData = SingletonSystem<GameData>.Instance.GetEquipData(roleData.EquipSlotList[i]);
            if (checkCoreData != null && checkCoreData.mEquipData.EquipNo == coreData.mEquipData.EquipNo)
            {
                return true;
            }
        }
        return false;
    }

    private bool CheckRoleHasEmptyEquipSpace(RoleData roleData)
    {
        for (int i = 0; i < (int)EQUIP_SLOT_COUNT; i++)
        {
            if (SingletonSystem<GameData>.Instance.ActorData.IsEquipSlotUnlock(i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads lock state from the on-screen wear slot items rather than from ActorData; returns
    /// false when the array is null.
    /// </summary>
    private bool CheckRoleHasEmptyEquipSpace()
    {
        if (woreSpaces != null)
        {
            for (int i = 0; i < woreSpaces.Length; i++)
            {
                if (!woreSpaces[i].IsEquipItemLock())
                {
                    return true;
                }
            }
        }
        return false;
    }

    private int GetUnlockSlotMoney(int slotID)
    {
        if (slotID == 1)
        {
            return DataSetting.EQUIP_LOCK1_DIAMOND;
        }
        else if (slotID == 2)
        {
            return DataSetting.EQUIP_LOCK2_DIAMOND;
        }
        else if (slotID == 3)
        {
            return DataSetting.EQUIP_LOCK3_DIAMOND;
        }
        return 0;
    }

    /// <summary>
    /// Capacity grows in steps of EXPEND_EQUIP_LIST_SPACE_COUNT; nextSpaceCount is the next
    /// multiple above the current total and cost rises by COST_ADD per step already reached. For
    /// example, with a step of 10 and 20 slots, count is 2, nextSpaceCount is 30 and nextCost is
    /// COST_1 + COST_ADD.
    /// </summary>
    private void GetExpendEquipListSpaceCost(out int nextCost, out int nextSpaceCount)
    {
        Actor actorData = SingletonSystem<GameData>.Instance.ActorData;
        int count = actorData.EquipTotalSpace / DataSetting.EXPEND_EQUIP_LIST_SPACE_COUNT;
        nextSpaceCount = (count + 1) * DataSetting.EXPEND_EQUIP_LIST_SPACE_COUNT;
        // A total of 0 is treated as free to expand.
        if (actorData.EquipTotalSpace == 0)
        {
            nextCost = 0;
        }
        else
        {
            nextCost = DataSetting.EXPEND_EQUIP_LIST_SPACE_COST_1 + DataSetting.EXPEND_EQUIP_LIST_SPACE_COST_ADD * (count - 1);
        }
    }
}
