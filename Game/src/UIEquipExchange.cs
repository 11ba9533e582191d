/*
 * Popup that lets the player choose which unlocked wear slot receives an item. Open lists slots 1
 * to 3 that ActorData reports unlocked, clears the selection and stores the callback; confirm
 * passes the chosen slot's 1-based ID to the callback, while cancel or confirm without a selection
 * just close.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipExchange : UIPopUpWindow
{
    private const int EQUIP_SLOT_COUNT = 3;

    public UIListComponent list;
    public UIButton cancelButton;
     public UIButton confirmButton;

     private System.Action<int> mSelectIndexCallback;

     void Awake()
     {
         // Plain assignment replaces any earlier click handler on these buttons rather than adding
         // to it.
         UIEventListener.Get(cancelButton.gameObject).onClick = ClickCancelButton;
         UIEventListener.Get(confirmButton.gameObject).onClick = ClickConfirmButton;
     }

     public void Open(RoleData roleData, System.Action<int> callback)
     {
         mSelectIndexCallback = callback;

         // 列表
         List<UIEquipWearSpaceItem.ItemData> items = new List<UIEquipWearSpaceItem.ItemData>();
         for (int i = 0; i < (int)EQUIP_SLOT_COUNT; i++)
         {
             if(SingletonSystem<GameData>.Instance.ActorData.IsEquipSlotUnlock(i+1))
             {
                 items.Add(new UIEquipWearSpaceItem.ItemData
                 {
                     currentRoleData = roleData,
                     slotID = i + 1,
                 });
             }
         }
         list.dataList = items;
         // Clearing the selection means confirming without a tap reports no slot at all.
         list.SelectIndex = -1;
         base.Open();
     }

     private void ClickCancelButton(GameObject go)
     {
         Close();
     }

     private void ClickConfirmButton(GameObject go)
     {
         UIEquipWearSpaceItem.ItemData data = list.SelectData as UIEquipWearSpaceItem.ItemData;
         if (data != null && mSelectIndexCallback != null)
         {
             // The callback gets the slot ID, not the row index, so it stays correct when a locked
             // slot is missing from the list.
             mSelectIndexCallback(data.slotID);
         }
         Close();
     }
}
