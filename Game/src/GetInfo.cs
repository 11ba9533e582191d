/*
 * Numbers the kinds of information that can be requested, starting from zero.
 */
using UnityEngine;

public  enum GetInfo 
{
    PlayerInfo=0,     
    RoleInfo,
    FriendInfo,
    LoginRewardInfo,
    MailInfo,
    PetInfo,
    MoneyBagInfo,
    ShopInfo,
    PlayerOtherInfo,
    CoinAndDiammandInfo,
    Goods,
}
