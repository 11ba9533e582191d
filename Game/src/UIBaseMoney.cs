/*
 * Base for screens that show coin, diamond and EP counters with add buttons. InitButton blanks
 * whichever labels are assigned and hooks each assigned button to its click handler. UpdateMoney
 * passes the four labels to the UI manager to fill in. Each handler asks that manager to open an
 * exchange or purchase view. Any of these fields may be left unassigned.
 */
using UnityEngine;

public class UIBaseMoney : UIBasic 
{
	public UIButton			addCoinButton;			//添加金币按钮
	public UIButton			addDaimondButton;		//添加钻石按钮
	public UIButton			addEPButton;			//添加EP按钮
	public UILabel			coinLabel;				//金币数
	public UILabel			diamondLabel;			//钻石数
	public UILabel			epLabel;				//EP数
	public UILabel			epMaxLabel;				//EP上限
	
	/// <summary>
	/// Subclasses call this during setup. Each call adds the handlers again with +=, so a second
	/// call would run each handler twice per click.
	/// </summary>
	protected void InitButton()
	{
		if (coinLabel != null)
			coinLabel.text = string.Empty;
		if (diamondLabel != null)
			diamondLabel.text = string.Empty;
		if (epLabel != null)
			epLabel.text = string.Empty;
		if (epMaxLabel != null)
			epMaxLabel.text = string.Empty;
		if (addCoinButton != null)
			UIEventListener.Get(addCoinButton.gameObject).onClick += ClickAddCoin;
		if (addDaimondButton != null)
			UIEventListener.Get(addDaimondButton.gameObject).onClick += ClickAddDaimondButton;
		if (addEPButton != null)
			UIEventListener.Get(addEPButton.gameObject).onClick += ClickAddEPButton;
	}
	
	//此方法只更新CDW数据
	protected void UpdateMoney()
	{
		UIManage.m_UIManageInstance.RefreshCDW(coinLabel, diamondLabel, epLabel, epMaxLabel);
	}
	
	//增加金币按钮
	private void ClickAddCoin(GameObject go)
	{
		UIManage.m_UIManageInstance.PopUpUI(ViewState.UIGoldExchange, null);
	}
	
	//增加钻石按钮
	private void ClickAddDaimondButton(GameObject go)
	{
		UIManage.m_UIManageInstance.ShowBuyDiamond();
	}
	
	//增加EP按钮
	private void ClickAddEPButton(GameObject go)
	{
		UIManage.m_UIManageInstance.ShowBuyEP();
	}
}
