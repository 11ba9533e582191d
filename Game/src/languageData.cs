/*
 * Holds the game's fixed Chinese message texts: currency shortages, failed friend, pet, role,
 * reward and login actions, and payment results. The constructor copies each constant into a list
 * in declaration order, and GetCurTextData looks up a message by its position in that list.
 * Callers therefore depend on index numbers, not names, and inserting or reordering entries shifts
 * every later index.
 */
using UnityEngine;
/// <summary>
/// 里面保存所有的文本数据
/// </summary>
public class LanguageData{
    /// <summary>
    /// Indices 0 and 1 are the coin and diamond shortage messages, each asking the player to top
    /// up.
    /// </summary>
    private const string m_strcoinNotEnough                      = "金币不足,请充值!";
    private const string m_strDiammandNotEnough                  = "钻石不足,请充值!";
    /// <summary>
    /// Indices 2 to 11 are retry prompts for failed friend, stamina, pet, role and reward actions;
    /// index 9 asks the player to log in again instead.
    /// </summary>
    private const string m_strAgreeToMakeFriendFail              = "同意添加好友失败,请重试!";
    private const string m_strSendWaterFail                      = "赠送体力失败,请重试!";
    private const string m_strSetWaterRec                        = "设置体力失败,请重试!";
    private const string m_strBuypetFail                         = "购买宠物失败,请重试!";
    private const string m_strUpgradePetFail                     = "升级宠物失败,请重试!";
    private const string m_strBuyRoleFail                        = "购买角色失败,请重试!";
    private const string m_strUpgradeRoleFail                    = "升级角色失败,请重试!";
    private const string m_strGetLoginRewardFail                 = "领取登录奖励失败,\n请重新登录游戏并领取!";
    private const string m_strGetMailRewardFail                  = "领取邮件奖励失败,请重试!";
    private const string m_strAgreeAddFriendFail                 = "添加好友失败,请重试!";
    /// <summary>
    /// Indices 12 and 13 report login and logout failures.
    /// </summary>
    private const string m_StrLoginFail                          = "登录失败,请重试!";
    private const string m_strLogOutFail                         = "账号登出失败,请重试!";
    /// <summary>
    /// Indices 14 to 19 cover PID input, purchase, registration and verification code messages.
    /// </summary>
    private const string m_strInputFriendID                      = "请输入正确PID号码!";
    private const string m_strBuyGoodsFail                       = "购买商品失败, 请重新购买!";
    private const string m_strRigsterFail                        = "注册失败,请重试!";
    private const string m_strGetAuthCodeFail                    = "获取验证码失败!";
    private const string m_strNoNeedGetAuthCode                  = "邮箱注册不需要输入验证码!";
    private const string m_strAddFriendFail                      = "添加好友失败!";
    /// <summary>
    /// The embedded \n splits the text into two lines.
    /// </summary>
    private const string m_strAddFriendSuccess                   = "成功发送邮件到该好友,\n请等待该好友确认!";
    private const string m_strAgreeAddFriendSuccess              = "添加好友成功!";
    /// <summary>
    /// Indices 22 to 25 are the force-login question, the friend-limit confirmation and its success
    /// text, and the purchase confirmation.
    /// </summary>
    private const string m_strForceLogin                         = "您的账号已经登录,\n是否强制登录账号!";
    private const string m_strConfirmToAddFriendNum              = "确定增加好友数量上限吗?";
    private const string m_strConfirmToAddFriendNumSuccess       = "成功增加好友数量上限!";
    private const string m_strConfirmBuyGood                     = "确认购买此商品吗?";
    /// <summary>
    /// Indices 26 to 35 cover friend recommendation, battle settlement, stamina, network, payment
    /// availability, credentials, duplicate login, timeout and assist-cost messages.
    /// </summary>
    private const string m_strGetAssistList4SysFail              = "抱歉,暂时没有好友\n可以推荐给你!";
    private const string m_strGetGainFail                        = "抱歉,获取战斗结算失败,\n请检查网络!";
    private const string m_strWaterNotEnough                     = "体力不足,\n请前往商城购买体力!";
    private const string m_strServerConnectFail                  = "网络访问失败,\n请检查网络!";
    private const string m_strCanNotBuy                          = "目前无法链接到支付宝\n进行支付!";
    private const string m_strUserNameOrPassWordFail             = "用户名或者密码错误!";
    private const string m_strAlreadyOnLine                      = "该账号已经登录,\n登录将强制该玩家下线!";
    private const string m_strForceQuitGame                      = "离开时间太长,\n请重新登录!";
    private const string m_strAssistMoneyNotEnougth              = "金钱不足,无法选择加油好友";
    private const string m_strAssistDiammandNotEnougth           = "钻石不足,无法选择加油好友";
    /// <summary>
    /// Indices 36 to 50 are payment outcomes: a success text, two completion texts, a general
    /// payment error and eleven numbered failures, the last asking the user to install the Alipay
    /// Android app.
    /// </summary>
    private const string m_strPaySucceed                         = "支付成功";
    private const string m_strPayFinishOne                       = "支付完成";
    private const string m_strPayFinishTwo                       = "支付完成, 等待发放钻石";
    private const string m_strPayFailZero                        = "支付异常";
    private const string m_strPayFailOne                         = "支付失败, 系统异常";
    private const string m_strPayFailTwo                         = "支付失败,数据格式不正确";
    private const string m_strPayFailThree                       = "支付失败,绑定的支付宝账户\n被冻结或不允许支付";
    private const string m_strPayFailFour                        = "支付失败,\n已解除支付宝账户绑定";
    private const string m_strPayFailFive                        = "支付失败,支付宝账户\n绑定失败或没有绑定";
    private const string m_strPayFailSix                         = "支付失败,订单支付失败";
    private const string m_strPayFailSeven                       = "支付失败,已重新绑定账户";
    private const string m_strPayFailEight                       = "支付失败,\n支付服务正在进行升级操作";
    private const string m_strPayFailNine                        = "支付失败,\n中途主动取消支付操作";
    private const string m_strPayFailTen                         = "支付失败,网页支付失败";
    private const string m_strPayFailEleven                      = "支付失败,\n请先安装支付宝安卓端";

