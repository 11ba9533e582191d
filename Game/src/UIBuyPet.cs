/*
 * Drives a pet shop screen that pages through the enabled pets and shows one of four panels for
 * the selected pet: buy, level up, unlock with chips, or max level. Changing the selection index
 * loads the pet's settings, the player's pet data and the reward equipment setting, then calls
 * UpdateData. UpdateData picks a state with CheckShowInfoType, refreshes the shared header, ATK
 * bar, 3D model and reward area, and shows only the matching group. Button clicks send server
 * requests whose success callbacks call UpdateData again. UpdateData is also subscribed to
 * GameData.OnValueChanged from Init and unsubscribed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Dravalix;
using Dravalix.MWKShareLib;
using UnityEngine;
using ConstDataType = ConstDataHelp.DataEnum;

public class UIBuyPet : UIBaseMoney
{
    public GameObject returnButton;

    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel levelMaxLabel;
    public GameObject[] stars;

    public UITexture rolePic;

    public UILabel descriptLabel;
    public UILabel specialLabel;
    public UILabel atkLabel;
    public UISlider atkSlider;
    public UIButton lastButton;
    public UIButton nextButton;
    public UIDotList dotList;
    public GameObject dragBase;

    //购买相关
    public GameObject buyGroup;
    public UIButton buyButton;
    public UISprite buyCoinTypeSprite;
    public UISprite buyDiamondTypeSprite;
    public UILabel buyMoneyLabel;
    public UILabel buyDiscription;

    //升级相关
    public GameObject levelUpGroup;
    public GameObject levelUpSubGroup;
    public UILabel levelUpLastATKLabel;
    public UILabel levelUpLastLevelLabel;
    public UILabel levelUpNextAtkLabel;
    public UILabel levelUpNextLavelLabel;
    public UISprite levelUpCoinTypeSprite;
    public UISprite levelUpDiamondTypeSprite;
    public UILabel levelUpMoneyLabel;
    public UIButton levelUpButton;

    public GameObject levelUpMessageGroup;
    public TweenScale levelUpTweenScale;
    public TweenPosition levelUpUpTweenPosition;

    public GameObject levelUpMaxGroup;
    public UILabel levelMaxLevelLabel;

    //锁定定义
    public GameObject lockGroup;
    public UILabel lockIntroLabel;
    public UITexture itemTexture;
    public UILabel itemNumberLabel;
    public UILabel itemNameLabel;
    public UILabel lockMessageLabel;
    public UISprite shineEffect;
    public UIButton unlcokButton;

    #region 已满级

    public GameObject fullLevelGroup;
    public UILabel fullLevelAtkLabel;
    public UILabel fullLevelLevelLabel;
    public UILabel equipNameLabel;
    public UIButton receiveEquipButton;
    public Transform equipItemTransform;
    public UILabel hasReceivedLabel;
    public UISprite disableReceiveMask;

    /// <summary>
    /// Created lazily on the first ShowFullLevelReward call under equipItemTransform and reused
    /// after that.
    /// </summary>
    protected EquipItem mEquipItem;

    #endregion

    public Transform modelView;
    public UICheckbox useCheckBox;
    public UISprite disableSelectMask;

    /// <summary>
    /// Config ID of the selected pet, taken from mIDList at _selectIndex whenever the index
    /// changes.
    /// </summary>
    protected int mSelectID;

    protected List<int> _IDList;

    /// <summary>
    /// Starts at -1, so the first assignment of 0 differs from it and runs the setter's loading
    /// logic.
    /// </summary>
    protected int _selectIndex = -1;

    /// <summary>
    /// Null while the player does not own the selected pet. Several methods treat null as "not
    /// owned".
    /// </summary>
    private PetData mSelectPetData;

    private PET_SETTING mPET_SETTING;

    private EQUIP_ITEM_SETTING mEQUIP_ITEM_SETTING;

    /// <summary>
    /// The currently shown preview model. Create3DModel destroys it before spawning the next one.
    /// </summary>
    protected GameObject mModel3D;

    /// <summary>
    /// Built once on first access and cached. It keeps only PET_SETTING rows whose n_OpenClose is
    /// 1, in table order. The same first access sizes dotList to the count, so the dots match the
    /// pages.
    /// </summary>
    protected virtual List<int> mIDList
    {
        get
        {
            if (_IDList == null)
            {
                _IDList = new List<int>();
                //未开放的需要排除
                List<PET_SETTING> list = ConstDataHelp.GetDatas<PET_SETTING>(ConstDataType.PET_SETTING);
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i].n_OpenClose == 1)
                    {
                        _IDList.Add(list[i].n_ID);
                    }
                }
                dotList.init(_IDList.Count);
            }
            return _IDList;
        }
    }

    protected virtual int mSelectIndex
    {
        get { return _selectIndex; }
        set
        {
            // Assigning the current value does nothing, so nothing is reloaded or redrawn.
            if (_selectIndex != value)
            {
                _selectIndex = value;
                // Out-of-range values wrap around. With 4 pets, going back from 0 gives -1, which
                // becomes 3. Going forward from 3 gives 4, which becomes 0.
                if (_selectIndex < 0)
                {
                    _selectIndex = mIDList.Count - 1;
                }
                else if (_selectIndex >= mIDList.Count)
                {
                    _selectIndex = 0;
                }
                dotList.SetCurrentIndex(_selectIndex);
                mSelectID = mIDList[_selectIndex];
                // The setting, the owned data and the equipment reward are all loaded before
                // UpdateData, because every Show method reads these fields.
                mPET_SETTING = ConstDataHelp.Get<PET_SETTING>(ConstDataType.PET_SETTING, mSelectID);
                mSelectPetData = SingletonSystem<GameData>.Instance.GetPetData(mSelectID);
                mEQUIP_ITEM_SETTING = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(ConstDataType.EQUIP_ITEM_SETTING, mPET_SETTING.n_EQUIP_REWARD);
                UpdateData();
            }
        }
    }

    /// <summary>
    /// CheckShowInfoType chooses the value, and UpdateData shows exactly one matching group for it.
    /// </summary>
    public enum ShowInfoType
    {
        //未解锁
        Buy,
        //升级中
        LevelUp,
        //未激活
        Lock,
        //最高级
        LevelMax
    }

    /// <summary>
    /// Time.time of the last drag that was acted on. It gates OnDragContent.
    /// </summary>
    private float startDragColddownTime;
    private float DRAG_COLD_DOWN_TIME = 0.5f;
    private float DRAG_DISTANCE = 5f;

    public void Awake()
    {
        InitButton();
        Init();
    }

    public void OnDestroy()
    {
        // Removes the handler that Init adds, so GameData no longer calls UpdateData on a
        // destroyed panel.
        SingletonSystem<GameData>.Instance.OnValueChanged -= UpdateData;
    }

    public override void UpdateUI()
    {
        base.UpdateUI();
        // If SetDefaultID leaves the index unchanged, the setter skips UpdateData, so the explicit
        // call below still refreshes the screen.
        SetDefaultID();
        UpdateData();
    }

    public override void ResetUI()
    {
        base.ResetUI();
    }

    protected virtual void Init()
    {
        // Dragging on dragBase pages between pets in the same way as the previous and next
        // buttons.
        UIEventListener.Get(dragBase).onDrag += OnDragContent;
        UIEventListener.Get(lastButton.gameObject).onClick += ClickLastButton;
        UIEventListener.Get(nextButton.gameObject).onClick += ClickNextButton;
        UIEventListener.Get(returnButton).onClick += ClickReturnButton;
        UIEventListener.Get(buyButton.gameObject).onClick += ClickBuyButton;
        UIEventListener.Get(levelUpButton.gameObject).onClick += ClickLevelUpButton;
        UIEventListener.Get(unlcokButton.gameObject).onClick += ClickChipButton;
        UIEventListener.Get(receiveEquipButton.gameObject).onClick += ClickReceiveEquipButton;
        useCheckBox.ResponseOnClickEvent += ResponseOnClick;
        SingletonSystem<GameData>.Instance.OnValueChanged += UpdateData;
    }


    /// <summary>
    /// Starts on the pet the player currently uses. With no pet in use (UsePetID 0), it starts on
    /// the first entry.
    /// </summary>
    protected virtual void SetDefaultID()
    {
        var usePetID = SingletonSystem<GameData>.Instance.ActorData.UsePetID;
        if (usePetID == 0)
        {
            mSelectIndex = 0;
        }
        else
        {
            mSelectIndex = mIDList.IndexOf(usePetID);
            if (mSelectIndex < 0)
            {
                mSelectIndex = 0;
            }
        }
    }

    #region 属性

    protected virtual void ShowInfo()
    {
        // Re-reads the pet data so a purchase or level-up made since the last selection change is
        // reflected.
        mSelectPetData = SingletonSystem<GameData>.Instance.GetPetData(mSelectID);
        ShowInfo(mPET_SETTING.n_NAME, mPET_SETTING.n_HIGH_LV, mPET_SETTING.n_STAR, mPET_SETTING.n_INTRODUCTION, mPET_SETTING.n_FEATURE);
        rolePic.material = MainManage.GetAssetManager().GetPetPicMaterial(mPET_SETTING.n_ID);
        // GetCurrentLevel reports 1 for an unowned pet, so the bar shows level-1 ATK against the
        // max-level ATK.
        int currentATK = ConstDataHelp.GetPetLVATK(mPET_SETTING.n_ID, GetCurrentLevel());
        int maxATK = ConstDataHelp.GetPetLVATK(mPET_SETTING.n_ID, mPET_SETTING.n_HIGH_LV);
        ShowATK(currentATK, maxATK);
        useCheckBox.isChecked = (mPET_SETTING.n_ID == SingletonSystem<GameData>.Instance.ActorData.UsePetID);
        // For an unowned pet, the mask covers the "use" checkbox and its collider is turned off,
        // so it cannot be clicked.
        disableSelectMask.gameObject.SetActive(mSelectPetData == null);
        useCheckBox.collider.enabled = (mSelectPetData != null);
    }

    /// <summary>
    /// Runs in every state, so the reward item is always visible. It can only be claimed in
    /// LevelMax.
    /// </summary>
    protected virtual void ShowFullLevelReward(ShowInfoType infoType)
    {
        if (mEquipItem == null)
        {
            mEquipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipItemTransform);
        }
        mEquipItem.SetData(mEQUIP_ITEM_SETTING);
        equipNameLabel.text = ConstDataHelp.GetUIText(mEQUIP_ITEM_SETTING.n_NAME);
        receiveEquipButton.isEnabled = infoType == ShowInfoType.LevelMax;
        // A nonzero LevelReward counts as already claimed. The received label then replaces the
        // claim button.
        var bHasReceived = mSelectPetData != null && mSelectPetData.LevelReward != 0;
        hasReceivedLabel.gameObject.SetActive(bHasReceived);
        receiveEquipButton.gameObject.SetActive(!bHasReceived);
        disableReceiveMask.gameObject.SetActive(!(infoType == ShowInfoType.LevelMax));
    }


    protected virtual void Show3DView()
    {
        // Unity cannot start a coroutine on an inactive object, so no model is loaded while the
        // panel is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(MainManage.GetAssetManager().LoadPetPrefab(mPET_SETTING.n_ID, Create3DModel));
        }
    }

    protected virtual void ShowBuyGroup()
    {
        CurrencyType buyType = CurrencyType.CURRENCY_TYPE_GOLD;
        int moneyCost = 0;
        // The table supplies the currency and price. Only gold and gems have an icon here.
        ConstDataHelp.BuyPetData(mSelectID, out buyType, out moneyCost);
        buyCoinTypeSprite.gameObject.SetActive(buyType == CurrencyType.CURRENCY_TYPE_GOLD);
        buyDiamondTypeSprite.gameObject.SetActive(buyType == CurrencyType.Gem);
        buyMoneyLabel.text = moneyCost.ToString();
        buyDiscription.text = ConstDataHelp.GetUIText(mPET_SETTING.n_INTRODUCTION);
    }

    protected virtual void ShowLevelUpGroup()
    {
        // Both checks compare the current level with n_HIGH_LV. In the LevelUp state the level is
        // below the cap, so the upgrade details are shown.
        levelUpSubGroup.SetActive(GetCurrentLevel() < mPET_SETTING.n_HIGH_LV);
        levelUpMaxGroup.SetActive(GetCurrentLevel() == mPET_SETTING.n_HIGH_LV);

        if (GetCurrentLevel() == mPET_SETTING.n_HIGH_LV)
        {
            levelMaxLevelLabel.text = "LV." + GetCurrentLevel();
        }
        else
        {
            int levelCost = 0;
            int lastAtk = 0;
            float addRate = 0;
            // Fills in the cost and ATK for the current level, so the left column shows now and
            // the right column shows level+1.
            ConstDataHelp.GetPetLVData(mSelectID, GetCurrentLevel(), out levelCost, out lastAtk, out addRate);
            levelUpCoinTypeSprite.gameObject.SetActive(true);
            levelUpDiamondTypeSprite.gameObject.SetActive(false);
            levelUpMoneyLabel.text = levelCost.ToString();
            levelUpLastATKLabel.text = lastAtk.ToString();
            levelUpNextAtkLabel.text = ConstDataHelp.GetPetLVATK(mSelectID, GetCurrentLevel() + 1).ToString();
            levelUpLastLevelLabel.text = "LV." + GetCurrentLevel();
            levelUpNextLavelLabel.text = "LV." + (GetCurrentLevel() + 1);
        }
    }

    protected virtual void ShowLockGroup()
    {
        var chip = SingletonSystem<GameData>.Instance.GetChipByID(mPET_SETTING.n_CHIP_ID);
        // A missing chip entry counts as zero chips owned.
        int number = chip == null ? 0 : chip.Count;
        itemNameLabel.text = ConstDataHelp.GetChipName(mPET_SETTING.n_CHIP_ID);
        itemNumberLabel.text = number + "/" + mPET_SETTING.n_CHIP_UNLOCK;
        lockIntroLabel.text = ConstDataHelp.GetChipInfo(mPET_SETTING.n_CHIP_ID);
        itemTexture.material = MainManage.GetAssetManager().GetChipByID(mPET_SETTING.n_CHIP_ID);
        // Example: 3 owned of 10 needed shows "3/10" in blue with the lock message. 10 or more
        // shows yellow, with the unlock button and the shine.
        itemNumberLabel.color = (number < mPET_SETTING.n_CHIP_UNLOCK) ? Color.blue : Color.yellow;
        lockMessageLabel.gameObject.SetActive((number < mPET_SETTING.n_CHIP_UNLOCK));
        unlcokButton.gameObject.SetActive((number >= mPET_SETTING.n_CHIP_UNLOCK));
        shineEffect.gameObject.SetActive(number >= mPET_SETTING.n_CHIP_UNLOCK);
    }

    protected virtual void ShowLevelMax()
    {
        // Only called in LevelMax, where mSelectPetData is known to be non-null.
        fullLevelLevelLabel.text = "LV." + mSelectPetData.Level;
        fullLevelAtkLabel.text = ConstDataHelp.GetPetLVATK(mSelectPetData.ConstDataID, (int)mSelectPetData.Level).ToString();
    }

    /// <summary>
    /// Owned pets are LevelUp below n_HIGH_LV and LevelMax at or above it. Unowned pets are Buy if
    /// no chip is configured (ID or count 0) or the unlock flag is already set. Otherwise they are
    /// Lock.
    /// </summary>
    protected virtual ShowInfoType CheckShowInfoType()
    {
        mSelectPetData = SingletonSystem<GameData>.Instance.GetPetData(mSelectID);
        if (mSelectPetData != null)
        {
            if (mSelectPetData.Level < mPET_SETTING.n_HIGH_LV)
            {
                //已拥有,升级
                return ShowInfoType.LevelUp;
            }
            else
            {
                //最高级
                return ShowInfoType.LevelMax;
            }
        }
        else
        {
            if (mPET_SETTING.n_CHIP_ID == 0 || mPET_SETTING.n_CHIP_UNLOCK == 0)
            {
                //不需碎片
                return ShowInfoType.Buy;
            }
            else
            {
                //需要碎片
                if (SingletonSystem<GameData>.Instance.ExtraData.PetUnlockFlags.Get(mSelectID))
                {
                    return ShowInfoType.Buy;
                }
                else
                {
                    return ShowInfoType.Lock;
                }
            }
        }
    }



    #endregion

    protected virtual void SendLevelUpRequest()
    {
        int levelCost, lastAtk;
        float addRate;
        // The cost is for upgrading from the current level. Only gold is checked for level-ups.
        ConstDataHelp.GetPetLVData(mSelectID, GetCurrentLevel(), out levelCost, out lastAtk, out addRate);
        // Without enough gold, the client shows a prompt and sends no request.
        if (SingletonSystem<GameData>.Instance.ActorData.Gold < levelCost)
        {
            string mMessage_object = UIManage.m_UIManageInstance.m_UIPromptBounced.m_landatainstance.GetCurTextData(0);
            MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, mMessage_object, "确定", null, MessageBoxManager.MessageType.Normal);
            return;
        }
        // On success, the level-up animation plays and the screen is redrawn with the new level.
        // Failure leaves the screen unchanged.
        Singleton<ServerResultManager>.Instance.UpgradePetLv(mSelectID, (state, datas) =>
        {
            if (state)
            {
                PlayLevelUpEffect();
                UpdateData();
            }
        });


    }

    protected virtual void SendBuyRequest()
    {
        CurrencyType buyType;
        int moneyCost = 0;
        ConstDataHelp.BuyPetData(mSelectID, out buyType, out moneyCost);
        // Any currency other than gold is checked against the gem balance.
        if (buyType == CurrencyType.CURRENCY_TYPE_GOLD)
        {
            if (SingletonSystem<GameData>.Instance.ActorData.Gold < moneyCost)
            {
                MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, "金币不足,请充值!", "确定", null, MessageBoxManager.MessageType.Normal);
                return;
            }
        }
        else
        {
            if (SingletonSystem<GameData>.Instance.ActorData.Gem < moneyCost)
            {
                MainManage.GetMessageBoxManager().AddNewMessage(string.Empty, "钻时不足,请充值!", "确定", null, MessageBoxManager.MessageType.Normal);
                return;
            }
        }
        Singleton<ServerResultManager>.Instance.BuyPet(mSelectID, (bool state, object datas) =>
        {
            if (state)
            {
                UpdateData();
            }
        });
    }

    protected virtual int GetCurrentLevel()
    {
        // Defaults to 1 when the pet is not owned, so the ATK and level displays have a base
        // level.
        int currentLevel = 1;
        if (mSelectPetData != null)
        {
            currentLevel = (int)mSelectPetData.Level;
        }
        return currentLevel;
    }


    #region 3D模型相关



    private void Create3DModel(GameObject prefab)
    {
        //销毁上一个
        if (mModel3D != null)
        {
            // The old model is destroyed even when the new prefab is null, so the view is left
            // empty instead of showing the previous pet.
            GameObject.Destroy(mModel3D);
        }
        if (prefab == null)
        {
            return;
        }
        //实例化这个模型
        mModel3D = GameObject.Instantiate(prefab) as GameObject;
        Transform modelT = mModel3D.transform;
        PetBattle skillEffect = mModel3D.GetComponent<PetBattle>();
        if (skillEffect != null)
        {
            // The PetBattle component, if present, is turned off on the preview copy.
            skillEffect.enabled = false;
        }
        modelT.parent = modelView;
        modelT.localPosition = new Vector3(0f, 0f, -5f);
        // Sizes the model for the UI: 50 units in x and y. Pet ID 1 is reduced to 40×40, with z
        // scaled from 1 to 0.8.
        modelT.localScale = new Vector3(50f, 50f, 1f);
        if (mPET_SETTING.n_ID == 1)
        {
            modelT.localScale = modelT.localScale * 0.8f;
        }
        // The clip is set to loop, so the preview keeps animating.
        mModel3D.animation.clip.wrapMode = WrapMode.Loop;
        mModel3D.animation.Play();
    }

    #endregion

    #region itemLogic

    protected virtual void ClickChip()
    {
        Singleton<ServerResultManager>.Instance.UnlockPet(mSelectID, (bool state, object datas) =>
        {
            if (state)
            {
                UpdateData();
            }
        });
    }

    protected virtual void SendReceiveEquip()
    {
        // Only an owned pet with LevelReward still 0 sends the claim request. The callback is
        // null, so any refresh depends on the OnValueChanged subscription.
        if (mSelectPetData != null)
        {
            if (mSelectPetData.LevelReward == 0)
            {
                Singleton<ServerResultManager>.Instance.ReceivePetMaxLevelReward(mSelectPetData.ConstDataID, null);
            }
        }
    }

    protected virtual void SendUseChanged()
    {
        if (mSelectPetData != null)
        {
            // Clicking a pet that is not in use sets it as the default. Clicking the pet already
            // in use cancels the selection.
            if (SingletonSystem<GameData>.Instance.ActorData.UsePetID != mSelectPetData.ConstDataID)
            {
                Singleton<ServerResultManager>.Instance.SetDafaultPet(mSelectPetData.ConstDataID, (bool state1, object datas1) =>
                {
                    if (state1)
                    {
                        // The checkbox is synced from the server-updated UsePetID, not from the
                        // click.
                        useCheckBox.isChecked = (mPET_SETTING.n_ID == SingletonSystem<GameData>.Instance.ActorData.UsePetID);
                    }
                });
            }
            else
            {
                Singleton<ServerResultManager>.Instance.CancelPet(null);
            }
        }
        else
        {
            // An unowned pet cannot be used, so the click is reverted.
            useCheckBox.isChecked = false;
        }
    }



    #endregion

    #region 公共控件刷新方法
    protected void UpdateData()
    {
        // The state is computed first because it refreshes mSelectPetData, which the later calls
        // read.
        ShowInfoType infoType = CheckShowInfoType();
        UpdateMoney();
        ShowInfo();
        Show3DView();
        ShowFullLevelReward(infoType);

        // Exactly one of the four groups is active for any given state.
        buyGroup.SetActive(infoType == ShowInfoType.Buy);
        levelUpGroup.SetActive(infoType == ShowInfoType.LevelUp);
        lockGroup.SetActive(infoType == ShowInfoType.Lock);
        fullLevelGroup.SetActive(infoType == ShowInfoType.LevelMax);

        switch (infoType)
        {
            case ShowInfoType.Buy:
                ShowBuyGroup();
                break;
            case ShowInfoType.LevelUp:
                ShowLevelUpGroup();
                break;
            case ShowInfoType.Lock:
                ShowLockGroup();
                break;
            case ShowInfoType.LevelMax:
                ShowLevelMax();
                break;
        }
    }


    protected void ShowInfo(int roleNameID, int maxLevel, int star, int skillDiscriptionID, int specialTextID)
    {
        nameLabel.text = ConstDataHelp.GetUIText(roleNameID);
        // Shows the pet's maximum level, not the current one. The current level appears in the
        // state panels.
        levelLabel.text = "LV." + maxLevel;
        for (int i = 0; i < stars.Length; i++)
        {
            // With star = 3 and five star objects, the first three are shown and the last two
            // hidden.
            stars[i].gameObject.SetActive(i < star);
        }
        // The description and feature labels may be unassigned. They are only filled when present.
        if (descriptLabel != null)
        {
            descriptLabel.text = ConstDataHelp.GetUIText(skillDiscriptionID);
        }
        if (specialLabel != null)
        {
            specialLabel.text = ConstDataHelp.GetUIText(specialTextID);
        }
    }

    protected void ShowATK(int currentATK, int maxATK)
    {
        atkLabel.text = currentATK.ToString();
        // The ratio fills the slider, e.g. 120 / 400 gives 0.3.
        var value = currentATK / (float)maxATK;
        atkSlider.sliderValue = value;
    }

    protected void PlayLevelUpEffect()
    {
        MainManage.GetAudioManage().PlayerRolePetLevelUp();
        // Both tweens are reset before playing, so repeated level-ups replay from the start.
        levelUpTweenScale.Reset();
        levelUpTweenScale.Play(true);
        NGUITools.SetActive(levelUpMessageGroup, true);
        // When the position tween finishes, the message group is hidden again.
        levelUpUpTweenPosition.onFinished = PlayLevelUpEffectOnFinished;
        levelUpUpTweenPosition.Reset();
        levelUpUpTweenPosition.Play(true);
    }

    protected void PlayLevelUpEffectOnFinished(UITweener tweener)
    {
        NGUITools.SetActive(levelUpMessageGroup, false);
    }

    #endregion 公共控件刷新方法

    #region ClickEvents

    protected void ClickReturnButton(GameObject go)
    {
        ChangeUIInterfaceBack();
    }

    protected void ClickLastButton(GameObject go)
    {
        mSelectIndex--;
    }

    protected void ClickNextButton(GameObject go)
    {
        mSelectIndex++;
    }

    protected void ClickBuyButton(GameObject go)
    {
        SendBuyRequest();
    }

    protected void ClickLevelUpButton(GameObject go)
    {
        SendLevelUpRequest();
    }

    protected void ClickChipButton(GameObject go)
    {
        // The level-up sound also plays when unlocking with chips.
        MainManage.GetAudioManage().PlayerRolePetLevelUp();
        ClickChip();
    }

    protected void ClickReceiveEquipButton(GameObject go)
    {
        SendReceiveEquip();
    }

    protected void ResponseOnClick()
    {
        SendUseChanged();
    }
    #endregion

    protected void OnDragContent(GameObject go, Vector2 delta)
    {
        // Drags within 0.5 s of the last acted-on drag are ignored. For example, drags at 1.0 s
        // and 1.3 s move only one page.
        if (Time.time - startDragColddownTime < DRAG_COLD_DOWN_TIME)
        {
            return;
        }
        // The time is recorded before the distance check, so a short drag also starts the
        // cooldown.
        startDragColddownTime = Time.time;
        // Dragging right by more than 5 goes back one pet, dragging left goes forward, and
        // movement in between only starts the cooldown.
        if (delta.x > DRAG_DISTANCE)
        {
            mSelectIndex--;
        }
        else if (delta.x < -DRAG_DISTANCE)
        {
            mSelectIndex++;
        }
    }
}
