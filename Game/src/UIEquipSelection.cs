/*
 * Popup for picking one owned equipment item below DataSetting.MAX_EQUIP_LEVEL. Open lists those
 * items and stores a callback; the back button closes the popup and hands the callback the
 * selected item, or null when nothing is selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipSelection : UIPopUpWindow{

    /// <summary>
    /// Format string for the title, filled with the owned count and backpack capacity.
    /// </summary>
    public const string TITLE_TEXT = "装备";

    public UILabel titleLabel;

    public UIPageListComponent pageList;

    public UIButton backButton;

    public delegate void SelectEquipDelegate(EquipmentCoreData coreData);
    private SelectEquipDelegate mSelectEquipCallback;

    void Awake()
    {
        pageList.selectCallBack += PageListSelectCallback;
        UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;
    }

    public void Open(SelectEquipDelegate callback)
    {
        base.Open();
        mSelectEquipCallback = callback;
        titleLabel.text = ConstDataHelp.ParseString(TITLE_TEXT,SingletonSystem<GameData>.Instance.ReadListOwnEquipment.Count, SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace);

        List<EquipmentCoreData> equipments = new List<EquipmentCoreData>();
        for (int i = 0; i < SingletonSystem<GameData>.Instance.ReadListOwnEquipment.Count; i++)
        {
            EquipmentCoreData coreData = SingletonSystem<GameData>.Instance.ReadListOwnEquipment[i];
            // Items at or above the maximum level are left out of the list.
            if (coreData.mEquipData.EquipLevel < DataSetting.MAX_EQUIP_LEVEL)
            {
                equipments.Add(coreData);
            }
        }
        pageList.dataList = equipments;
    }

    void PageListSelectCallback()
    {
        
    }

    void ClickBackButton(GameObject btn)
    {
        Close();
        // The popup is already closed when the callback runs, and the callback runs even with no
        // selection.
        if (mSelectEquipCallback != null)
        {
            if (pageList.SelectData != null)
            {
                mSelectEquipCallback((EquipmentCoreData)pageList.SelectData);
            }
            else
            {
                mSelectEquipCallback(null);
            }
        }
    }
}
