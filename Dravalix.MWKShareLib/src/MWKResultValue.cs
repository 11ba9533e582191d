/*
 * Result codes for request outcomes, grouped in blocks that each open at an explicit number such
 * as 100, 110, 130 or 150. The members after each opener count up by one, so a member's number
 * depends on its position: inserting one mid-block renumbers every later member of that block.
 * Region markers are only for the editor and do not change any value. The last region adds
 * client-side names that either alias codes above or pin numbers of their own.
 */
using System;

namespace Dravalix.MWKShareLib
{
    /// <summary>
    /// An int cast to this type may match no member, such as 104; Enum.IsDefined tells whether a
    /// received number is named.
    /// </summary>
    public enum MWKResultValue
    {
        #region 一般性錯誤
        /// <summary>
        /// Success is 100 and the next two members take 101 and 102, leaving 103 to 109 unnamed.
        /// </summary>
        Common_Success = 100,

        Common_InvalidToken,
        Common_TokenOutOfDate,

        /// <summary>
        /// Restarts at 110, so Common_GoldNotEnough is 114 and Common_GemNotEnough 115; members
        /// appended after 116 stay below 130 only while there are at most thirteen of them.
        /// </summary>
        Common_ActorNotExist = 110,
        Common_InvalidActor,
        Common_InvalidPID,
        Common_ActorNoDirtyFlag,
        Common_GoldNotEnough,
        Common_GemNotEnough,
        Common_ActorNoActivityData,

        /// <summary>
        /// 特殊 Enum，不收資料庫錯誤訊息
        /// </summary>
        Common_ServerException = 130,

        /// <summary>
        /// 特殊 Enum，不收資料庫錯誤訊息
        /// </summary>
        Common_InvalidCommand,

        /// <summary>
        /// Counts on from Common_InvalidCommand at 131, making this 132 and Common_ServerTimeout
        /// 133.
        /// </summary>
        Common_InvalidCommandArg,

        Common_ServerTimeout,

        #endregion

        /// <summary>
        /// Database failures run from 150 to 155.
        /// </summary>
        Common_InvalidDBHandler = 150,
        Common_InvalidDBString,
        Common_ConnectToDBFailed,
        Common_CreateQueryCommandFailed,
        Common_DoQueryCommandFailed,
        Common_DoDBCommandException,
        #region 靜態表錯誤
        /// <summary>
        /// Static-table errors are 170 and 171; account errors below are 180 and 181.
        /// </summary>
        ConstData_DataNotExist = 170,
        ConstData_DataError,
        #endregion
        #region 帳號
        Account_NotExist = 180,
        Account_NotBind,
        #endregion
        #region 登入

        /// <summary>
        /// Login codes run from 200 to 208, so Login_InvalidPassword is 202 and
        /// Login_AccountHasExpired 208.
        /// </summary>
        Login_VersionNotMatch = 200,
        Login_AccountNotExist,
        Login_InvalidPassword,
        Login_InvalidArgument,
        Login_InvalidToken,
        Login_ServerNotExist,
        Login_ServerDBNotFind,
        Login_UnityIDLocked,
        Login_AccountHasExpired,
        #endregion
        #region 新增帳號

        /// <summary>
        /// CreateAccount_Failed lands at 227 and CodeSendTooFast at 228; a twelfth member added
        /// after it would reach 240 and share ActorLogin_ActorNotExist's value.
        /// </summary>
        CreateAccount_InvalidArgument = 220,
        CreateAccount_InvalidAccount,
        CreateAccount_AccountAlreadyExist,
        CreateAccount_NotMobilePhone,
        CreateAccount_CodeSendFailed,
        CreateAccount_InvalidVerificationCode,
        CreateAccount_NotEmail,
        CreateAccount_Failed, // DB有失敗

        CreateAccount_CodeSendTooFast,
        #endregion
        #region 選角