    /// <summary>
    /// Messages in constant order: 51 entries, indices 0 to 50.
    /// </summary>
    System.Collections.Generic.List<string> m_strallLanData;

    public LanguageData(){
        // Each Add fixes an index; this first one is 0, and the last below is 50.
        m_strallLanData = new System.Collections.Generic.List<string>();
        m_strallLanData.Add(m_strcoinNotEnough);
        m_strallLanData.Add(m_strDiammandNotEnough);
        m_strallLanData.Add(m_strAgreeToMakeFriendFail);
        m_strallLanData.Add(m_strSendWaterFail);
        m_strallLanData.Add(m_strSetWaterRec);
        m_strallLanData.Add(m_strBuypetFail);
        m_strallLanData.Add(m_strUpgradePetFail);
        m_strallLanData.Add(m_strBuyRoleFail);
        m_strallLanData.Add(m_strUpgradeRoleFail);
        m_strallLanData.Add(m_strGetLoginRewardFail);
        m_strallLanData.Add(m_strGetMailRewardFail);
        m_strallLanData.Add(m_strAgreeAddFriendFail);
        m_strallLanData.Add(m_StrLoginFail);
        m_strallLanData.Add(m_strLogOutFail);
        m_strallLanData.Add(m_strInputFriendID);
        m_strallLanData.Add(m_strBuyGoodsFail);
        m_strallLanData.Add(m_strRigsterFail);
        m_strallLanData.Add(m_strGetAuthCodeFail);
        m_strallLanData.Add(m_strNoNeedGetAuthCode);
        m_strallLanData.Add(m_strAddFriendFail);
        m_strallLanData.Add(m_strAddFriendSuccess);
        m_strallLanData.Add(m_strAgreeAddFriendSuccess);
        m_strallLanData.Add(m_strForceLogin);
        m_strallLanData.Add(m_strConfirmToAddFriendNum);
        m_strallLanData.Add(m_strConfirmToAddFriendNumSuccess);
        m_strallLanData.Add(m_strConfirmBuyGood);
        m_strallLanData.Add(m_strGetAssistList4SysFail);
        m_strallLanData.Add(m_strGetGainFail);
        m_strallLanData.Add(m_strWaterNotEnough);
        m_strallLanData.Add(m_strServerConnectFail);
        m_strallLanData.Add(m_strCanNotBuy);
        m_strallLanData.Add(m_strUserNameOrPassWordFail);
        m_strallLanData.Add(m_strAlreadyOnLine);
        m_strallLanData.Add(m_strForceQuitGame);
        m_strallLanData.Add(m_strAssistMoneyNotEnougth);
        m_strallLanData.Add(m_strAssistDiammandNotEnougth);
        // This is index 36, the first payment result.
        m_strallLanData.Add(m_strPaySucceed);
        m_strallLanData.Add(m_strPayFinishOne);
        m_strallLanData.Add(m_strPayFinishTwo);
        m_strallLanData.Add(m_strPayFailZero);
        m_strallLanData.Add(m_strPayFailOne);
        m_strallLanData.Add(m_strPayFailTwo);
        m_strallLanData.Add(m_strPayFailThree);
        m_strallLanData.Add(m_strPayFailFour);
        m_strallLanData.Add(m_strPayFailFive);
        m_strallLanData.Add(m_strPayFailSix);
        m_strallLanData.Add(m_strPayFailSeven);
        m_strallLanData.Add(m_strPayFailEight);
        m_strallLanData.Add(m_strPayFailNine);
        m_strallLanData.Add(m_strPayFailTen);
        m_strallLanData.Add(m_strPayFailEleven);

    }

    /// <summary>
    /// Returns the message at dataIndex, or logs and returns null past the end: 0 gives the coin
    /// shortage text, 50 gives the last payment failure, and 51 gives null.
    /// </summary>
    public string GetCurTextData(int dataIndex){

        // Only the upper bound is checked; a negative index passes this test, and the List indexer
        // then throws ArgumentOutOfRangeException.
        if (m_strallLanData.Count <= dataIndex){
            Debug.Log("没有赋值这个字符串");
            return null;
        }
        return (string)m_strallLanData[dataIndex];
    }
}
