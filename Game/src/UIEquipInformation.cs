/*
 * Detail popup for one piece of equipment, with a dynamic row of action buttons. One Open shows an
 * owned item with its level and takes callbacks that receive that item; the other shows a config
 * row at level 1 and takes callbacks that receive the setting. Each Open clears the other mode's
 * data, destroys the previous buttons and builds one per name from a pool, and a click runs the
 * callback at the button's index and closes. Grid layout is deferred to the next Update through
 * mIsReposition.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipInformation : UIPopUpWindow 
{
    public enum UIInfoType
    {
        ConstData,
        EquipData,
    }

    public UIButton closeButton;

    public Transform equipItemParent;
    public UIGrid buttonGrid;

    public UILabel equipLevelLabel;
    public UILabel equipNameLabel;
    public UISprite rankSprite;
    public UILabel levelInfoLabel;
    public UILabel infoLabel;
    public UILabel costLabel;

    public GameObject buttonPrefab;
    public UISprite inactiveSprite;

    private EquipItem equipItem;
    private GameObjectRecyclePool mPool;

    private EquipmentCoreData mCoreEquip;
    private EQUIP_ITEM_SETTING mEquipSetting;

    /// <summary>
    /// Only one of the two callback arrays matches the buttons on screen; which one is used depends
    /// on which Open built them.
    /// </summary>
    private System.Action<EquipmentCoreData>[] mButtonCallback;
    private System.Action<EQUIP_ITEM_SETTING>[] mSettingButtonCallback;

    private List<GameObject> buttonList = new List<GameObject>();

    private bool mIsReposition = false;

    /// <summary>
    /// Indexed by n_RANK - 1, so ranks 1 to 4 show C, B, A and S; other ranks fall outside the
    /// array.
    /// </summary>
    string[] RankSpriteNames = new string[] { "Text_EquipRankC", "Text_EquipRankB", "Text_EquipRankA", "Text_EquipRankS" };

    void Awake()
    {
        UIEventListener.Get(closeButton.gameObject).onClick = ClickBack;
    }

    void Update()
    {
        // Repositions once per Open, on the first Update after the flag is set, then clears the
        // flag.
        if (mIsReposition)
        {
            mIsReposition = false;
            buttonGrid.Reposition();
            buttonGrid.GetComponent<UIGridCenter>().Reposition();
        }
    }

    public void Open(EquipmentCoreData coreEquip, RoleData roleData, string[] buttonName, System.Action<EquipmentCoreData>[] buttonCallback, BaseButton.ButtonStyle[] buttonStyles = null)
    {
        base.Open();

        mEquipSetting = null;
        mCoreEquip = coreEquip;

        mButtonCallback = buttonCallback;
        // 创建或更改物件
        if (equipItem == null)
        {
            // Display item is created once and reused by later opens.
            equipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipItemParent);
        }
        EQUIP_ITEM_SETTING equipSetting = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(41, coreEquip.mEquipData.EquipNo);
        SetEquipSetting(equipSetting, mCoreEquip.mEquipData.EquipLevel);
        equipItem.SetData(mCoreEquip, roleData, true);

        equipLevelLabel.text = "LV." + mCoreEquip.mEquipData.EquipLevel;

        // 创建按钮
        if (mPool == null)
        {
            mPool = new GameObjectRecyclePool(buttonPrefab);
        }
        for (int i = 0; i < buttonList.Count; i++)
        {
            Destroy(buttonList[i]);
        }
        buttonList.Clear();
        for (int i = 0; i < buttonName.Length; i++)
        {
            BaseButton.ButtonStyle style = BaseButton.ButtonStyle.Blue;
            // A missing style array or a shorter one leaves the remaining buttons blue.
            if (buttonStyles != null && i < buttonStyles.Length)
            {
                style = buttonStyles[i];
            }
            GameObject button = mPool.Get(buttonGrid.transform);
            // Names like Button_00, Button_01 follow the button order.
            button.name = string.Format("Button_{0:D2}", i);
            button.GetComponent<BaseButton>().SetData(buttonName[i], style);
            UIEventListener.Get(button).onClick = ClickButton;
            buttonList.Add(button);
        }
        mIsReposition = true;
    }

    public void Open(EQUIP_ITEM_SETTING equipSetting, string[] buttonName, System.Action<EQUIP_ITEM_SETTING>[] buttonCallback)
    {
        base.Open();

        mCoreEquip = null;
        mEquipSetting = equipSetting;

        mSettingButtonCallback = buttonCallback;
        // 创建或更改物件
        if (equipItem == null)
        {
            equipItem = UIManage.m_UIManageInstance.GreateEquipItem(equipItemParent);
        }
        equipItem.SetData(mEquipSetting);

        equipLevelLabel.text = "LV.1";

        SetEquipSetting(equipSetting, 1);

        // 创建按钮
        if (mPool == null)
        {
            mPool = new GameObjectRecyclePool(buttonPrefab);
        }
        for (int i = 0; i < buttonList.Count; i++)
        {
            Destroy(buttonList[i]);
        }
        buttonList.Clear();
        for (int i = 0; i < buttonName.Length; i++)
        {
            GameObject button = mPool.Get(buttonGrid.transform);
            button.GetComponentInChildren<UILabel>().text = buttonName[i];
            UIEventListener.Get(button).onClick = ClickSettingButton;
            buttonList.Add(button);
        }
        mIsReposition = true;
    }

    private void SetEquipSetting(EQUIP_ITEM_SETTING equipSetting, int level)
    {
        // 名稱資訊
        equipNameLabel.text = ConstDataHelp.GetUIText(equipSetting.n_NAME);
        rankSprite.spriteName = RankSpriteNames[equipSetting.n_RANK - 1];
        levelInfoLabel.text = ConstDataHelp.GetEquipExplain(equipSetting.n_ID, level);
        infoLabel.text = ConstDataHelp.GetUIText(equipSetting.n_STORY_EXPLAIN);
        costLabel.text = equipSetting.n_PRICE.ToString();
        //专属装备提示
        inactiveSprite.gameObject.SetActive(equipSetting.n_EQUIP_TYPE == 0);
    }

    private void ClickButton(GameObject go)
    {
        // Button position in buttonList is the callback index; a missing or null callback still
        // closes the popup.
        int index = buttonList.IndexOf(go);
        if (mButtonCallback.Length > index && mButtonCallback[index] != null)
        {
            mButtonCallback[index](mCoreEquip);
        }
        Close();
    }

    private void ClickSettingButton(GameObject go)
    {
        int index = buttonList.IndexOf(go);
        if (mSettingButtonCallback.Length > index && mSettingButtonCallback[index] != null)
        {
            mSettingButtonCallback[index](mEquipSetting);
        }
        Close();
    }

    private void ClickBack(GameObject go)
    {
        Close();
    }
}
