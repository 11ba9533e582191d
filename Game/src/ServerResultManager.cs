/*
 * Wraps each game-server request of the client: every public method hands its arguments to a
 * BaseServerWork<...> singleton together with a lambda, and when the answer arrives the lambda
 * copies the returned data into the shared GameData singleton (and sometimes into
 * DailyQuestManager, ResourceManager or ServerService) before passing the success flag and result
 * object on to the caller's Callback. The methods return before the server answers, so every state
 * change they make happens later, inside those lambdas. Login is a chain: one of the three
 * UserLogin variants stores the patch URL, game-server address and token, then starts ActorLogin,
 * which fills GameData through InitLoginData. RegisterUser extends that chain with account
 * creation before it and SetUserName after it. Data the server pushes on its own arrives through
 * SyncDatasCallback, which Awake registers with ServerService.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;

using Dravalix.MWKShareLib;
using UtilityLib;

/// <summary>
/// Reached as Singleton&lt;ServerResultManager&gt;.Instance; the two public flags are the only
/// state the class keeps itself, and everything else it writes belongs to other singletons.
/// </summary>
public class ServerResultManager : Singleton<ServerResultManager>
{
    /// <summary>
    /// Most methods call it as (resultData.isResultSuccess, resultData.result), so state is the
    /// server's success flag and datas is the typed result object; ActorLogin instead passes true
    /// and the whole resultData wrapper.
    /// </summary>
    public delegate void Callback(bool state, object datas);

    /// <summary>
    /// Set to true only by ActorLogin when the server answers ActorLogin_ActorNotExist; nothing in
    /// this class sets it back to false.
    /// </summary>
    public bool m_bNickNameExsit = false;
    /// <summary>
    /// Written only by ActorLogin: true after a successful actor login, false after ActorNotExist;
    /// any other failed answer leaves the previous value in place.
    /// </summary>
    public bool hasActor = false;

	/// <summary>
	/// Registering here means sync data is routed to SyncDatasCallback only after Awake has run on
	/// this instance.
	/// </summary>
	public void Awake()
	{
        // 同步数据的回调设定
        Singleton<ServerService>.Instance.syncDatasCallback = SyncDatasCallback;
	}

	/// <summary>
	/// Each call pumps GameFramework's EventService once, so its processing is tied to how often
	/// this object's Update is called.
	/// </summary>
	public void Update()
	{
        SingletonSystem<GameFramework.EventService>.Instance.update();
	}

    /// <summary>
    /// Receives the data the server synchronises outside a request; each list is handed to its
    /// manager as a whole, and a sync that carries only one list leaves the other manager
    /// untouched.
    /// </summary>
    public void SyncDatasCallback(SynchronousData syncData)
    {
        // manage the achievement list only when it's not null
        if (syncData.AchievementList != null)
        {
            SingletonSystem<AchievementManager>.Instance.UpdateList(syncData.AchievementList);
        }

        //manage the dailyquest list only when it's not null
        if (syncData.DailyQuestList != null)
        {
            // The same DailyQuestManager.UpdateList is also fed by GetActorData, so either path
            // can replace the quest list.
            SingletonSystem<DailyQuestManager>.Instance.UpdateList(syncData.DailyQuestList);
        }
    }

    #region user data initialization

    /// <summary>
    /// Account-name login. Nothing further happens on failure: the callback is not invoked. On
    /// success the game-server address and token are stored first, and only then is ActorLogin
    /// started with the caller's callback, so the caller hears back only once the actor login has
    /// answered.
    /// </summary>
    public void UserLogin(string strname, string strpassword, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.AccountLogin(
            strname,
            strpassword,
            ConfigSetting.CLIENT_VERSION,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    // Runs before any of the new session's values are written, so whatever
                    // ResetData clears is then refilled by this login and by InitLoginData.
                    SingletonSystem<GameData>.Instance.ResetData();

                    MobileLoginResult loginResult = resultData.result as MobileLoginResult;
                    // The patch download location comes from every login answer and replaces the
                    // one from any earlier login.
                    Singleton<ResourceManager>.Instance.DownloadURL = loginResult.PatchServerAddress;

                    // An account login always counts as bound, unlike the mobile login below,
                    // which takes the flag from the server.
                    SingletonSystem<GameData>.Instance.isBind = true;

                    // The game server address and token are both in place before ActorLogin's
                    // request is sent.
                    Singleton<ServerService>.Instance.SetConnectionSetting(ServerType.GameServer, loginResult.GameServerAddress);
                    Singleton<ServerService>.Instance.token = loginResult.NewToken;

                    ActorLogin(callback);
                }
            });
    }

    /// <summary>
    /// 移动登陆
    /// </summary>
    /// <param name="callback"></param>
    public void UserLogin(Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.MobileLogin(
            ConfigSetting.CLIENT_VERSION,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    SingletonSystem<GameData>.Instance.ResetData();

                    MobileLoginResult loginResult = resultData.result as MobileLoginResult;
                    Singleton<ResourceManager>.Instance.DownloadURL = loginResult.PatchServerAddress;

                    // The server's IsBind decides whether this device login is tied to an account;
                    // BindingAccount can later set it to true.
                    SingletonSystem<GameData>.Instance.isBind = loginResult.IsBind;

                    Singleton<ServerService>.Instance.SetConnectionSetting(ServerType.GameServer, loginResult.GameServerAddress);
                    Singleton<ServerService>.Instance.token = loginResult.NewToken;

                    ActorLogin(callback);
                }
            });
    }

    /// <summary>
    /// 移动认证
    /// </summary>
    /// <param name="callback"></param>
    public void CMGUserLogin(Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.CMGLogin(
            ConfigSetting.CLIENT_VERSION,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    SingletonSystem<GameData>.Instance.ResetData();

                    MobileLoginResult loginResult = resultData.result as MobileLoginResult;
                    Singleton<ResourceManager>.Instance.DownloadURL = loginResult.PatchServerAddress;

                    SingletonSystem<GameData>.Instance.isBind = true;

                    Singleton<ServerService>.Instance.SetConnectionSetting(ServerType.GameServer, loginResult.GameServerAddress);
                    Singleton<ServerService>.Instance.token = loginResult.NewToken;

                    ActorLogin(callback);
                }
            });
    }

    /// <summary>
    /// Three outcomes. Success sets hasActor, loads all login data through InitLoginData and calls
    /// back with true. ActorLogin_ActorNotExist also calls back with true, so the caller must
    /// inspect the passed resultData, or read hasActor and m_bNickNameExsit, to tell a missing
    /// actor from a loaded one. Any other failure calls nothing back and changes no flag.
    /// </summary>
    public void ActorLogin(Callback callback)
    {
        BaseServerWork<ActorServerWork>.Instance.SendActorLogin(
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    hasActor = true;
                    ActorLoginResult actorResult = resultData.result as ActorLoginResult;
                    // Loaded before the callback runs, so the caller's code already sees the new
                    // GameData contents.
                    InitLoginData(actorResult);

                    if (callback != null)
                    {
                        callback(true, resultData);
                    }
                }
                else if (resultData.result != null && resultData.result.ResultValue == (int)MWKResultValue.ActorLogin_ActorNotExist)
                {
                    // A failed answer with a null result never reaches this branch, because the
                    // null check comes first in the condition.
                    hasActor = false;
                    m_bNickNameExsit = true;
                    if (callback != null)
                    {
                        // datas here is the full resultData, not resultData.result as in most
                        // other methods.
                        callback(true, resultData);
                    }
                }
            });
    }

    /// <summary>
    /// Copies the actor login result into GameData field by field. The lists are assigned first,
    /// then ResetMailStatus runs once the mail, notification and friend-invite lists are in place,
    /// and equipment goes through UpdateServerEquipDateToClient rather than a plain assignment.
    /// ExtraData is assigned twice with the same value.
    /// </summary>
    private void InitLoginData(ActorLoginResult data)
    {
        SingletonSystem<GameData>.Instance.ActorData = data.ActorData;
        SingletonSystem<GameData>.Instance.ExtraData = data.ExtraData;
        SingletonSystem<GameData>.Instance.RoleList = data.RoleList;
        SingletonSystem<GameData>.Instance.PetList = data.PetList;
        SingletonSystem<GameData>.Instance.ItemList = data.ItemList;
        SingletonSystem<GameData>.Instance.ActorDailyRewardData = data.ActorDailyRewardData;
        SingletonSystem<GameData>.Instance.MailList = data.MailList;
        SingletonSystem<GameData>.Instance.OfficialNotificationList = data.OfficialNotificationList;
        SingletonSystem<GameData>.Instance.ActorFriendData = data.ActorFriendData;
        SingletonSystem<GameData>.Instance.FriendList = data.FriendList;
        SingletonSystem<GameData>.Instance.FriendInviteList = data.FriendInviteList;
        SingletonSystem<GameData>.Instance.ChipList = data.ChipList;

        // Mail status is recomputed after the mail and invite lists are replaced; GetActorData
        // follows the same pairing.
        SingletonSystem<GameData>.Instance.ResetMailStatus();

        // The equipment list is not stored as-is but handed to GameData's conversion method.
        SingletonSystem<GameData>.Instance.UpdateServerEquipDateToClient(data.EquipList);

        SingletonSystem<GameData>.Instance.ExtraData = data.ExtraData;
        SingletonSystem<GameData>.Instance.StaticAct = data.StaticAct;
    }

    /// <summary>
    /// Creates the actor with the given display name. It always returns false at once; the real
    /// outcome reaches callback as (isResultSuccess, result), whether it succeeded or not. It does
    /// not touch hasActor or m_bNickNameExsit.
    /// </summary>
    public bool SetUserName(string handleName, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.CreateActor(handleName,
                        (resultData) =>
                        {
                            if (callback != null)
                            {
                                callback(resultData.isResultSuccess,resultData.result);
                            }
                        });
        return false;
    }

    /// <summary>
    /// Three-step chain: CreateAccount, then UserLogin with the same credentials, then SetUserName.
    /// int.Parse throws before any request is sent if authcode is not a decimal integer that fits
    /// in int. The caller's callback is invoked only by a failed CreateAccount or by SetUserName,
    /// so on the full path it receives the CreateActor result. If the login fails, nothing is
    /// called back.
    /// </summary>
    public bool RegisterUser(string username, string password, string authcode, string handelName, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.CreateAccount(username, password, int.Parse(authcode),
                        (resultData) =>
                        {
                            if (resultData.isResultSuccess)
                            {
                                UserLogin(username, password, (state, datas) =>
                                {
                                    // state is true both when the actor loaded and when the server
                                    // reported ActorNotExist, so SetUserName is attempted in
                                    // either case.
                                    if (state)
                                    {
                                        SetUserName(handelName, callback);
                                    }
                                });
                            }
                            else if(callback != null)
                            {
                                callback(resultData.isResultSuccess, resultData.result);
                            }
                        });
        // The return value is always false; the outcome arrives only through callback.
        return false;
    }

    #endregion

    #region user security

    /// <summary>
    /// 发送验证码到服务器
    /// </summary>
    /// <param name="phoneNum">电话号码</param>
    public bool SendConfirmNum(string phoneNum, Callback callback)
    {
        // A string that IsEmail accepts gets a mail code; any other string, such as a phone
        // number, is sent to the mobile code request unchanged.
        if (UtilityLib.Utility.IsEmail(phoneNum))
        {
            BaseServerWork <LoginServerWork>.Instance.GetMailVerificationCode(phoneNum,
                        (resultData) =>
                        {
                            if (resultData.isResultSuccess)
                            {

                            }
                            if (callback != null)
                            {
                                callback(resultData.isResultSuccess, resultData.result);
                            }
                        });
        }
        else
        {
            BaseServerWork<LoginServerWork>.Instance.GetMobileVerificationCode(phoneNum,
                        (resultData) =>
                        {
                            if (resultData.isResultSuccess)
                            {

                            }
                            if (callback != null)
                            {
                                callback(resultData.isResultSuccess, resultData.result);
                            }
                        });
            
        }
        return false;
    }

   
    /// <summary>
    /// 重置密码
    /// </summary>
    /// <param name="Account">注册的账户登陆名</param>
    /// <param name="NewPassword">新密码</param>
    /// <param name="VerificationCode"></param>
    /// <param name="callback"></param>
    public void ResetPassword(string Account, string NewPassword, int VerificationCode, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.ResetPassword(Account,NewPassword, VerificationCode,
                       (resultData) =>
                       {
                           if (resultData.isResultSuccess)
                           {

                           }
                           if (callback != null)
                           {
                               callback(resultData.isResultSuccess, resultData.result);
                           }
                       });
    }
    
    /// <summary>
    /// 获取重置密码的验证码
    /// </summary>
    /// <param name="Account"></param>
    public void GetResetPasswordVerificationCode(string Account, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.GetResetPasswordVerificationCode(Account,
                       (resultData) =>
                       {
                           if (resultData.isResultSuccess)
                           {

                           }
                           if (callback != null)
                           {
                               callback(resultData.isResultSuccess, resultData.result);
                           }
                       });
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    /// <param name="codeType"></param>
    /// <param name="Account"></param>
    /// <param name="callback"></param>
    public void GetVerificationCode(VerificationCodeType codeType, string Account, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.GetVerificationCode(codeType, Account,
                     (resultData) =>
                     {
                         if (callback != null)
                         {
                             callback(resultData.isResultSuccess, resultData.result);
                         }
                     });
    }

    /// <summary>
    /// 绑定账号
    /// </summary>
    /// <param name="Account">账户(电话)</param>
    /// <param name="Password">绑定账号的密码</param>
    /// <param name="VerificationCode">验证码</param>
    /// <param name="callback"></param>
    public void BindingAccount(string Account, string Password, int VerificationCode, Callback callback)
    {
        BaseServerWork<LoginServerWork>.Instance.BindingAccount(Account, Password, VerificationCode,
            (resultData) =>
            {
                if (resultData.isResultSuccess == true)
                {
                    SingletonSystem<GameData>.Instance.isBind = true;
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    #endregion

    /// <summary>
    ///  创建交易单。
    ///  支付宝交易号：注，客户端不用传任何参数,没有返回值的对应接口请处理回调
    /// </summary>
    /// <param name="alipayType"></param>
    /// <param name="callback"></param>
    public void AlipayGetOutTradeNo(AlipayType alipayType, Callback callback)
    {
        BaseServerWork<ShoppingServerWork>.Instance.AlipayGetOutTradeNo(alipayType,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    AlipayGetOutTradeNoResult result = resultData.result as AlipayGetOutTradeNoResult;
                    // Overwrites any earlier order number.
                    SingletonSystem<GameData>.Instance.currentTradNumber = result.outTradeNo;                    
                }
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// 获取交易号
    /// </summary>
    /// <param name="cmgpayType"></param>
    /// <param name="callback"></param>
    public void CmgpayGetOutTradeNo(CmgpayType cmgpayType, Callback callback)
    {
        BaseServerWork<ShoppingServerWork>.Instance.CmgpayGetOutTradeNo(cmgpayType,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    CmgpayGetOutTradeNoResult result = resultData.result as CmgpayGetOutTradeNoResult;
                    SingletonSystem<GameData>.Instance.currentTradNumber = result.outTradeNo;
                }
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    ///  苹果ios商店购买回调。注，客户端不用传任何参数,没有返回值的对应接口请处理回调
    /// </summary>
    /// <param name="TransactionIdentifier">交易流水号</param>
    /// <param name="Receipt">Base64收条</param>
    /// <param name="callback"></param>
    public void AppStorePurchase(string TransactionIdentifier, string Receipt, Callback callback)
    {
        BaseServerWork<AppStoreServerWork>.Instance.AppStorePurchase(TransactionIdentifier, Receipt,
            (resultData) =>
            {
               if(resultData.isResultSuccess)
               {
                   AppStorePurchaseResult result = resultData.result as AppStorePurchaseResult;
                   // The server's ActorGem is cast to int and replaces the local total rather than
                   // being added to it; the write goes into the ActorData object already loaded by
                   // InitLoginData.
                   SingletonSystem<GameData>.Instance.ActorData.Gem = (int)result.ActorGem;
                   // Setting FirstPayCash to 1 marks that a payment has been made;
                   // GetFirstPayRewards is the request that claims the matching reward.
                   SingletonSystem<GameData>.Instance.ExtraData.FirstPayCash = 1;
               }
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    #region user ActorItem、GameData

    /// <summary>
    /// Refreshes actor state. If NewData is null nothing local changes, but the callback still
    /// runs. Otherwise ActorData is always replaced, and every other part is applied only when
    /// present: new mails are added to the existing ones, while friends and invites replace their
    /// lists. Example: a reply carrying two new mails and no friend data appends two mails, calls
    /// ResetMailStatus once and leaves FriendList as it was.
    /// </summary>
    public void GetActorData(Callback callback)
    {
        BaseServerWork<ActorServerWork>.Instance.GetActorData(
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    GetActorDataResult getActorDataResult = resultData.result as GetActorDataResult;
                    if (getActorDataResult.NewData != null)
                    {
                        SingletonSystem<GameData>.Instance.ActorData = getActorDataResult.NewData.ActorData;
                        if (getActorDataResult.NewData.NewMailList != null)
                        {
                            // AddNewMails merges instead of assigning, so mails that are already
                            // loaded stay in place.
                            SingletonSystem<GameData>.Instance.AddNewMails(getActorDataResult.NewData.NewMailList);
                        }
                        if (getActorDataResult.NewData.FriendInviteList != null)
                        {
                            SingletonSystem<GameData>.Instance.FriendInviteList = getActorDataResult.NewData.FriendInviteList;
                        }
                        if(getActorDataResult.NewData.FriendList != null)
                        {
                            SingletonSystem<GameData>.Instance.FriendList = getActorDataResult.NewData.FriendList;
                        }

                        if(getActorDataResult.NewData.DailyQuestList != null)
                        {
                            SingletonSystem<DailyQuestManager>.Instance.UpdateList(getActorDataResult.NewData.DailyQuestList);
                        }

                        // Mail status is recomputed only when mails or invites changed, matching
                        // the order used in InitLoginData.
                        if (getActorDataResult.NewData.NewMailList != null || getActorDataResult.NewData.FriendInviteList != null)
                        {
                            SingletonSystem<GameData>.Instance.ResetMailStatus();
                        }

                        if (getActorDataResult.NewData.ExtraData != null)
                        {
                            SingletonSystem<GameData>.Instance.ExtraData = getActorDataResult.NewData.ExtraData;
                        }
                    }
                }

                if (callback != null)
                {
					callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Claims the mail identified by strID. Each reward field is applied only when it is above
    /// zero, and it is assigned as the new total rather than added; a zero means that value is left
    /// alone. The mail is then removed through TakeMail with the same style and ID. It always
    /// returns true, before the server has answered.
    /// </summary>
    public bool UseMail(MailStyle style, long strID, Callback callback)
    {
        BaseServerWork<MailServerWork>.Instance.UseMail(strID,
                        (resultData) =>
                        {
                            if (resultData.isResultSuccess)
                            {
                                UseMailResult useMailResult = resultData.result as UseMailResult;

                                SingletonSystem<GameData>.Instance.StaticAct = useMailResult.StaticAct;
                                // Level is taken together with EXP, so the two stay consistent
                                // when experience makes the actor level up.
                                if (useMailResult.EXP > 0)
                                {
                                    SingletonSystem<GameData>.Instance.ActorData.EXP = useMailResult.EXP;
                                    SingletonSystem<GameData>.Instance.ActorData.Level = useMailResult.ActorLV;
                                }
                                if (useMailResult.gold > 0)
                                {
                                    SingletonSystem<GameData>.Instance.ActorData.Gold = useMailResult.gold;
                                }
                                if (useMailResult.gem > 0)
                                {
                                    SingletonSystem<GameData>.Instance.ActorData.Gem = useMailResult.gem;
                                }
                                if (useMailResult.pPoint > 0)
                                {
                                    SingletonSystem<GameData>.Instance.ActorData.EnergyPoint = (short)useMailResult.pPoint;
                                }
                                if (useMailResult.FPoint > 0)
                                {
                                    // Friend point and receive limit go into ActorFriendData, not
                                    // ActorData, and are narrowed to short.
                                    SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint = (short)useMailResult.FPoint;
                                }
                                if (useMailResult.ReceiveLimit > 0)
                                {
                                    SingletonSystem<GameData>.Instance.ActorFriendData.FriendPointReceiveLimit = (short)useMailResult.ReceiveLimit;
                                }
                                if (useMailResult.item != null)
                                {
                                    // Only rewards of type Item are added here; any other attached
                                    // type gets no local update from this method.
                                    if (useMailResult.item.Type == MailData.ItemType.Item)
                                    {
                                        SingletonSystem<GameData>.Instance.AddItem(useMailResult.item.ItemID, (short)useMailResult.item.Num);
                                    }
                                }
                                // Runs only on success, so a failed claim leaves the mail in the
                                // list.
                                SingletonSystem<GameData>.Instance.TakeMail(style, strID);
                            }
                            if (callback != null)
                            {
                                callback(resultData.isResultSuccess, resultData.result);
                            }
                        });
        return true;
    }


    #endregion

    #region player and its role
    /// <summary>
    /// Levels up a role. On success the gold total is replaced by the server's NowMonwy, the
    /// levelled role becomes the actor's UseRoleID and CurrentRole, and EquipInUseSpace is copied
    /// only when the result flags it with exactly 1.
    /// </summary>
    public void UpGradePlayerLv(int roleID, Callback callback)
    {
        BaseServerWork<RoleServerWork>.Instance.RoleLevelUP(roleID, 
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    RoleLevelUPResult result = resultData.result as RoleLevelUPResult;
                    SingletonSystem<GameData>.Instance.ActorData.Gold = result.NowMonwy;
                    SingletonSystem<GameData>.Instance.ActorData.UseRoleID = result.Role.ConstDataID;

                    // Any other flag value, such as 0, keeps the local EquipInUseSpace.
                    if (result.IsUpdateEquipInUseSpace == 1)
                    {
                        SingletonSystem<GameData>.Instance.ActorData.EquipInUseSpace = result.EquipInUseSpace;
                    }

                    SingletonSystem<GameData>.Instance.CurrentRole = result.Role;
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Buying replaces the whole ActorData, so currency and usage fields come from the server. The
    /// new role is appended to RoleList without a duplicate check and becomes CurrentRole.
    /// </summary>
    public void BuyRole(int roleID, Callback callback)
    {
        BaseServerWork<RoleServerWork>.Instance.BuyRole(roleID, 
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    BuyRoleResult result = resultData.result as BuyRoleResult;
                    SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                    SingletonSystem<GameData>.Instance.RoleList.Add(result.Role);
                    SingletonSystem<GameData>.Instance.CurrentRole = result.Role;
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Uses the requested roleID, not a value from the reply, as the new UseRoleID.
    /// RefreshSelfFriend(false) then runs so the player's own friend entry follows the change.
    /// </summary>
    public void SetDafaultRole(int roleID, Callback callback)
    {
        BaseServerWork<RoleServerWork>.Instance.ChangeUseRole(roleID, 
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    SingletonSystem<GameData>.Instance.ActorData.UseRoleID = roleID;
                    SingletonSystem<GameData>.Instance.RefreshSelfFriend(false);
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// On success the chip update is applied only if the server returned one, and RoleUnlockFlags
    /// is replaced as a whole by the server's value rather than having a single bit set.
    /// </summary>
    public void UnlockRole(int roleID, Callback callback)
    {
        BaseServerWork<RoleServerWork>.Instance.UnlockRole(roleID,
            (resultData) => 
            {
                if (resultData.isResultSuccess)
                {
                    UnlockRoleResult result = resultData.result as UnlockRoleResult;
                    if (result.UnlockChipData != null)
                    {
                        SingletonSystem<GameData>.Instance.UpdateChip(result.UnlockChipData);
                    }
                    SingletonSystem<GameData>.Instance.ExtraData.RoleUnlockFlags = result.RoleUnlockFlags;
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Equipment is updated before the role and OnValueChanged runs last, so listeners see both
    /// changes together.
    /// </summary>
    public void ReceiveRoleMaxLevelReward(int roleID, Callback callback)
    {
        BaseServerWork<RoleServerWork>.Instance.ReceiveMaxLevelReward(roleID,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    RoleLevelRewardResult result = resultData.result as RoleLevelRewardResult;
                    SingletonSystem<GameData>.Instance.UpdateEquipmentData(result.EquipData);
                    SingletonSystem<GameData>.Instance.UpdateRole(result.Role);

                    SingletonSystem<GameData>.Instance.OnValueChanged();
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }
    #endregion

    #region player and its pet
    /// <summary>
    /// Mirrors UpGradePlayerLv for pets: the gold total is replaced, the levelled pet becomes
    /// UsePetID and CurrentPet, and there is no equipment-space step.
    /// </summary>
    public void UpgradePetLv(int petID, Callback callback)
    {
        BaseServerWork<PetServerWork>.Instance.PetLevelUP(petID,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    PetLevelUPResult result = resultData.result as PetLevelUPResult;
                    SingletonSystem<GameData>.Instance.ActorData.Gold = result.NowMonwy;
                    SingletonSystem<GameData>.Instance.ActorData.UsePetID = result.Pet.ConstDataID;

                    SingletonSystem<GameData>.Instance.CurrentPet = result.Pet;
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Like BuyRole: ActorData is replaced, the pet is appended to PetList without a duplicate
    /// check, and it becomes CurrentPet.
    /// </summary>
    public void BuyPet(int petID, Callback callback)
    {
        BaseServerWork<PetServerWork>.Instance.BuyPet(petID,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    BuyPetResult result = resultData.result as BuyPetResult;
                    SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                    SingletonSystem<GameData>.Instance.PetList.Add(result.Pet);

                    SingletonSystem<GameData>.Instance.CurrentPet = result.Pet;
                }
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// As with roles, the requested petID is stored directly and the player's own friend entry is
    /// refreshed.
    /// </summary>
    public void SetDafaultPet(int petID, Callback callback)
    {
        BaseServerWork<PetServerWork>.Instance.ChangeUsePet(petID,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    SingletonSystem<GameData>.Instance.ActorData.UsePetID = petID;
                    SingletonSystem<GameData>.Instance.RefreshSelfFriend(false);
                }
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Same shape as UnlockRole, writing PetUnlockFlags.
    /// </summary>
    public void UnlockPet(int petID, Callback callback)
    {
        BaseServerWork<PetServerWork>.Instance.UnlockPet(petID, 
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    UnlockPetResult result = resultData.result as Dravalix.MWKShareLib.UnlockPetResult;
                    if (result.UnlockChipData != null)
                    {
                        SingletonSystem<GameData>.Instance.UpdateChip(result.UnlockChipData);
                    }
                    SingletonSystem<GameData>.Instance.ExtraData.PetUnlockFlags = result.PetUnlockFlags;
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// Equipment first, then the pet, then the change notification, in the same order as the role
    /// reward.
    /// </summary>
    public void ReceivePetMaxLevelReward(int petID, Callback callback)
    {
        BaseServerWork<PetServerWork>.Instance.ReceiveMaxLevelReward(petID,
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    PetLevelRewardResult result = resultData.result as Dravalix.MWKShareLib.PetLevelRewardResult;
                    SingletonSystem<GameData>.Instance.UpdateEquipmentData(result.EquipData);
                    SingletonSystem<GameData>.Instance.UpdatePet(result.Pet);

                    SingletonSystem<GameData>.Instance.OnValueChanged();
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    /// <summary>
    /// After a successful cancel, UsePetID is set to 0, which means no pet is in use, and listeners
    /// are notified.
    /// </summary>
    public void CancelPet(Callback callback)
    {
        BaseServerWork<PetServerWork>.Instance.CancelPet(
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    SingletonSystem<GameData>.Instance.ActorData.UsePetID = 0;
                    SingletonSystem<GameData>.Instance.OnValueChanged();
                }

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }

    #endregion


    /// <summary>
    /// 领取游戏开始页面每日任务奖励
    /// </summary>
    /// <param name="callback"></param>
    public void RoutineJob(Callback callback)
    {
        BaseServerWork<RoutineServerWork>.Instance.RoutineJob(
            (resultData) =>
            {
                if (resultData.isResultSuccess)
                {
                    RoutineJobResult routineJobResult = resultData.result as RoutineJobResult;
                    SingletonSystem<GameData>.Instance.BroadcastList = routineJobResult.BroadcastList;
                }
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            });
    }  


    #region GameServerWork

    /// <summary>
    /// Sends the PIDs of the current friends, so the server can leave them out of the random picks.
    /// Example: friends with PIDs 7 and 9 send [7, 9]; a null FriendList sends an empty list. On
    /// success RandomFriendList is replaced.
    /// </summary>
    public void GetRandomPlayer(Callback callback)
    {
        List<int> PID = new List<int>();
        if (SingletonSystem<GameData>.Instance.FriendList != null)
        {
            for (int i = 0; i < SingletonSystem<GameData>.Instance.FriendList.Count; i++)
            {
                PID.Add(SingletonSystem<GameData>.Instance.FriendList[i].PID);
            }
        }
        BaseServerWork<GameServerWork>.Instance.GetRandomPlayer(PID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                GetRandomPlayerResult result = resultData.result as GetRandomPlayerResult;
                SingletonSystem<GameData>.Instance.RandomFriendList = result.RandomList;
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// On success ActorData and StaticAct are replaced, and each returned chip goes through
    /// UpdateChip one at a time; a null ChipList skips the chips only.
    /// </summary>
    public void CalculateScore(Hashtable calculateData, List<Chip> chipList, Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.CalculateScore(calculateData, chipList, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                CalculateScoreResult result = resultData.result as CalculateScoreResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                SingletonSystem<GameData>.Instance.StaticAct = result.StaticAct;
                if (result.ChipList != null)
                {
                    for (int i = 0; i < result.ChipList.Count; i++)
                    {
                        SingletonSystem<GameData>.Instance.UpdateChip(result.ChipList[i]);
                    }
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Same steps as CalculateScore, using the battle request and result types.
    /// </summary>
    public void BattleCalculateScore(Hashtable calculateData, List<Chip> chipList, Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.BattleCalculateScore(calculateData, chipList, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                BattleCalculateScoreResult result = resultData.result as BattleCalculateScoreResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                SingletonSystem<GameData>.Instance.StaticAct = result.StaticAct;
                if (result.ChipList != null)
                {
                    for (int i = 0; i < result.ChipList.Count; i++)
                    {
                        SingletonSystem<GameData>.Instance.UpdateChip(result.ChipList[i]);
                    }
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// lastRankIndex is read from WeekRankFriendList before the request is sent, so it holds the
    /// player's place before this game. On success ActorData is replaced, the assisting friend's
    /// data is updated and marked as assist, and only then is the pre-game friend snapshot saved,
    /// so the snapshot includes that update.
    /// </summary>
    public void PlayGame(int UnitePID, Callback callback)
    {
        SingletonSystem<GameData>.Instance.lastRankIndex = SingletonSystem<GameData>.Instance.WeekRankFriendList.IndexOf(SingletonSystem<GameData>.Instance.SelfFriendData);

        BaseServerWork<GameServerWork>.Instance.PlayGame(UnitePID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                PlayGameResult result = resultData.result as PlayGameResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                if (result.UniteFriend != null)
                {
                    SingletonSystem<GameData>.Instance.UpdateFriend(result.UniteFriend);
                    SingletonSystem<GameData>.Instance.SetAssistFriend(result.UniteFriend);
                }
                SingletonSystem<GameData>.Instance.SaveBeforeGameFriendData();
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Battle version: no rank index is recorded and there is no assist friend, but the friend
    /// snapshot is still saved after ActorData is replaced.
    /// </summary>
    public void BattlePlayGame(int UnitePID, Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.BattlePlayGame(UnitePID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                BattlePlayGameResult result = resultData.result as BattlePlayGameResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                SingletonSystem<GameData>.Instance.SaveBeforeGameFriendData();
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// The server's remaining ItemCount for UseItemID is passed to UpdateItem, so the local count
    /// follows the server rather than being decreased by one.
    /// </summary>
    public void UseItem(int itemID, Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.UseItem(itemID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                UseItemResult result = resultData.result as UseItemResult;
                SingletonSystem<GameData>.Instance.UpdateItem(result.UseItemID, result.ItemCount);
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Same as UseItem, using the battle request and result types.
    /// </summary>
    public void BattleUseItem(int itemID, Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.BattleUseItem(itemID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                BattleUseItemResult result = resultData.result as BattleUseItemResult;
                SingletonSystem<GameData>.Instance.UpdateItem(result.UseItemID, result.ItemCount);
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// A revive replaces the whole ActorData, which carries any currency spent on it.
    /// </summary>
    public void Relive(Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.Relive((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReliveResult result = resultData.result as ReliveResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// In addition to ActorData, this stores the server's FirstReliveByGem flag in
    /// isFirstRelieveUseDiamond.
    /// </summary>
    public void BattleRelive(Callback callback)
    {
        BaseServerWork<GameServerWork>.Instance.BattleRelive((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                BattleReviveResult result = resultData.result as BattleReviveResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                SingletonSystem<GameData>.Instance.isFirstRelieveUseDiamond = result.FirstReliveByGem;
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }
    #endregion

    #region DailyRewrdServerWork
    /// <summary>
    /// Claims the daily reward. Each total is applied only when non-zero, so a zero means that
    /// reward was not part of this claim; ItemID 0 likewise means no item. ActorDailyRewardData is
    /// replaced only when it is returned.
    /// </summary>
    public void PlayerGetReward(Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceviedDailyReward((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReceviedDailyRewardResult result = resultData.result as ReceviedDailyRewardResult;
                if (result.ActorGold != 0)
                {
                    SingletonSystem<GameData>.Instance.ActorData.Gold = result.ActorGold;
                }
                if (result.ActorGem != 0)
                {
                    SingletonSystem<GameData>.Instance.ActorData.Gem = result.ActorGem;
                }
                if (result.ActorEP != 0)
                {
                    SingletonSystem<GameData>.Instance.ActorData.EnergyPoint = result.ActorEP;
                }
                if (result.ItemID != 0)
                {
                    SingletonSystem<GameData>.Instance.UpdateItem(result.ItemID, result.ItemCount);
                }
                if (result.ActorDailyRewardData != null)
                {
                    SingletonSystem<GameData>.Instance.ActorDailyRewardData = result.ActorDailyRewardData;
                }
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }
    #endregion

    #region RankServerWork

    #endregion

    #region ShoppingServerWork
    /// <summary>
    /// The local item count is set for the requested buyID, not an ID from the reply, using the
    /// server's ItemCount narrowed to short; ActorData is replaced only when present.
    /// </summary>
    public void BuyItem(int buyID, Callback callback)
    {
        BaseServerWork<ShoppingServerWork>.Instance.BuyItem(buyID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                BuyItemResult result = resultData.result as BuyItemResult;
                if (result.ActorData != null)
                {
                    SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                }
                SingletonSystem<GameData>.Instance.UpdateItem(buyID, (short)result.ItemCount);
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// The buy type and number are forwarded unchanged; the only local change is ActorData, and
    /// only if it was returned.
    /// </summary>
    public void Shopping(Dravalix.MWKShareLib.ShoppingCommand.BuyType EBuyType, int number, Callback callback)
    {
        BaseServerWork<ShoppingServerWork>.Instance.Shopping(EBuyType, number, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ShoppingResult result = resultData.result as ShoppingResult;

                if (result.ActorData != null)
                {
                    SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// ActorData and ExtraData are each replaced only if they are present in the result.
    /// </summary>
    public void BuyEP(Callback callback)
    {
        BaseServerWork<ShoppingServerWork>.Instance.BuyEP((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                BuyEPResult result = resultData.result as BuyEPResult;

                if (result.ActorData != null)
                {
                    SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                }

                if (result.ExtraData != null)
                {
                    SingletonSystem<GameData>.Instance.ExtraData = result.ExtraData;
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// IsBulk is forwarded unchanged. Beyond ActorData and ExtraData, a returned ResultList
    /// replaces GameData.TradResultList, where the caller can read the individual results.
    /// </summary>
    public void BuyGold(bool IsBulk, Callback callback)
    {
        BaseServerWork<ShoppingServerWork>.Instance.BuyGold(IsBulk, (resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                BuyGoldResult result = resultData.result as BuyGoldResult;
                if (result.ActorData != null)
                {
                    SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                }
                if (result.ExtraData != null)
                {
                    SingletonSystem<GameData>.Instance.ExtraData = result.ExtraData;
                }
                if (result.ResultList != null)
                {
                    SingletonSystem<GameData>.Instance.TradResultList = result.ResultList;
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }
    #endregion

    #region FriendServerWork

    /// <summary>
    /// Answers a friend invite. The invite mail for FriendPID is taken on success, and also when
    /// the server answers Friend_Exist or Friend_FriendMax, since neither leaves the invite
    /// pending; any other failure keeps it. A new friend is added only when the reply carries one.
    /// The callback runs in every case.
    /// </summary>
    public void ConfirmFriend(int FriendPID, bool Answer, Callback callback)
    {
        BaseServerWork<FriendServerWork>.Instance.ConfirmFriend(FriendPID, Answer, (resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                ConfirmFriendResult result = resultData.result as ConfirmFriendResult;
                
                SingletonSystem<GameData>.Instance.TakeMail(MailStyle.FriendInvite, FriendPID);
                if (result.NewFriend != null)
                {
                    SingletonSystem<GameData>.Instance.AddFriend(result.NewFriend);
                }
            }
            else if (resultData.result.ResultValue == (int)MWKResultValue.Friend_Exist)
            {
                SingletonSystem<GameData>.Instance.TakeMail(MailStyle.FriendInvite, FriendPID);
            }
            else if (resultData.result.ResultValue == (int)MWKResultValue.Friend_FriendMax)
            {
                SingletonSystem<GameData>.Instance.TakeMail(MailStyle.FriendInvite, FriendPID);
            }
            
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// The friend removed locally is the PID echoed by the server; a reply with PID 0 changes
    /// nothing locally.
    /// </summary>
    public void DeleteFriend(int FriendPID, Callback callback)
    {
        BaseServerWork<FriendServerWork>.Instance.DeleteFriend(FriendPID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                DeleteFriendResult result = resultData.result as DeleteFriendResult;
                if (result.FriendPID != 0)
                {
                    SingletonSystem<GameData>.Instance.RemoveFriend(result.FriendPID);
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Records the send time the server returns, and only for a non-zero PID in the reply.
    /// </summary>
    public void GiveFriendEP(int FriendPID, Callback callback)
    {
        BaseServerWork<FriendServerWork>.Instance.GiveFriendEP(FriendPID, (resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                GiveFriendEPResult result = resultData.result as GiveFriendEPResult;
                if (result.FriendPID != 0)
                {
                    SingletonSystem<GameData>.Instance.UpdateFriendEPTime(result.FriendPID, result.SendEPTime);
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Send game invite
    /// </summary>
    /// <param name="FriendPID"></param>
    /// <param name="callback"></param>
    public void InviteFriend(int FriendPID, Callback callback)
    {
        BaseServerWork<FriendServerWork>.Instance.InviteFriend(FriendPID, (resultData) =>
        {
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// 购买好友位置
    /// </summary>
    /// <param name="callback"></param>
    public void BuyFriendCount(Callback callback)
    {
        BaseServerWork<FriendServerWork>.Instance.BuyFriendCount((resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                BuyFriendCountResult result = resultData.result as BuyFriendCountResult;
                SingletonSystem<GameData>.Instance.ActorFriendData.MaxCount = (short)result.Count;
                SingletonSystem<GameData>.Instance.ActorData.Gem = result.Gem;
                SingletonSystem<GameData>.Instance.ValueChange();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Uses the same UpdateFriendEPTime as GiveFriendEP, with this result's SendTime, and without
    /// checking the PID for zero.
    /// </summary>
    public void GiveFriendPoint(int FriendPID, Callback callback)
    {
        BaseServerWork<FriendServerWork>.Instance.GiveFriendPoint(FriendPID, (resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                GiveFriendPointResult result = resultData.result as GiveFriendPointResult;
                SingletonSystem<GameData>.Instance.UpdateFriendEPTime(result.FriendPID, result.SendTime);
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    #endregion

    #region FriendGameServerWork
    /// <summary>
    /// Plays the friend lottery. FriendPoint and StaticAct are always replaced. result.value then
    /// means something different for each reward type: a new total for gold, energy, gem and EXP, a
    /// count for items and chips, and an ID for GAIN. Any type not listed gets no local update.
    /// </summary>
    public void PlayFriendLottery(Callback callback)
    {
        BaseServerWork<FriendGameServerWork>.Instance.PlayFriendLottery((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                PlayFriendLotteryResult result = resultData.result as PlayFriendLotteryResult;
                SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint = result.FriendPoint;
                SingletonSystem<GameData>.Instance.StaticAct = result.StaticAct;
                switch (result.Reward.Type)
                {
                    case Dravalix.MWKShareLib.FriendSlotType.Gold:
                        SingletonSystem<GameData>.Instance.ActorData.Gold = result.value;
                        break;
                    case Dravalix.MWKShareLib.FriendSlotType.EP:
                        SingletonSystem<GameData>.Instance.ActorData.EnergyPoint = (short)result.value;
                        break;
                    case Dravalix.MWKShareLib.FriendSlotType.GEM:
                        SingletonSystem<GameData>.Instance.ActorData.Gem = (int)result.value;
                        break;
                    // Items and both chip kinds pass false as the third argument of their update
                    // methods, unlike ReceiveActionReward, which passes true.
                    case Dravalix.MWKShareLib.FriendSlotType.Item:
                        SingletonSystem<GameData>.Instance.UpdateItem(result.Reward.ID, (short)result.value,false);
                        break;
                    case Dravalix.MWKShareLib.FriendSlotType.Puzzle:
                    case Dravalix.MWKShareLib.FriendSlotType.PetChip:
                        SingletonSystem<GameData>.Instance.UpdateChip(result.Reward.ID, (short)result.value, false);
                        break;
                    // Level is set before EXP so that both come from the same reply.
                    case Dravalix.MWKShareLib.FriendSlotType.EXP:
                        SingletonSystem<GameData>.Instance.ActorData.Level = result.ActorLV;
                        SingletonSystem<GameData>.Instance.ActorData.EXP = (int)result.value;
                        break;
                    case Dravalix.MWKShareLib.FriendSlotType.GAIN:
                        SingletonSystem<GameData>.Instance.ActorData.GainID = (int)result.value;
                        break;
                    default :
                        break;
                }
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Replaces FriendGameData as a whole with the server's current lottery state.
    /// </summary>
    public void GetFriendLotteryData(Callback callback)
    {
        BaseServerWork<FriendGameServerWork>.Instance.GetFriendLotteryData((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                GetFriendLotteryDataResult result = resultData.result as GetFriendLotteryDataResult;
                SingletonSystem<GameData>.Instance.FriendGameData = result.GameData;
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// The refresh count and lottery data are replaced from the server, but the cost is subtracted
    /// locally according to CostType. Example: with 500 gold and a gold Price of 100, Gold becomes
    /// 400. Any other cost type changes no currency. OnValueChanged then runs in every successful
    /// case.
    /// </summary>
    public void RefreshFriendLottery(Callback callback)
    {
        BaseServerWork<FriendGameServerWork>.Instance.RefreshFriendLottery((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                RefreshFriendLotteryResult result = resultData.result as RefreshFriendLotteryResult;
                SingletonSystem<GameData>.Instance.ActorFriendData.FriendLotteryRefreshCount = result.RefreshCount;
                SingletonSystem<GameData>.Instance.FriendGameData = result.LotteryData;
                switch (result.CostType)
                {
                    case Dravalix.MWKShareLib.CurrencyType.Gold:
                        SingletonSystem<GameData>.Instance.ActorData.Gold -= result.Price;
                        break;
                    case Dravalix.MWKShareLib.CurrencyType.Gem:
                        SingletonSystem<GameData>.Instance.ActorData.Gem -= (int)result.Price;
                        break;
                    default:
                        break;
                }
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }
    #endregion

    #region EquipServerWork
    /// <summary>
    /// ActorData is replaced first, so currency and other pieces are current before any new
    /// equipment is added; OnValueChanged then runs once after both steps.
    /// </summary>
    public void BuyEquipLuckyBag(int bagID, Callback callback)
    {
        BaseServerWork<EquipServerWork>.Instance.BuyEquipLuckyBag(bagID, (resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                BuyEquipLuckyBagResult result = resultData.result as BuyEquipLuckyBagResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                // Only an equipment prize is a new piece (coins and pieces come with ActorData).
                if (result.EquipSeqID > 0)
                {
                    SingletonSystem<GameData>.Instance.AddNewEquipment(result.EquipSeqID, result.ItemID, (int)result.ItemCount);
                }
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// Upgrades the equipment seqID with the given StrengType; the new ActorData and equipment data
    /// from the server are both applied before listeners are notified.
    /// </summary>
    public void EquipStreng(long seqID, Dravalix.MWKShareLib.StrengType type, Callback callback)
    {
        BaseServerWork<EquipServerWork>.Instance.EquipStreng(seqID, type, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                EquipStrengResult result = resultData.result as EquipStrengResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                SingletonSystem<GameData>.Instance.UpdateEquipmentData(result.EquipData);
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        }); 
    }

    /// <summary>
    /// 扩充装备栏容量
    /// </summary>
    /// <param name="callback"></param>
    public void ExpandEquipSpace(Callback callback = null)
    {
        BaseServerWork<EquipServerWork>.Instance.ExpandEquipSpace((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ExpandEquipSpaceResult result = resultData.result as ExpandEquipSpaceResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;

                SingletonSystem<GameData>.Instance.OnValueChanged();
            }

            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// 卖装备
    /// </summary>
    /// <param name="seqID"></param>
    /// <param name="callback"></param>
    public void SellEquip(long seqID, Callback callback = null)
    {
        BaseServerWork<EquipServerWork>.Instance.SellEquip(seqID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                SellEquipResult result = resultData.result as SellEquipResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                SingletonSystem<GameData>.Instance.RoleList = result.RoleList;
                SingletonSystem<GameData>.Instance.RemoveAnEquipData(result.SellEquipSeqID);
                
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }
            
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });        
    }

    /// <summary>
    /// 解锁装备栏
    /// </summary>
    /// <param name="slotID"></param>
    /// <param name="callback"></param>
    public void EquipSlotUnlock(int slotID, Callback callback)
    {
        BaseServerWork<EquipServerWork>.Instance.EquipSlotUnlock(slotID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                EquipSlotUnlockResult result = resultData.result as EquipSlotUnlockResult;
                
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;

                SingletonSystem<GameData>.Instance.OnValueChanged();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess,resultData.result);
            }
        });
    }

    /// <summary>
    /// 佩戴装备
    /// </summary>
    /// <param name="seqID">装备ID</param>
    /// <param name="slotID">TRoleEquipmentSlotType</param>
    /// <param name="isGetOn"></param>
    /// <param name="roleID"></param>
    /// <param name="callback"></param>
    public void ExchangeEquip(long seqID, int slotID, bool isGetOn, int roleID, Callback callback = null)
    {
        int isStrip = isGetOn ? 0 : 1;

        BaseServerWork<EquipServerWork>.Instance.ExchangeEquip(seqID, slotID, (byte)isStrip, roleID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ExchangeEquipResult result = resultData.result as ExchangeEquipResult;

                // GetRoleData's result is used directly, so the role must already be in GameData's
                // loaded list.
                RoleData role = SingletonSystem<GameData>.Instance.GetRoleData(result.RoleID);
                role.EquipSlotList = result.EquipSlotList;

                SingletonSystem<GameData>.Instance.ValueChange();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }
    #endregion

    #region ChipServerWork
    /// <summary>
    /// Sells sellCount chips of chipID. The gold total and the chip data come from the server. The
    /// callback is inside the success branch, so callers are called back only when the sale
    /// succeeded.
    /// </summary>
    public void SellPuzzle(int chipID, short sellCount, Callback callback)
    {
        BaseServerWork<ChipServerWork>.Instance.SellChip(chipID, sellCount, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                SellChipResult result = resultData.result as SellChipResult;
                SingletonSystem<GameData>.Instance.ActorData.Gold = result.ActorGold;
                SingletonSystem<GameData>.Instance.UpdateChip(result.UnlockChipData);

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            }
        });
    }
    #endregion

    /// <summary>
    /// 在线奖励
    /// </summary>
    public void ReceiveOnlineReward(Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceviedOnlineReward((resultData) => 
        {
            if (resultData.isResultSuccess)
            {
                ReceviedOnlineRewardResult result = resultData.result as ReceviedOnlineRewardResult;
                SingletonSystem<GameData>.Instance.ActorData.Gold = result.ActorGold;
                SingletonSystem<GameData>.Instance.ActorData.EnergyPoint = result.ActorEP;
                SingletonSystem<GameData>.Instance.ActorData.Gem = result.ActorGem;
                SingletonSystem<GameData>.Instance.ActorFriendData.FriendPoint = result.FriendPoint;
                SingletonSystem<GameData>.Instance.UpdateChip(result.ChipData);
                SingletonSystem<GameData>.Instance.ExtraData = result.ExtraData;
                SingletonSystem<GameData>.Instance.ValueChange();

                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            }
        });
    }

    /// <summary>
    /// 活动奖励领取
    /// </summary>
    /// <param name="n_ID"></param>
    public void ReceiveActionReward(int n_ID, Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceivedStaticActivityReward(n_ID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReceviedStaticActivityRewardResult result = resultData.result as ReceviedStaticActivityRewardResult;
                SingletonSystem<GameData>.Instance.ActorData = result.ActorData;
                if (result.ChipData != null)
                {
                    SingletonSystem<GameData>.Instance.UpdateChip(result.ChipData);
                }
                if (result.Equipdata != null)
                {
                    SingletonSystem<GameData>.Instance.UpdateEquipmentData(result.Equipdata);
                }
                if (result.ItemData != null)
                {
                    // The item update passes true as its third argument, unlike the lottery, which
                    // passes false.
                    SingletonSystem<GameData>.Instance.UpdateItem(result.ItemData.ItemID, result.ItemData.Count, true);
                }
                SingletonSystem<GameData>.Instance.StaticAct = result.Actdata;
                if (callback != null)
                {
                    callback(resultData.isResultSuccess, resultData.result);
                }
            }
        });
    }
    /// <summary>
    /// 首次充值奖励领取
    /// </summary>
    public void GetFirstPayRewards(Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceviedFirstPayReward((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReceviedFirstPayRewardResult result = resultData.result as ReceviedFirstPayRewardResult;
                SingletonSystem<GameData>.Instance.ActorData.Gem = result.ActorGem;
                for (int i = 0; i < result.ChipList.Count; i++)
                {
                    SingletonSystem<GameData>.Instance.UpdateChip(result.ChipList[i]);
                }
                for (int i = 0; i < result.EquipList.Count; i++)
                {
                    SingletonSystem<GameData>.Instance.UpdateEquipmentData(result.EquipList[i]);
                }
                SingletonSystem<GameData>.Instance.ValueChange();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// 领取新手教程奖励
    /// </summary>
    /// <param name="callback"></param>
    public void ReceviedNoviceTeachingReward(Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceviedNoviceTeachingReward((resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReceviedNoviceTeachingRewardResult result = resultData.result as ReceviedNoviceTeachingRewardResult;
                SingletonSystem<GameData>.Instance.ActorData.Gold = result.ActorGold;
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// 领取成就奖励
    /// </summary>
    /// <param name="receivType"></param>
    /// <param name="callback"></param>
    public void ReceivedAchievementReward(AchievementData.Type receivType, Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceivedAchievementReward(receivType, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReceivedAchievementRewardResult result = resultData.result as ReceivedAchievementRewardResult;
                SingletonSystem<GameData>.Instance.ActorData.Gem = result.ActorGem;
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    /// <param name="callback"></param>
    public void ReceivedDailyQuestReward(int questID, Callback callback)
    {
        BaseServerWork<DailyRewrdServerWork>.Instance.ReceivedDailyQuestReward(questID, (resultData) =>
        {
            if (resultData.isResultSuccess)
            {
                ReceivedDailyQuestRewardResult result = resultData.result as ReceivedDailyQuestRewardResult;
                SingletonSystem<GameData>.Instance.ActorData.Gem = result.ActorGem;
                SingletonSystem<GameData>.Instance.OnValueChanged();
            }
            if (callback != null)
            {
                callback(resultData.isResultSuccess, resultData.result);
            }
        });
    }
}
