/*
 * Runs the role shop screen on top of the UIBuyPet flow. Setting mSelectIndex loads the role's
 * config row, its two skills, its max-level reward equipment and the player's RoleData, then calls
 * UpdateData to redraw. CheckShowInfoType picks Buy, Lock, LevelUp or LevelMax from that data, and
 * the matching Show* override fills its panel. Buy, level-up, unlock and default-role requests go
 * to ServerResultManager, and successful callbacks call UpdateData again so the panels follow the
 * new GameData. Bullet preview objects are destroyed before the buy, level-up, lock and max-level
 * panels draw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dravalix.MWKShareLib;
using ConstData = ConstDataHelp;

public class UIBuyRole : UIBuyPet
{
    public UIButton skill1Button;
    public UILabel skill1Name;
    public MeshRenderer skill1Icon;

    public UIButton skill2Button;
    public UILabel skill2Name;
    public MeshRenderer skill2Icon;

    public UILabel buyNameLabel;
    public UILabel buyLevelLabel;
    public UILabel buyAtkLabel;

    public UILabel useNameLabel;
    public UILabel useDriveLabel;
    public UILabel useDreamLabel;

    public Transform beforeLVGroup;
    public Transform AfterLVGroup;
    public Transform currentLVGroup;

    public UILabel lockNameLabel;
    public UILabel lockDriveLabel;
    public UILabel lockDreamLabel;

    public GameObject equipClickGroup;
    public UIEquipWearSpaceItem[] equipItems;

    public UISkillInfo skillInfoPanel;



    /// <summary>
    /// Config rows cached by the mSelectIndex setter, so the panels and the skill click handlers
    /// don't look them up again.
    /// </summary>
    ROLE_SETTING mROLE_SETTING;
    ROLE_SKILL mROLE_SKILL1;
    ROLE_SKILL mROLE_SKILL2;
    EQUIP_ITEM_SETTING mEQUIP_ITEM_SETTING;
    /// <summary>
    /// Null when GameData has no RoleData for the selected role. The code treats that as not yet
    /// bought: the Buy or Lock view, level 1, no equipment slots and no use checkbox.
    /// </summary>
    RoleData mSelectRoleData;

    /// <summary>
    /// Bullet previews shown under the level-up before/after groups and the max-level group,
    /// destroyed by ClearButlletModel.
    /// </summary>
    PlayerBullet beforeBullet;
    PlayerBullet afterBullet;
    PlayerBullet currentBullet;


    /// <summary>
    /// Built once, on first access: it holds the IDs of ROLE_SETTING rows with n_OpenClose == 1, in
    /// the order GetDatas returns them. The dot indicator is sized to match.
    /// </summary>
    protected override List<int> mIDList
    {
        get
        {
            if (_IDList == null)
            {
                _IDList = new List<int>();
                List<ROLE_SETTING> indexed = ConstDataHelp.GetDatas<ROLE_SETTING>(ConstData.eType.ROLE_SETTING);
                for (int i = 0; i < indexed.Count; i++)
                {
                    if (indexed[i].n_OpenClose == 1) _IDList.Add(indexed[i].n_ID);
                }
                dotList.init(_IDList.Count);
            }
            return _IDList;
        }
    }

    protected override int mSelectIndex
    {
        // Runs only when the index changes, so selecting the current index again does not reload
        // or redraw.
        set
        {
            if (_selectIndex != value)
            {
                ClearButlletModel();
                _selectIndex = value;
                // Wraps out-of-range indices so paging past either end cycles. With 4 roles, -1
                // becomes 3 and 4 becomes 0. An IndexOf result of -1 also lands on the last role.
                if (_selectIndex < 0) _selectIndex = mIDList.Count - 1;
                else if (_selectIndex >= mIDList.Count) _selectIndex = 0;

                dotList.SetCurrentIndex(_selectIndex);

                mSelectID = mIDList[_selectIndex];

                mROLE_SETTING = ConstDataHelp.Get<ROLE_SETTING>(ConstData.eType.ROLE_SETTING, mSelectID);
                mROLE_SKILL1 = ConstDataHelp.Get<ROLE_SKILL>(ConstData.eType.ROLE_SKILL, mROLE_SETTING.n_SKILL1);
                mROLE_SKILL2 = ConstDataHelp.Get<ROLE_SKILL>(ConstData.eType.ROLE_SKILL, mROLE_SETTING.n_SKILL2);
                mEQUIP_ITEM_SETTING = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(ConstData.eType.EQUIP_ITEM_SETTING, mROLE_SETTING.n_EQUIP_REWARD);

                // Refetched on every change, because ownership differs per role.
                mSelectRoleData = GameData.Instance.GetRoleData(mSelectID);

                UpdateData();

            }
        }
        get
        {
            return _selectIndex;
        }
    }

    

    protected override void Init()
    {
        base.Init();

        UIEventListener.Get(skill1Button.gameObject).onClick += ClickSkill1Button;
        UIEventListener.Get(skill2Button.gameObject).onClick += ClickSkill2Button;

        UIEventListener.Get(equipClickGroup).onClick += ClickEquipButton;
    }

    protected override void SetDefaultID()
    {
        if (GameData.Instance.ActorData.UseRoleID == 0)
            mSelectIndex = 0;
        else
        {
            mSelectIndex = mIDList.IndexOf(GameData.Instance.ActorData.UseRoleID);
            if (mSelectIndex < 0) mSelectIndex = 0;
        }

    }

    protected override void ShowInfo()
    {
        // Refetched so that a purchase or level-up just applied to GameData shows up.
        mSelectRoleData = GameData.Instance.GetRoleData(mSelectID);

        // The 0 is passed as a fixed argument to the base ShowInfo overload.
        ShowInfo(mROLE_SETTING.n_JOB, mROLE_SETTING.n_HIGH_LV, mROLE_SETTING.n_STAR, 0, mROLE_SETTING.n_FEATURE);

        rolePic.material = MainManage.GetAssetManager().GetRolePicMaterial(mROLE_SETTING.n_ID);

        // Current-level and max-level attack are shown together. An unowned role uses level 1
        // through GetCurrentLevel.
        int mCurLvAtk = ConstDataHelp.GetRoleLVATK(mROLE_SETTING.n_ID, GetCurrentLevel());
        int mMaxLvAtk = ConstDataHelp.GetRoleLVATK(mROLE_SETTING.n_ID, mROLE_SETTING.n_HIGH_LV);
        ShowATK(mCurLvAtk, mMaxLvAtk);

        skill1Name.text = ConstDataHelp.GetUIText(mROLE_SKILL1.n_NAME);
        skill1Icon.material = MainManage.GetAssetManager().GetSkillHighLightIcon(mROLE_SKILL1.n_ID);

        skill2Name.text = ConstDataHelp.GetUIText(mROLE_SKILL2.n_NAME);
        skill2Icon.material = MainManage.GetAssetManager().GetSkillHighLightIcon(mROLE_SKILL2.n_ID);

        // Slot IDs are 1-based: element i is bound to slot i + 1. An unowned role gets empty
        // slots.
        for (int i = 0; i < equipItems.Length; i++)
        {
            if (mSelectRoleData == null)
                equipItems[i].SetRoleData(null, null);
            else
                equipItems[i].SetRoleData(new UIEquipWearSpaceItem.ItemData() { currentRoleData = mSelectRoleData, slotID = i + 1 }, null);
        }

        useNameLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_NAME);
        useDriveLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_MOUNT);
        useDreamLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_DREAM);

        // Checked only when this role is the player's current UseRoleID.
        useCheckBox.isChecked = mROLE_SETTING.n_ID == GameData.Instance.ActorData.UseRoleID;

        // Unowned roles get the disable mask and a checkbox collider that ignores clicks, so they
        // can't be set as default.
        disableSelectMask.gameObject.SetActive(mSelectRoleData == null);
        useCheckBox.collider.enabled = mSelectRoleData != null;
    }

    protected override void Show3DView()
    { }

    protected override void ShowBuyGroup()
    {
        ClearButlletModel();

        CurrencyType mCostCurrency = CurrencyType.GOLD;
        int mPirce = 0;
        // If BuyRoleData leaves the ref values unchanged, the GOLD and 0 defaults are shown.
        ConstDataHelp.BuyRoleData(mSelectID, ref mCostCurrency, ref mPirce);

        // Only the sprite for the cost currency shows. A currency other than GOLD or GEM shows
        // neither.
        buyCoinTypeSprite.gameObject.SetActive(mCostCurrency == CurrencyType.GOLD);
        buyDiamondTypeSprite.gameObject.SetActive(mCostCurrency == CurrencyType.GEM);

        buyMoneyLabel.text = mPirce.ToString();

        buyNameLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_NAME);
        buyLevelLabel.text = "LV" + GetCurrentLevel();
        buyAtkLabel.text = ConstDataHelp.GetRoleLVATK(mROLE_SETTING.n_ID, GetCurrentLevel()).ToString();

    }

    protected override void ShowLevelUpGroup()
    {
        ClearButlletModel();

        // Below the cap, the upgrade sub-group shows. At exactly n_HIGH_LV, the max group shows.
        levelUpSubGroup.SetActive(GetCurrentLevel() < mROLE_SETTING.n_HIGH_LV);
        levelUpMaxGroup.SetActive(GetCurrentLevel() == mROLE_SETTING.n_HIGH_LV);

        if (GetCurrentLevel() == mROLE_SETTING.n_HIGH_LV)
        {
            levelMaxLevelLabel.text = "LV." + GetCurrentLevel();
        }
        else
        {
            int mUpUseGold = 0;
            int mCurLvATK = 0;
            // Fetches the gold cost and attack for the current level. Level-ups are priced in gold
            // only, so the coin sprite is forced on and the diamond off.
            ConstDataHelp.GetRoleLVData(mSelectID, GetCurrentLevel(), ref mUpUseGold, ref mCurLvATK);
            levelUpCoinTypeSprite.gameObject.SetActive(true);
            levelUpDiamondTypeSprite.gameObject.SetActive(false);
            levelUpMoneyLabel.text = mUpUseGold.ToString();
            levelUpLastATKLabel.text = mCurLvATK.ToString();
            levelUpNextAtkLabel.text = ConstDataHelp.GetRoleLVATK(mSelectID, GetCurrentLevel() + 1).ToString();
            levelUpLastLevelLabel.text = "LV." + GetCurrentLevel();
            levelUpNextLavelLabel.text = "LV." + (GetCurrentLevel() + 1);
            // Builds two previews for comparison: the bullet at level L under beforeLVGroup and at
            // level L + 1 under AfterLVGroup.
            beforeBullet = CreateBullet(mSelectID, GetCurrentLevel(), beforeLVGroup);
            afterBullet = CreateBullet(mSelectID, GetCurrentLevel() + 1, AfterLVGroup);
            levelUpButton.collider.enabled = true;
        }
    }

    protected override void ShowLockGroup()
    {
        ClearButlletModel();

        lockNameLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_NAME);
        lockDriveLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_MOUNT);
        lockDreamLabel.text = ConstDataHelp.GetUIText(mROLE_SETTING.n_DREAM);

        Chip tmpNowChip = GameData.Instance.GetChipByID(mROLE_SETTING.n_CHIP_ID);
        // Counts a chip missing from inventory as 0.
        int nowCount = (tmpNowChip == null) ? 0 : tmpNowChip.Count;

        itemNameLabel.text = ConstDataHelp.GetChipName(mROLE_SETTING.n_CHIP_ID);
        itemNumberLabel.text = nowCount + "/" + mROLE_SETTING.n_CHIP_UNLOCK;
        itemTexture.material = MainManage.GetAssetManager().GetChipByID(mROLE_SETTING.n_CHIP_ID);

        // Compares held chips with n_CHIP_UNLOCK. With 3/10 the text is blue and the lock message
        // shows. With 10/10 or more it turns green, and the unlock button and shine effect appear
        // instead.
        itemNumberLabel.color = nowCount < mROLE_SETTING.n_CHIP_UNLOCK ? Color.blue : Color.green;
        lockMessageLabel.gameObject.SetActive(nowCount < mROLE_SETTING.n_CHIP_UNLOCK);
        unlcokButton.gameObject.SetActive(nowCount >= mROLE_SETTING.n_CHIP_UNLOCK);

        shineEffect.gameObject.SetActive(nowCount >= mROLE_SETTING.n_CHIP_UNLOCK);
    }

    protected override void ShowFullLevelReward(UIBuyPet.ShowInfoType infoType)
    {
        // The reward equipment widget is created once and reused for every role.
        if (mEquipItem == null)
            mEquipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipItemTransform);

        mEquipItem.SetData(mEQUIP_ITEM_SETTING);
        equipNameLabel.text = ConstDataHelp.GetUIText(mEQUIP_ITEM_SETTING.n_NAME);

        receiveEquipButton.isEnabled = infoType == ShowInfoType.LevelMax;
        // The reward counts as received when the role is owned and its flag is anything but
        // NOT_REWARD. Then the "received" label replaces the button.
        bool isReceived = mSelectRoleData != null && mSelectRoleData.LevelReward != eRewardFlag.NOT_REWARD;
        hasReceivedLabel.gameObject.SetActive(isReceived);
        receiveEquipButton.gameObject.SetActive(!isReceived);
        // Below max level, the button is disabled and covered by the mask.
        disableReceiveMask.gameObject.SetActive(!(infoType == ShowInfoType.LevelMax));

    }

    protected override void ShowLevelMax()
    {
        // Reads mSelectRoleData without a null check. LevelMax is returned by CheckShowInfoType
        // only for owned roles.
        fullLevelLevelLabel.text = "LV." + mSelectRoleData.Level;
        fullLevelAtkLabel.text = ConstDataHelp.GetRoleLVATK(mSelectRoleData.ConstDataID, (int)mSelectRoleData.Level).ToString();


        ClearButlletModel();

        currentBullet = CreateBullet(mSelectID, GetCurrentLevel(), currentLVGroup);
    }

    /// <summary>
    /// Decision order: an owned role is LevelUp below n_HIGH_LV and otherwise LevelMax. An unowned
    /// role is Buy when it has no chip requirement (chip ID or unlock count is 0) or its unlock
    /// flag is set. Otherwise it is Lock, for example 0 chip ID gives Buy, while ID 5 needing 10
    /// chips and no flag gives Lock.
    /// </summary>
    protected override ShowInfoType CheckShowInfoType()
    {
        mSelectRoleData = GameData.Instance.GetRoleData(mSelectID);

        if (mSelectRoleData != null)
        {
            if (mSelectRoleData.Level < mROLE_SETTING.n_HIGH_LV)
            {
                return ShowInfoType.LevelUp;
            }
            else
            {
                return ShowInfoType.LevelMax;
            }
        }
        else if (mROLE_SETTING.n_CHIP_ID == 0
                || mROLE_SETTING.n_CHIP_UNLOCK == 0
                || GameData.Instance.ExtraData.RoleUnlockFlags.Get(mSelectID)
            )
            return ShowInfoType.Buy;

        return ShowInfoType.Lock;
    }

    /// <summary>
    /// Defaults to level 1 for unowned roles, so buy and lock panels show level-1 stats.
    /// </summary>
    protected override int GetCurrentLevel()
    {
        int mLevel = 1;

        if (mSelectRoleData != null) mLevel = mSelectRoleData.Level;

        return mLevel;
    }

    protected override void SendLevelUpRequest()
    {
        int mUpUseGold = 0;
        int mCurLvATK = 0;
        // Checks the upgrade cost against local gold before contacting the server. When short, it
        // shows a message box and sends nothing.
        ConstDataHelp.GetRoleLVData(mSelectID, GetCurrentLevel(), ref mUpUseGold, ref mCurLvATK);

        if (GameData.Instance.ActorData.Gold < mUpUseGold)
        {
            string tip = UIManage.m_UIManageInstance.m_UIPromptBounced.m_landatainstance.GetCurTextData(0);
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, tip, "确定", null);
            return;
        }
        // OnLevelUpResult runs after the server answers.
        ServerResultManager.Instance.UpGradePlayerLv(mSelectID, OnLevelUpResult);
    }

    protected override void SendBuyRequest()
    {

        CurrencyType mCostCurrency = CurrencyType.GOLD;
        int mPirce = 0;
        ConstDataHelp.BuyRoleData(mSelectID, ref mCostCurrency, ref mPirce);

        // GOLD prices are checked against Gold. Every other currency is checked against Gem.
        if (mCostCurrency == CurrencyType.GOLD)
        {
            if (GameData.Instance.ActorData.Gold < mPirce)
            {
                MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, "金币不足,请充值!", "确定", null);
                return;
            }
        }
        else
        {
            if (GameData.Instance.ActorData.Gem < mPirce)
            {
                MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, "钻时不足,请充值!", "确定", null);
                return;
            }
        }

        ServerResultManager.Instance.BuyRole(mSelectID, OnBuyResult);
    }

    protected override void ClickChip()
    {
        // Unlocks with collected chips. The view is refreshed only on success, moving it from Lock
        // to Buy.
        ServerResultManager.Instance.UnlockRole(mSelectID, (bool state, object datas) =>
            {
                if (state)
                {
                    UpdateData();
                }
            });
    }

    protected override void SendReceiveEquip()
    {
        // Sends the claim only for an owned role whose reward is still NOT_REWARD. The callback is
        // null, so nothing here refreshes the panel afterwards.
        if (mSelectRoleData != null && mSelectRoleData.LevelReward == eRewardFlag.NOT_REWARD)
        {
            ServerResultManager.Instance.ReceiveRoleMaxLevelReward(mSelectRoleData.ConstDataID, null);
        }
    }

    protected override void SendUseChanged()
    {
        if (mSelectRoleData != null)
        {
            if (GameData.Instance.ActorData.UseRoleID != mSelectRoleData.ConstDataID)
            {
                // The callback ignores state1 and re-derives the checkbox from UseRoleID, so it
                // stays unchecked unless GameData now names this role.
                ServerResultManager.Instance.SetDafaultRole(mSelectRoleData.ConstDataID, (bool state1, object datas1) =>
                    {
                        useCheckBox.isChecked = mROLE_SETTING.n_ID == GameData.Instance.ActorData.UseRoleID;
                    });
            }
            else
                useCheckBox.isChecked = true;
        }
        else
            useCheckBox.isChecked = false;
    }

    PlayerBullet CreateBullet(int roleID, int level, Transform parent)
    {
        // Sets the manager's bullet data for this role and level before dequeuing, so the dequeued
        // bullet shows that level.
        MainManage.GetBulletManage().PlayerBulletData(roleID, level);
        PlayerBullet mBullet = MainManage.GetBulletManage().PlayerBulletDequeue(Vector3.zero, 0, Vector3.one);

        Transform mBulletTransform = mBullet.transform;
        // Reparents the pooled bullet into the UI group, with a fixed local offset and a 50x scale
        // for display.
        mBulletTransform.parent = parent;
        mBulletTransform.localPosition = new Vector3(0, -80.0f, -6.0f);
        mBulletTransform.localScale = new Vector3(50, 50, 1);

        return mBullet;
    }

    /// <summary>
    /// Destroys any preview bullets that still exist, so previews from an earlier panel don't stay
    /// on screen with the new one.
    /// </summary>
    void ClearButlletModel()
    {
        if (beforeBullet != null)
        {
            UnityEngine.Object.Destroy(beforeBullet.gameObject);
        }

        if (afterBullet != null)
        {
            UnityEngine.Object.Destroy(afterBullet.gameObject);
        }

        if (currentBullet != null)
        {
            UnityEngine.Object.Destroy(currentBullet.gameObject);
        }
    }

    void ClickSkill1Button(GameObject go)
    {
        skillInfoPanel.Open(mROLE_SKILL1);
    }

    void ClickSkill2Button(GameObject go)
    {
        skillInfoPanel.Open(mROLE_SKILL2);
    }

    void ClickEquipButton(GameObject go)
    {
        // The role ID is passed to the equipment screen only when the role is owned. Otherwise
        // selectRoleID keeps its previous value.
        if (mSelectRoleData != null)
        {
            UIManage.m_UIManageInstance.m_UIEquip.selectRoleID = mSelectRoleData.ConstDataID;
        }
        UIManage.m_UIManageInstance.SelectUI(ViewState.UIEquip, false);
    }
    void OnLevelUpResult(bool state, object datas)
    {
        if (state)
        {
            // Plays the effect before UpdateData redraws with the new level.
            this.PlayLevelUpEffect();
            UpdateData();
        }
    }
    void OnBuyResult(bool state, object datas)
    {
        if (state)
        {
            UpdateData();
        }
    }
}