        /// <summary>
        /// 240 is also the number NORMAL_VERIFY_CODE_CORRECT pins below, so both names denote one
        /// value.
        /// </summary>
        ActorLogin_ActorNotExist = 240,
        ActorLogin_MaxLimit,
        #endregion
        #region 創角
        /// <summary>
        /// Actor creation codes are 250 to 253, and daily reward codes are 260 and 261.
        /// </summary>
        CreateActor_AlreadyExist = 250,
        CreateActor_NameErr,
        CreateActor_DBNoErr,
        CreateActor_DuplicateName,
        #endregion
        #region 每日獎勵
        DailyReward_DataNotExist = 260,
        DailyReward_AlreadyReceivedReward,
        #endregion
        #region 角色
        /// <summary>
        /// Role codes 270 to 278 leave only 279 free before Pet_DataNotExist at 280.
        /// </summary>
        Role_DataNotExist = 270,
        Role_NotExist,
        Role_Exist,
        Role_ConstDataNotExist,
        Role_LevelMax,
        Role_Lock,
        Role_UnLock,
        Role_LevelUp_NotMax,
        Role_LevelReward_Received,
        #endregion
        #region 寵物
        /// <summary>
        /// Pet codes are 280 to 285, and item codes below are 290 to 294.
        /// </summary>
        Pet_DataNotExist = 280,
        Pet_PetNotExist,
        Pet_Exist,
        Pet_ConstDataNotExist,
        Pet_Lock,
        Pet_UnLock,
        #endregion
        #region 玩家物品
        Item_ItemNotExist = 290,
        Item_AddItemFail,
        Item_ItemNotEnough,
        Item_ItemOverLimit,
        Item_ValueError,
        #endregion
        #region 郵件
        Mail_DataNotExist = 300,
        #endregion
        #region 玩家金錢
        /// <summary>
        /// Money codes are 310 to 315, and pet level codes below are 320 to 322.
        /// </summary>
        Money_AddActorMoneyFail = 310,
        Money_AddActorGoldFail,
        Money_AddActorGemFail,
        Money_ChargeActorMoneyFail_NotEnough,
        Money_ChargeActorGoldFail_NotEnough,
        Money_ChargeActorGem_NotEnough,
        #endregion
        #region 寵物升級
        PetLevelUp_Max = 320,
        PetLevelUp_NotMax,
        PetLevelReward_Received,
        #endregion
        #region 遊戲

        /// <summary>
        /// Game codes run from 330 to 337; Game_ReliveMax, for example, is 334.
        /// </summary>
        Game_GameStateDataNotExist = 330,
        /// <summary>
        /// 當日體力不足。
        /// </summary>
        Game_EnergyPointNotEnough,
        /// <summary>
        /// 已經在遊戲中，不須再進行遊戲。
        /// </summary>
        Game_InGame,
        /// <summary>
        /// 未進行遊戲(沒有 token)，不可進行不在遊戲中的動作(如：送出分數)。
        /// </summary>
        Game_NotInGame,
        /// <summary>
        /// 已達招喚次數上限
        /// </summary>
        Game_ReliveMax,
        /// <summary>
        /// 沒有鑰匙
        /// </summary>
        Game_NotEnoughKey,
        /// <summary>
        /// 不在彈珠台遊戲中
        /// </summary>
        Game_NotInPinballGame,
        /// <summary>
        /// 已達系統湊隊次數上限
        /// </summary>
        Game_SysUniteCountMax,

        #endregion
        /// <summary>
        /// Opens the battle block at 350. The invite, reply, room and event members that follow
        /// take 351 through 378, so Battle_Invite is 351 and Battle_ReadyGo 373.
        /// </summary>
        Battle_Fail_AddToTargetRoom = 350,
        #region 極大化戰鬥

        /// <summary>
        /// 送出邀請要求。
        /// </summary>
        Battle_Invite,
        Battle_DoubleInvite,
        /// <summary>
        /// 目標不存在
        /// </summary>
        Battle_TargetNotExist,
        /// <summary>
        /// 回應線上邀請 -> 答應
        /// </summary>
        Battle_ReplyInvite_Yes,
        /// <summary>
        /// 回應線上邀請 -> 拒絕
        /// </summary>
        Battle_ReplyInvite_No,
        /// <summary>
        /// 回應線上邀請 -> 邀請者已不存在
        /// </summary>
        Battle_ReplyInvite_InviterIsGone,
        /// <summary>
        /// 回應線上邀請 -> 邀請者不在等待狀態
        /// </summary>
        Battle_ReplyInvite_InviterIsNotInWait,
        /// <summary>
        /// 回應線上邀請 -> 該邀請目標已改變
        /// </summary>
        Battle_ReplyInvite_NotInviterTraget,
        /// <summary>
        /// 回應線上邀請 -> 隊伍已達上限
        /// </summary>
        Battle_ReplyInvite_NotEnoughRoom,
        /// <summary>
        /// 回應線上邀請 -> 無法加入隊伍
        /// </summary>
        Battle_ReplyInvite_JoinTargetRoomFail,
        /// <summary>
        /// 回應線上邀請 -> 進入劍伍成功
        /// </summary>
        Battle_ReplyInvite_Success,
        /// <summary>
        /// 找不到房間
        /// </summary>
        Battle_NoRoom,
        /// <summary>
        /// 沒有怪物
        /// </summary>
        Battle_NoMonster,
        /// <summary>
        /// 已經沒有玩家
        /// </summary>
        Battle_NoPlayer,
        /// <summary>
        /// 已經沒有等待的玩家
        /// </summary>
        Battle_NoWaitList,
        /// <summary>
        /// 全部都是好友
        /// </summary>
        Battle_AllWaitListIsFriend,

