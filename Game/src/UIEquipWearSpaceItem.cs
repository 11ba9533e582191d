/*
 * Shows one equipment slot of a role. SetRoleData stores the role, the slot ID and a click
 * callback, then redraws. Redraw asks the game data for the slot's status and shows the equipment
 * icon, the lock group, or neither. The icon is created once and scaled by equipScale. A click
 * selects the cell in its list unless the slot is locked, and in every status passes the slot ID
 * and the cached equipment data to the callback.
 */
using UnityEngine;


/// <summary>
/// 装备页面 装备位置item
/// </summary>
public class UIEquipWearSpaceItem : UIListItemComponent
{
	public GameObject lockGroup;
	public UISprite emptySpace;          // 装备框
	public UISprite selectSprite;
	
	private EquipItem equipItem;
	
	private ItemData mItemData;
	private EquipmentCoreData mCoreData;
	
	public delegate void ClickCallback(int index, EquipmentCoreData mCoreData);
	public ClickCallback mClickCallback;
	
	public float equipScale = 1f;	// 装备缩放比例，为了等比例缩放
	
	public class ItemData
	{
		public RoleData currentRoleData;
		public int slotID;		//装备位坐标
	}

	public override bool isSelect
	{
		get { return base.isSelect; }
		set
		{
			// Returning early on an unchanged value avoids toggling the select sprite again.
			if (isSelect == value)
			{
				return;
			}
			
			base.isSelect = value;
			selectSprite.gameObject.SetActive(isSelect);
		}
	}
	
	private void Awake()
	{
		UIEventListener.Get(gameObject).onClick += ClickSelf;
	}
	
	public void SetRoleData(ItemData item, ClickCallback callback)
	{
		data = item;
		mClickCallback = callback;

		Redraw();
	}

	public override void Redraw()
	{
		base.Redraw();
		
		mItemData = data as ItemData;
    
		// Without ItemData the icon is hidden, while the lock group and select sprite keep their
		// previous state.
		if (mItemData == null || data == null)
		{
			if (equipItem != null)
			{
				equipItem.gameObject.SetActive(false);
			}
			return;
		}
		
		// 获取信息
		if (equipItem == null)
		{
			equipItem = UIManage.m_UIManageInstance.GreateEquipItem(gameObject.transform);
			equipItem.cacheTransform.localScale = Vector3.one * equipScale;
		}

		RoleWearEquipSlotStatus currentRoleSlotStatus = SingletonSystem<GameData>.Instance.CheckRoleWearStatus(mItemData.slotID, mItemData.currentRoleData);
		equipItem.gameObject.SetActive(currentRoleSlotStatus == RoleWearEquipSlotStatus.Equip);
		lockGroup.SetActive(currentRoleSlotStatus == RoleWearEquipSlotStatus.Lock);
		
		switch (currentRoleSlotStatus)
		{
		case RoleWearEquipSlotStatus.Equip:
			mCoreData = SingletonSystem<GameData>.Instance.GetEquipDataByRoleSlot(mItemData.currentRoleData, mItemData.slotID);
			equipItem.SetData(mCoreData, mItemData.currentRoleData, false);
			break;
		case RoleWearEquipSlotStatus.Empty:
		// Empty and locked slots clear the cached equipment, so the click callback then receives
		// null.
		case RoleWearEquipSlotStatus.Lock:
		  	mCoreData = null;
			break;
		}
			
		selectSprite.gameObject.SetActive(isSelect);
	}

	/// <summary>
	/// 是否装备位关闭
	/// </summary>
	/// <returns></returns>
	public bool IsEquipItemLock()
	{
		// Reads mItemData, so it needs SetRoleData or a redraw with ItemData first.
		RoleWearEquipSlotStatus currentRoleSlotStatus = SingletonSystem<GameData>.Instance.CheckRoleWearStatus(mItemData.slotID, mItemData.currentRoleData);
		if (currentRoleSlotStatus == RoleWearEquipSlotStatus.Lock)
		{
			return true;
		}
		return false;
	}
	
	private void ClickSelf(GameObject go)
	{
		RoleWearEquipSlotStatus currentRoleWearStatus = SingletonSystem<GameData>.Instance.CheckRoleWearStatus(mItemData.slotID, mItemData.currentRoleData);
		if (viewList != null && currentRoleWearStatus != RoleWearEquipSlotStatus.Lock)
		{		
			viewList.SelectIndex = index;
		}
		if (mClickCallback != null)
		{
			// 三个状态都能弹出
			mClickCallback(mItemData.slotID, mCoreData);
		}
	}
}
