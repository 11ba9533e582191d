// Stand-in for the Alipay plug-in (AlipayAndroid): it takes no payment; every order is answered as cancelled by the player.
using UnityEngine;

public static class AlipayAndroid
{
    /// <summary>Alipay's result string for an order the player cancelled (resultStatus 6001).</summary>
    public const string CANCELLED = "resultStatus={6001};memo={};result={}";

    /// <summary>
    /// Alipay's payment screen for an order: its answer, "resultStatus={code};memo={...};result={...}", goes to the
    /// receiver's callback. Nothing can be paid here: the answer is always cancelled.
    /// </summary>
    public static void Pay(string outTradeNo, string subject, string fee, GameObject receiver, string callbackName)
    {
        Debug.Log("AlipayAndroid: order " + outTradeNo + " (" + subject + ", " + fee + ") not paid (cancelled)");
        receiver.SendMessage(callbackName, CANCELLED, SendMessageOptions.DontRequireReceiver);
    }
}