        /// <summary>
        /// Event codes 367 to 372, counting on from Battle_AllWaitListIsFriend at 366.
        /// </summary>
        Battle_GameStart,
        Battle_MonsterStartAttack,
        Battle_PlayerDead,
        Battle_PlayerRevive,
        Battle_PlayerItemEvent,
        Battle_PlayerGameOver,

        /// <summary>
        /// 戰門開始倒數
        /// </summary>
        Battle_ReadyGo,
        /// <summary>
        /// 戰門 Boss 出現
        /// </summary>
        Battle_BossShowUp,
        /// <summary>
        /// 戰門 Boss 死亡
        /// </summary>
        Battle_BossDead,
        /// <summary>
        /// 戰門 玩家被攻擊
        /// </summary>
        Battle_AttackPlayer,
        /// <summary>
        /// 戰門 玩家加油
        /// </summary>
        Battle_CheerUpPlayer,
        /// <summary>
        /// 戰門 玩家掉線
        /// </summary>
        Battle_PlayerDisconnect,
        #endregion
        #region 
        /// <summary>
        /// The untitled region holds two blocks, 400 to 402 and 410 to 412.
        /// </summary>
        VerificationCode_SendFaild = 400,
        VerificationCode_SendTooFast,
        VerificationCode_NotEmailOrMobile,

        ResetPassword_InvalidAccount = 410,
        ResetPassword_CodeSendTooFast,
        ResetPassword_AccountNotExist,
        #endregion

        #region 運營活動
        /// <summary>
        /// Activity codes are 420 to 425.
        /// </summary>
        Activity_NotOpen = 420,
        Activity_NotEnoughJoinFee,
        Activity_NotEnoughMoney,
        Activity_EPNotEnough,
        Activity_MaxJoinTime,
        Activity_TheEnd,
        #endregion
        #region 好友系統
        /// <summary>
        /// Friend codes start at 440, so Friend_FriendMax is 450 and Friend_TargetFriendMax 453.
        /// </summary>
        Friend_InviteNotExist = 440,
        Friend_InviteExist,
        Friend_InviteNotSelf,
        Friend_NotExist,
        Friend_Exist,
        Friend_ConfirmNotSelf,
        Friend_GiveEPInCD,
        Friend_GivePointInCD,
        Friend_GivePointLimit,
        Friend_ActorFriendDataNotExist,
        /// <summary>
        /// 好友已達到上限
        /// </summary>
        Friend_FriendMax,
        Friend_AddFriendCountFailed,
        /// <summary>
        /// 複數贈子已達上限
        /// </summary>
        Friend_ComplexGivePointLimit,
        /// <summary>
        /// 贈子對象已達好友上限。
        /// </summary>
        Friend_TargetFriendMax,
        #endregion

        #region 好友點抽獎系統
        /// <summary>
        /// Friend lottery codes are 480 to 488, chip codes 500 to 504 and chest codes 510 to 515.
        /// </summary>
        FriendLottery_SlotNotExist = 480,
        FriendLottery_CreateSlotFailed,
        FriendLottery_PointNotEnough,
        FriendLottery_LotteryFailed,
        FriendLottery_SlotOverdue,
        FriendLottery_ChargeFPFailed,
        FriendLottery_GiveRewardFailed,
        FriendLottery_RefreshLimit,
        FriendLottery_RefreshCountFailed,
        #endregion

        #region 碎片系統
        Chip_NotExist = 500,
        Chip_OverLimit,
        Chip_NotEnough,
        Chip_AddFailed,
        Chip_ConstDataNotExist,
        #endregion

        #region 寶箱
        Chest_GetRecordError = 510,
        Chest_Disable,
        Chest_CostTypeError,
        Chest_ChestRewardTypeError,
        Chest_GetRewardError,
        Chest_GiveRewardError,
        #endregion

