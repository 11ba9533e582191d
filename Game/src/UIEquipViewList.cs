/*
 * Popup listing every equipment settings row; choosing one opens the equipment information window
 * for that row.
 */
using UnityEngine;

public class UIEquipViewList : UIPopUpWindow
{    
    public UIButton closeButton;
    public UIPageListComponent viewList;

	private void Awake () 
    {
        UIEventListener.Get(closeButton.gameObject).onClick += ClickCloseButton;
        viewList.selectCallBack += SelectCallback;
	}

    public override void Open()
    {
        base.Open();
        // The list is reloaded from the settings table on every open.
        viewList.dataList = ConstDataHelp.GetDatas<EQUIP_ITEM_SETTING>((int)ConstTableID.EQUIP_ITEM_SETTING);
    }

    private void ClickCloseButton(GameObject go)
    {
        Close();
    }

    private void SelectCallback()
    {
        EQUIP_ITEM_SETTING data = viewList.SelectData as EQUIP_ITEM_SETTING;
        // Opens with one "确定" button whose action is null.
        UIManage.m_UIManageInstance.m_UIEquipInformation.Open(data, new string[] { "确定" }, new System.Action<EQUIP_ITEM_SETTING>[1] { null });
    }
}
