/*
 * Confirmation popup for selling one item: Open shows the item and its mEquipmentName and keeps an
 * action, which confirm runs after closing; cancel only closes.
 */
using UnityEngine;
using System;

public class UIEquipSellBox : UIPopUpWindow
{
    public UILabel equipNameLabel;
    public UIButton cancelButton;
    public UIButton confirmButton;

    private EquipmentCoreData mCoreEquip;
    private EquipItem equipItem;
    private Action mCallback;

    void Awake()
    {
        UIEventListener.Get(cancelButton.gameObject).onClick += ClickCancelButton;
        UIEventListener.Get(confirmButton.gameObject).onClick += ClickConfirmButton;
    }

    public void Open(EquipmentCoreData data, RoleData roleData, Action callback)
    {
        base.Open();
        mCallback = callback;
        if (equipItem == null)
        {
            // Display item is created once under this popup's own transform and refilled on later
            // opens.
            equipItem = UIManage.m_UIManageInstance.GreateEquipItem(cacheTransform);
        }
        equipItem.SetData(data, roleData, true);
        equipNameLabel.text = data.mEquipmentName;
    }

    private void ClickCancelButton(GameObject go)
    {
        Close();
    }

    private void ClickConfirmButton(GameObject go)
    {
        // Closing happens before the callback, so the callback runs with the popup already hidden.
        Close();
        if (mCallback != null)
        {
            mCallback();
        }
    }
}
