/// <summary>
/// Holds gameplay tuning values as public static fields rather than constants, so code reads them
/// as DataSetting.X and can reassign them at run time; the class has no methods.
/// </summary>
public class DataSetting 
{
    public static int MAX_NICKNAME_LENGTH = 6;
    public static int MIN_NICKNAME_LENGTH = 3;

    public static int OPEN_ROLE_ID = 3;

    public static float WAIT_FOR_VERIFICATION_SECONDS = 90;

    /// <summary>
    /// 显示朋友数量，服务器没有发的朋友，本地随机补充寒暄
    /// </summary>
    public static int SHOW_FIREND_COUNT = 10;

	/// <summary>
	/// 全力一击剧情动画展示时间
	/// </summary>
	public static float FAST_ITEM_DISPLAY_TIME = 2f;

	/// <summary>
	/// 购买道具冷却时间
	/// </summary>
	public static float BUY_ITEM_COLD_DOWN_SECONDS = 0.5f;

	public static float UPDATE_DATA_INTERVAL = 300f;

	public static int 		MAX_PRAY_POINT					  		= 300;

	public static int EQUIP_LOCK1_ROLE_ID = 1;
	public static int EQUIP_LOCK1_ROLE_LEVEL = 15;
	public static int EQUIP_LOCK1_DIAMOND = 50;
	
	public static int EQUIP_LOCK2_PLAYER_LEVEL = 20;
	public static int EQUIP_LOCK2_DIAMOND = 100;
	
	public static int EQUIP_LOCK3_ROLE_COUNT = 4;
	public static int EQUIP_LOCK3_DIAMOND = 300;

    /// <summary>
    /// 拓展背包栏格子的数量
    /// </summary>
    public static int EXPEND_EQUIP_LIST_SPACE_COUNT = 5;
	public static int EXPEND_EQUIP_LIST_SPACE_COST_1 = 20;
	public static int EXPEND_EQUIP_LIST_SPACE_COST_ADD = 30;

	public static int MAX_EQUIP_LEVEL = 10;

    public static float ADD_SCORE_EXP_COIN_ASSIST_FRIEND = 1;
    public static float ADD_SCORE_EXP_COIN_TEAM = 1.5f;
    //强化经验加成
    public static int ADD_SCORE_ROLE_ID = 6;
    public static int ADD_SCORE_ROLE_PERCENT = 5;

    /// <summary>
    /// Each bonus pairs a role ID with a percent; here role 3 is paired with 5 for coins.
    /// </summary>
    public static int ADD_COIN_ROLE_ID = 3;
    public static int ADD_COIN_ROLE_PERCENT = 5;

    public static int ADD_EXP_ROLE_ID = 1;
    public static int ADD_EXP_ROLE_PERCENT = 5;



}
