/*
 * A list cell for one equipment entry. Redraw creates its EquipItem under the cell on first use
 * and hides both it and the cover when there is no data. Otherwise it fills the item and shows the
 * grey cover only when the actor does not yet own that equipment. Clicking the cell selects its
 * index in the owning list.
 */
using UnityEngine;

public class UIEquipViewListItem : UIListItemComponent
{	
	public UISprite		coverSprite;				// 灰图 false显示灰色
	public EquipItem	equipItem;
	
	void Awake()
	{
		UIEventListener.Get(gameObject).onClick += ClickSelf;
	}
	
	/// <summary>
	///当前listitem 的重绘.
	/// </summary>
	public override void Redraw()
	{
		base.Redraw();
		
		if(null == equipItem)
		{
			equipItem = UIManage.m_UIManageInstance.GreateEquipItem(cacheTransform);//装备（将其视为一个道具）
		}
		
		equipItem.gameObject.SetActive(data != null);
		// When data exists, this setting is replaced below by the ownership check.
		coverSprite.gameObject.SetActive(data != null);
		if(null != data)
		{
			EQUIP_ITEM_SETTING temp = data as EQUIP_ITEM_SETTING;
			equipItem.SetData(temp);
			bool AllreadyGet = SingletonSystem<GameData>.Instance.ActorData.GetAllEquipRecord(temp.n_ID);
			coverSprite.gameObject.SetActive(!AllreadyGet);//已经获得
		}
	}
	
	void ClickSelf(GameObject go)
	{
		viewList.SelectIndex = index;
	}
	
}
