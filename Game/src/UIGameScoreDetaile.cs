/*
 * Fills a popup that lists each bonus percentage behind the last game's score, coins and
 * experience, grouped into three lists. Open clears the three row lists, asks SetDatas for every
 * bonus source that applies, then hands the lists to their list components and writes the totals
 * from PlayerData. SetDatas routes each source to a helper that reads its percentage from table
 * data or DataSetting constants. AddData files each value under its list and drops values that are
 * not positive.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameScoreDetaile : UIPopUpWindow
{
	public UIButton backButton;

	public UILabel totalScoreLabel;
	public UILabel totalCoinLabel;
	public UILabel totalExpLabel;

	public UIListComponent list;

	public UIListComponent scoreList;
	public UIListComponent coinList;
	public UIListComponent expList;
	
	/// <summary>
	/// Reused across openings; Open clears them first so rows from an earlier opening don't pile
	/// up.
	/// </summary>
	private List<UIGameScoreDetaileItem.Data> scoreDatas = new List<UIGameScoreDetaileItem.Data>();
	private List<UIGameScoreDetaileItem.Data> coinDatas = new List<UIGameScoreDetaileItem.Data>();
	private List<UIGameScoreDetaileItem.Data> expDatas = new List<UIGameScoreDetaileItem.Data>();

	void Awake()
	{
		// Subscribed once in Awake, so the back button closes the popup on every opening.
		UIEventListener.Get(backButton.gameObject).onClick += ClickBackButton;
	}

	public override void Open()
	{
		base.Open();
		
		scoreDatas.Clear();
		coinDatas.Clear();
		expDatas.Clear();
		
		// Sources are added in a fixed order, player level first and equipment slots last, which
		// fixes their order in each row list.
		SetDatas(UIGameScoreDetaileItem.ItemType.PlayerLevel);

		if(GameData.Instance.CurrentRole != null)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.RoleSpecial);
			
		}
		
		if(GameData.Instance.CurrentPet != null)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.PetSpecail);
		}
		

		if(GameData.Instance.GetFriendAssistType(GameData.Instance.AssistFriend) == AssistFriendType.CHEARUP)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.FriendChearUp);			
		}
		
		if(GameData.Instance.BattleFriend != null)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.Team);			
		}
		
		// Equipment slots 1 to 3 are checked here and looked up again inside SetDatas; an empty
		// slot adds no rows.
		if(GameData.Instance.GetEquipDataByRoleSlot(GameData.Instance.CurrentRole , 1) != null)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.Equip1);
		}
		
		if(GameData.Instance.GetEquipDataByRoleSlot(GameData.Instance.CurrentRole , 2) != null)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.Equip2);
		}
		if(GameData.Instance.GetEquipDataByRoleSlot(GameData.Instance.CurrentRole , 3) != null)
		{
			SetDatas(UIGameScoreDetaileItem.ItemType.Equip3);
		}
		

		scoreList.dataList = scoreDatas;
		coinList.dataList = coinDatas;
		expList.dataList = expDatas;

		totalScoreLabel.text = PlayerData.g_nNewScore.ToString();
		totalCoinLabel.text = PlayerData.g_nNewCoin.ToString();
		totalExpLabel.text = PlayerData.g_nNewExp.ToString();
	}

	public void SetDatas(UIGameScoreDetaileItem.ItemType itemType)
	{
		switch(itemType)
		{
		case UIGameScoreDetaileItem.ItemType.Equip1:
			SetEquipData(itemType , GameData.Instance.GetEquipDataByRoleSlot(GameData.Instance.CurrentRole , 1));
			break;
		case UIGameScoreDetaileItem.ItemType.Equip2:
			SetEquipData(itemType , GameData.Instance.GetEquipDataByRoleSlot(GameData.Instance.CurrentRole , 2));
			break;
		case UIGameScoreDetaileItem.ItemType.Equip3:
			SetEquipData(itemType , GameData.Instance.GetEquipDataByRoleSlot(GameData.Instance.CurrentRole , 3));
			break;
		case UIGameScoreDetaileItem.ItemType.FriendChearUp:
			SetFriendChearUp(itemType);
			break;
		case UIGameScoreDetaileItem.ItemType.PetSpecail:
			SetPetSpecial(itemType);
			break;
		case UIGameScoreDetaileItem.ItemType.PlayerLevel:
			SetPlayerLevelAdd(itemType);
			break;
		case UIGameScoreDetaileItem.ItemType.RoleSpecial:
			SetRoleAdd(itemType);
			break;
		case UIGameScoreDetaileItem.ItemType.Team:
			SetTeam(itemType);
			break;
		}
		
	}

	void SetPlayerLevelAdd(UIGameScoreDetaileItem.ItemType itemType)
	{
		// The bonus rows use the table row for the pre-game level; its f_STAR_ADD value feeds both
		// the experience and coin rows.
		PLAYER_LV playerLevel = ConstDataHelp.Get<PLAYER_LV>(ConstDataHelp.DataEnum.PLAYER_LV , GameData.Instance.LastActorData.Level);

		AddData(UIGameScoreDetaileItem.DetaileStyle.Exp, itemType, playerLevel.f_STAR_ADD);
		AddData(UIGameScoreDetaileItem.DetaileStyle.Coin, itemType, playerLevel.f_STAR_ADD);
		AddData(UIGameScoreDetaileItem.DetaileStyle.Score, itemType, playerLevel.f_SCORE_ADD);	
	}

	void SetRoleAdd(UIGameScoreDetaileItem.ItemType itemType)
	{
		// Only the three roles named in DataSetting give a bonus, each to a single category; any
		// other role adds nothing.
		if(GameData.Instance.ActorData.UseRoleID == DataSetting.ADD_EXP_ROLE_ID)
		{
			AddData(UIGameScoreDetaileItem.DetaileStyle.Exp, itemType, DataSetting.ADD_EXP_ROLE_PERCENT);	
		}else if(GameData.Instance.ActorData.UseRoleID == DataSetting.ADD_COIN_ROLE_ID)
		{
			AddData(UIGameScoreDetaileItem.DetaileStyle.Coin, itemType, DataSetting.ADD_COIN_ROLE_PERCENT);	
		}else if(GameData.Instance.ActorData.UseRoleID == DataSetting.ADD_SCORE_ROLE_ID)
		{
			AddData(UIGameScoreDetaileItem.DetaileStyle.Score, itemType, DataSetting.ADD_SCORE_ROLE_PERCENT);
		}
	}

	void SetPetSpecial(UIGameScoreDetaileItem.ItemType itemType)
	{

	}

	void SetFriendChearUp(UIGameScoreDetaileItem.ItemType itemType)
	{
		AddData(UIGameScoreDetaileItem.DetaileStyle.Exp, itemType, DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND);	
		AddData(UIGameScoreDetaileItem.DetaileStyle.Coin, itemType, DataSetting.ADD_SCORE_EXP_COIN_ASSIST_FRIEND);	
		// AddData drops the score value 0, so a cheering friend adds only experience and coin
		// rows.
		AddData(UIGameScoreDetaileItem.DetaileStyle.Score, itemType, 0);	
	}

	void SetTeam(UIGameScoreDetaileItem.ItemType itemType)
	{
		AddData(UIGameScoreDetaileItem.DetaileStyle.Exp, itemType, DataSetting.ADD_SCORE_EXP_COIN_TEAM);	
		AddData(UIGameScoreDetaileItem.DetaileStyle.Coin, itemType, DataSetting.ADD_SCORE_EXP_COIN_TEAM);	
		AddData(UIGameScoreDetaileItem.DetaileStyle.Score, itemType, DataSetting.ADD_SCORE_EXP_COIN_TEAM);	
	}

	void SetEquipData(UIGameScoreDetaileItem.ItemType itemType ,EquipmentCoreData coreData)
	{
		// The bonus comes from the equipment's level; a missing item or a non-positive bonus adds
		// no row.
		if(coreData == null) return;

		EQUIP_ITEM_SETTING equipData = ConstDataHelp.Get<EQUIP_ITEM_SETTING>(ConstDataHelp.DataEnum.EQUIP_ITEM_SETTING, coreData.mEquipData.EquipNo);

		float add = ConstDataHelp.GetEquipLevelValue(coreData.mEquipData.EquipNo , (int)coreData.mEquipData.EquipLevel);
		if(add <= 0) return;
		// Effect type 1 adds to score, 2 to experience and 3 to coins; other types add nothing.
		if(equipData.n_EFECT_TYPE == 2)
		{
			AddData(UIGameScoreDetaileItem.DetaileStyle.Exp, itemType, add);
		}else if(equipData.n_EFECT_TYPE == 3)
		{
			AddData(UIGameScoreDetaileItem.DetaileStyle.Coin, itemType, add);
		}else if(equipData.n_EFECT_TYPE == 1)
		{
			AddData(UIGameScoreDetaileItem.DetaileStyle.Score, itemType, add);
		}
	}
	
	void AddData(UIGameScoreDetaileItem.DetaileStyle style ,UIGameScoreDetaileItem.ItemType itemType , float addValue)
	{
		// Zero or negative percentages never become rows; each kept value becomes one Data entry
		// tagged with its source.
		if(addValue <= 0) return;
		
		UIGameScoreDetaileItem.Data detaileData = new UIGameScoreDetaileItem.Data();
		detaileData.percent = addValue;
		detaileData.itemType = itemType;
		if(style == UIGameScoreDetaileItem.DetaileStyle.Coin)
		{
			coinDatas.Add(detaileData);
		}else if(style == UIGameScoreDetaileItem.DetaileStyle.Score)
		{
			scoreDatas.Add(detaileData);
		}else if(style == UIGameScoreDetaileItem.DetaileStyle.Exp)
		{
			expDatas.Add(detaileData);
		}
	}

	void ClickBackButton(GameObject go)
	{
		Close();
	}
}
