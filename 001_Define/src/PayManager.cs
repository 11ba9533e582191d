using Dravalix.MWKShareLib;
using UnityEngine;

/// <summary>
/// China Mobile billing pay path (PlayerRebirth's rebirth pay). The SDK answers an order on the
/// Alipay receiver's CmgpayCallBack with "type|state|item" (state 1 paid, 2 failed, 3 cancelled),
/// and Alipay tells the screen above it through AlipayResultCallBack. Nothing is granted here.
/// </summary>
public static class PayManager
{
    public const string PAY_FAILED = "2";

    public static void BuyGood(CmgpayType payType, string itemId)
    {
        // The billing stand-in (CmBillingAndroid) offers no pay call, so the order is answered as
        // the SDK answers a failed payment.
        Alipay receiver = (Alipay)Object.FindObjectOfType(typeof(Alipay));
        if (receiver == null)
        {
            Debug.Log("PayManager: no pay receiver, " + payType + " item " + itemId + " not paid");
            return;
        }
        receiver.SendMessage("CmgpayCallBack", payType + "|" + PAY_FAILED + "|" + itemId, SendMessageOptions.DontRequireReceiver);
    }
}
