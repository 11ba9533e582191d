namespace Define
{
	// 對戰時告訴隊友的道具事件編號（ServerResultData.Battle_PlayerItemEvent 依此分派）
	public enum ITEM
	{
		ITEM_ADD_ITEM				= 10,	// 增加道具時間
		ITEM_GODDESS_BOMB			= 20,	// 女神炸彈
		ITEM_TRIPLE_GODDESS_BOMB	= 21,	// 三連女神炸彈
	}

	// 幸運球事件編號的起點，15~19 對應幸運球 0~4
	public enum ITEM_LUCKY
	{
		ITEM_LUCKY_BALL_1			= 15,
	}

	// 商店道具ID（STORE_ITEM_SETTING 的行）；道具石的數量表示它裝的獎品（即獎品的ID）
	public enum ITEM_STORE_TYPE
	{
		ITEM_STONE					= 1,	// 道具石
		GODDESS_BOMB				= 2,	// 女神炸彈
		ADD_ITEM_TIME				= 6,	// 增加道具時間
	}

	// 道具石裝著「增加道具時間」時的數量
	public enum ITEM_STORE_COUNT
	{
		ITEM_STONE					= 6,
	}

	// 商店物品所在的數據表
	public enum SHOP_PROPERTY_TYPE
	{
		ITEM						= 28,	// STORE_ITEM_SETTING
	}

	// 道具UI格：0~5 為自己的道具，6~11 為隊友的同一道具
	public enum ITEM_GUN_LEVEL
	{
		GUN_LEVEL_2					= 5,	// 自己的最後一格
		GUN_LEVEL_1					= 6,	// 隊友道具的偏移
	}

	// 增加道具時間的UI格與其顯示秒數
	public enum ITEM_SET
	{
		ADD_ITEM_TIME				= 10,
		ADD_ITEM_TIME_CD			= 3,
	}
}
