/*
 * A cell in the equipment grid that works out from its data and index whether to show an equipment
 * icon, an empty slot, an add-slot button or nothing, and switches its groups to match. The icon
 * is created on the first Equip redraw and reused afterwards. Clicking the cell selects its index
 * in the owning list.
 */
using System;
using UnityEngine;


public class UIEquipListItem : UIListItemComponent
{
	public EquipItem equipItem;
	
	public GameObject emptyGroup;
	public GameObject addGroup;
	
	public enum SpaceType
	{
		Equip,
		Empty,
		AddSpace,
		None,
	}
	
	private RoleData mRoleData;

	public float targetEquipSize = 0.9f;
	private void Awake()
	{
		UIEventListener.Get(gameObject).onClick += ClickSelf;
	}
	
	public override void Redraw()
	{
		base.Redraw();
		
		SpaceType spaceType = CheckSpaceType(data, index);
		
		if (spaceType == SpaceType.Equip && equipItem == null)
		{
			equipItem = UIManage.m_UIManageInstance.GreateEquipItem(cacheTransform);
			equipItem.cacheTransform.localScale = Vector3.one * targetEquipSize;
		}
		
		if (equipItem != null)
		{
			equipItem.gameObject.SetActive(spaceType == SpaceType.Equip);
		}
		
		addGroup.SetActive(spaceType == SpaceType.AddSpace);
		emptyGroup.SetActive(spaceType == SpaceType.Empty);
		switch(spaceType)
		{
		case SpaceType.Equip:
			EquipmentCoreData attributeData = data as EquipmentCoreData;
			equipItem.SetData(attributeData, mRoleData,true);
			break;
		}
	}
	
	public void SetRoleData(RoleData roleData)
	{
		mRoleData = roleData;
	}
	
	// 检测以及判断当前格子类型
	public static SpaceType CheckSpaceType(System.Object equipData, int equipListIndex)
	{
		// 默认数据有效
		if (equipData != null)
		{
			return SpaceType.Equip;
		}
		
		// With a total space of 20, index 20 is the add-slot cell, indexes 0 to 19 without data
		// are empty, and 21 or more show nothing.
		if (equipListIndex == SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace)
		{
			// 添加新格子
			return SpaceType.AddSpace;
		}
		
		if (equipListIndex < SingletonSystem<GameData>.Instance.ActorData.EquipTotalSpace)
		{
			return SpaceType.Empty;
		}
		
		return SpaceType.None;
	}
	
	private void ClickSelf(GameObject btn)
	{
		// 选择当前
		viewList.SelectIndex = index;
	}
}
