using Dravalix.MWKShareLib;
using UnityEngine;

/// <summary>
/// China Mobile billing pay path (PlayerRebirth's revive, the game shop's packs). The SDK answers an
/// order on the Alipay receiver's CmgpayCallBack with "type|state|item" (state 1 paid, 2 failed,
/// 3 cancelled), and Alipay tells the screen above it through AlipayResultCallBack. Nothing is
/// granted here.
/// </summary>
public static class PayManager
{
    public static void BuyGood(CmgpayType payType, string itemId)
    {
        Alipay receiver = (Alipay)Object.FindObjectOfType(typeof(Alipay));
        if (receiver == null)
        {
            Debug.Log("PayManager: no pay receiver, " + payType + " item " + itemId + " not paid");
            return;
        }
        CmBillingAndroid.Instance.Pay(payType.ToString(), itemId, SingletonSystem<GameData>.Instance.currentTradNumber, receiver.gameObject, "CmgpayCallBack");
    }
}