        #region 綁定帳號
        /// <summary>
        /// Binding codes are 520 to 526; the Alipay codes that follow are 530 to 533, and equip
        /// codes start at 540 and end at 556.
        /// </summary>
        BindingAccount_InvalidArgument = 520,
        BindingAccount_AccountNotExist,
        BindingAccount_AccountAlreadyExist,
        BindingAccount_InvalidVerificationCode,
        BindingAccount_Failed, // DB有失敗
        BindingAccount_Binded,
        BindingAccount_GetAccountDataFailed,
        #endregion

        #region 支付寶
        /// <summary>
        /// 帳號不存在
        /// </summary>
        Alipay_AccountNotExist = 530,
        /// <summary>
        /// 帳號未綁定
        /// </summary>
        Alipay_AccountNotBind,
        /// <summary>
        /// 商品類型錯誤
        /// </summary>
        Alipay_TypeError,
        /// <summary>
        /// 取得交易編號失敗
        /// </summary>
        Alipay_GetOutTradeNoFailed,

        #endregion

        #region 戰魂系統
        /// <summary>
        /// 沒有戰魂資料
        /// </summary>
        Equip_NoDataExist = 540,
        /// <summary>
        /// 不存在的戰魂
        /// </summary>
        Equip_NotExist,
        /// <summary>
        /// 戰魂未解鎖
        /// </summary>
        Equip_UnLock,
        /// <summary>
        /// 戰魂欄位不夠
        /// </summary>
        Equip_NoSpace,
        /// <summary>
        /// 超過戰魂數量限制
        /// </summary>
        Equip_ExpandLimit,
        /// <summary>
        /// 已經是最高等級的戰魂
        /// </summary>
        Equip_MaxLevel,
        /// <summary>
        /// 同一類型的戰魂
        /// </summary>
        Equip_Same,
        /// <summary>
        /// 鑽石不足
        /// </summary>
        Equip_NotEnoughGem,
        /// <summary>
        /// 金幣不足
        /// </summary>
        Equip_NotEnoughGold,
        /// <summary>
        /// 祈願點不足
        /// </summary>
        Equip_NotEnoughPrayPoint,
        /// <summary>
        /// 碎片不足
        /// </summary>
        Equip_NotEnoughPiece,
        /// <summary>
        /// 已裝備
        /// </summary>
        Equip_InUse,
        /// <summary>
        /// 裝置的格子與戰魂類型不符
        /// </summary>
        Equip_WrongSlot,
        /// <summary>
        /// 格子已有任務在進行
        /// </summary>
        Equip_SlotInUse,
        /// <summary>
        /// 錦囊寶物未選擇物品
        /// </summary>
        Equip_LuckyBagChooseNone,
        /// <summary>
        /// 該等級未開放打造
        /// </summary>
        Equip_LevelLimit,
        /// <summary>
        /// 尚未裝備功能道具，無法開啟本物品
        /// </summary>
        Equip_NotEquipActiveItem,

        #endregion

        #region 累積登入獎勵
        /// <summary>
        /// OnlineReward codes are 580 and 581; FirstPayReward_NotPay is pinned at 590 inside the
        /// same region.
        /// </summary>
        OnlineReward_MaxStep = 580,
        OnlineReward_RemainTime,
        FirstPayReward_NotPay = 590,
        #endregion

        #region 成就
        Achievement_NotExist = 600,
        Achievement_ReceivRewardFail,
        Achievement_ReceivRewardFail_Run,
        Achievement_ReceivRewardFail_Finish,
        #endregion

        #region 每日任務
        /// <summary>
        /// Same layout as the achievement codes: NotExist at 610, then the three reward failures at
        /// 611 to 613.
        /// </summary>
        DailyQuest_NotExist = 610,
        DailyQuest_ReceivRewardFail,
        DailyQuest_ReceivRewardFail_Run,
        DailyQuest_ReceivRewardFail_Finish,
        #endregion

        #region 活動
        /// <summary>
        /// Activity reward codes are 620 to 623, and the teaching reward code below is 630.
        /// </summary>
        StaticActivity_ReceivedReward = 620,
        StaticActivity_OverDate,
        StaticActivity_Off,
        StaticActivity_NotEnoughCount,
        #endregion

        #region 新手教學
        ReceviedNoviceTeachingReward_Recevied = 630,
        #endregion

