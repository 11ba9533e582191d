using UnityEngine;

public partial class UIManage
{
/// <summary>
/// 界面状态
/// </summary>
public enum ViewState
{
    /// <summary>
    /// Null is zero, so a default ViewState means no view; entries number upward, so new views
    /// belong at the end to keep stored values.
    /// </summary>
    Null,
    UIUserLogin,           // 用户登录界面
    UIResultsThisWeek,     // 本周排名
    UIRanklistLastWeek,    // 上周排名
    UILoginReward,         // 登录奖励
    UIMainGame,            // 游戏主界面
    UIGameShop,            // 游戏商店
    UIBuyRole,             // 购买角色
    UIBuyPet,              // 购买宠物
    UIPlayerInformation,   // 玩家个人信息
    UIMail,                // 邮箱
    UIFriendList,          // 好友列表
    UIUserRigister,        // 用户注册 
    UILoding,              // 读取
    UIGameResult,          // 结果面板
    UIRankMoveUp,          // 升级界面
    UIGameSetting,         // 游戏设置界面
    UISelectFriend,        // 选择好友界面
    UIBuyGameItems,        //购买道具界面
    UIInputNickName,  //输入昵称
    UIAbout,  //关于界面
    UIHelp,   //帮助界面
    UIBattleWaitList,   //战斗准备界面
    UIGoldExchange,   //元宝兑换
    UIChest, //抽奖记录
    UIChestBuySuccess, //抽奖成功
    UIStoryBackdrop, //剧情界面
    UISimpleLogin,            //Debug登录
    UIBindRegister,         //注册绑定界面
    UILuckyBag,          //幸运袋
    UIEquip,              //装备
    UIFirstPay,           //首充
    UIPuzzle,             //图纸
    UIForgetPassword,     //忘记密码
    UINotice              //公告
}
}
