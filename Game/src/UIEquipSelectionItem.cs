/*
 * A selectable equipment cell. Redraw hides the icon when there is no data; otherwise it creates
 * the icon once, with its collider off, and fills it from the equipment data. A click selects its
 * index.
 */
using UnityEngine;

/// <summary>
/// 装备选择item
/// </summary>
public class UIEquipSelectionItem : UIListItemComponent
{
	public EquipItem equipItem;
	
	public override bool isSelect
	{
		get { return base.isSelect; }
		set
		{
			base.isSelect = value;
			// The icon exists only after the first redraw with data, so selection is forwarded
			// only then.
			if (equipItem != null)
			{
				equipItem.isSelect = value;
			}
		}
	}
	
	public override void Redraw()
	{
		base.Redraw();
		
		if (data == null)
		{
			if (equipItem != null)
			{
				equipItem.gameObject.SetActive(false);
			}
			
			return;
		}
		
		if (equipItem == null)
		{
			equipItem = UIManage.m_UIManageInstance.GreateEquipItem(cacheTransform);
			equipItem.collider.enabled = false;
		}
		
		equipItem.gameObject.SetActive(true);	
		
		EquipmentCoreData equipmentCore = (EquipmentCoreData)data;
		equipItem.SetData(equipmentCore, null, true);
	}


	// 控制是否选择以及选择选项
	private void OnClick()
	{
		viewList.SelectIndex = index;
	}
}