        #region 蘋果付款
        /// <summary>
        /// App Store purchase codes run from 640 to 647; the Google Play block below repeats these
        /// suffixes at 660 to 667 and adds DeveloperPayloadNotMatch at 668.
        /// </summary>
        AppStorePurchase_CommandArg = 640,
        AppStorePurchase_Recevied,
        AppStorePurchase_Malformed,
        AppStorePurchase_Invalid,
        AppStorePurchase_GetStaticActivityFailed,
        AppStorePurchase_TransactionIDNotMatch,
        AppStorePurchase_ToDBFailed,
        AppStorePurchase_GameDataNotMatch,
        #endregion

        #region Google支付
        GooglePlayBilling_CommandArg = 660,
        GooglePlayBilling_Recevied,
        GooglePlayBilling_Malformed,
        GooglePlayBilling_Invalid,
        GooglePlayBilling_GetStaticActivityFailed,
        GooglePlayBilling_TransactionIDNotMatch,
        GooglePlayBilling_ToDBFailed,
        GooglePlayBilling_GameDataNotMatch,
        GooglePlayBilling_DeveloperPayloadNotMatch,
        #endregion

        #region 用戶端使用的名字 (names the client uses for the codes above)
        /// <summary>
        /// Codes ServerService lets through without a message; the numbers are those its comments give.
        /// </summary>
        REGION_IS_NOT_CURRENT_REGION = 221,
        /// <summary>
        /// Each number pinned here equals a code above: 221 is CreateAccount_InvalidAccount, 222
        /// CreateAccount_AccountAlreadyExist, 223 CreateAccount_NotMobilePhone, 226
        /// CreateAccount_NotEmail and 240 ActorLogin_ActorNotExist. A switch can therefore hold
        /// only one case label for each of these values.
        /// </summary>
        ALREADY_IN_BATTLEFIELD = 222,
        TARGET_POSITION_IN_BATTLE = 223,
        CAN_BATTLE_IMMEDIATELY = 226,
        NORMAL_VERIFY_CODE_CORRECT = 240,
        /// <summary>
        /// From here on, each name aliases an existing member, so NEED_VERIFY_CODE is 181 and
        /// NOT_SIGN_IN is 101; Enum.ToString on such a value may give either name.
        /// </summary>
        NEED_VERIFY_CODE = Account_NotBind,
        NOT_SIGN_IN = Common_InvalidToken,
        USER_INVALID = CreateAccount_InvalidAccount,
        USER_EXIST = CreateAccount_AccountAlreadyExist,
        USER_INVALID_MOBILE_PHONE_NUMBER = CreateAccount_NotMobilePhone,
        USER_INVALID_VERIFICATION_CODE = CreateAccount_InvalidVerificationCode,
        USER_AlREADY_REGISTER = BindingAccount_AccountAlreadyExist,
        USER_LOGIN_MISMATCH = Login_InvalidPassword,
        USER_HAVE_NO_PHONE = ResetPassword_AccountNotExist,
        USER_CHANGE_PASSWORD_MISMATCH = ResetPassword_InvalidAccount,
        USER_AlREADY_EXIST_ACTOR = CreateActor_AlreadyExist,
        /// <summary>
        /// The P2P names map one to one onto battle codes, so P2P_INVITE is 351 and
        /// P2P_ON_PLAYER_DISCONNECT is 378.
        /// </summary>
        P2P_INVITE = Battle_Invite,
        P2P_REPLY_INVITE_NO = Battle_ReplyInvite_No,
        P2P_GAME_START = Battle_GameStart,
        P2P_ON_DEAD = Battle_PlayerDead,
        P2P_ON_REVIVE = Battle_PlayerRevive,
        P2P_ON_PLAYER_ITEM_EVENT = Battle_PlayerItemEvent,
        P2P_ON_PLAYER_GAME_OVER = Battle_PlayerGameOver,
        P2P_S2C_ON_READY_GO = Battle_ReadyGo,
        P2P_S2C_BOSS_SHOW_UP = Battle_BossShowUp,
        P2P_S2C_BOSS_DEAD = Battle_BossDead,
        P2P_S2C_ATTACK_PLAYER = Battle_AttackPlayer,
        P2P_S2C_CHEERUP_PLAYER = Battle_CheerUpPlayer,
        P2P_ON_PLAYER_DISCONNECT = Battle_PlayerDisconnect,
        #endregion
    }
}
