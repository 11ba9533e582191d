// Stand-in for the China Mobile billing SDK (CmBillingAndroid): it sells nothing (every payment is answered cancelled), signs in the account of the setting MWK_CMG_ACCOUNT, keeps the music flag (on) and quits the game on exit.
using UnityEngine;

namespace Chukong.CmWap.Interface
{
    /// <summary>What the SDK offers the game; UIServerData imports this namespace.</summary>
    public interface ICmBilling
    {
        void InitializeApp(string appName, string companyName, string telephone, string appId, string pushObjectName, string loginCallbackName);
        bool IsMusicEnabled();
        void ExitWithUI();
    }
}

/// <summary>Global, as most callers name it without importing Chukong.CmWap.Interface.</summary>
public class CmBillingAndroid : Chukong.CmWap.Interface.ICmBilling
{
    static CmBillingAndroid sInstance;
    readonly bool mMusicEnabled = true;

    public static CmBillingAndroid Instance
    {
        get { return sInstance ?? (sInstance = new CmBillingAndroid()); }
    }

    /// <summary>
    /// The China Mobile sign-in: it hands over the account that the setting MWK_CMG_ACCOUNT gives the player, as the SDK does, by
    /// sending it to the login callback of the object named pushObjectName. With no account set it reports none and never calls back.
    /// No push ever calls back.
    /// </summary>
    public void InitializeApp(string appName, string companyName, string telephone, string appId, string pushObjectName, string loginCallbackName)
    {
        string account = System.Environment.GetEnvironmentVariable("MWK_CMG_ACCOUNT");
        if (string.IsNullOrEmpty(account)) return;
        // The plug-in prefab is a blank placeholder, so the object named pushObjectName is found as the one carrying the component of that name.
        GameObject receiver = null;
        foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
        {
            System.Type t = receiver == null ? a.GetType(pushObjectName) : null;
            Component c = t != null && typeof(Component).IsAssignableFrom(t) ? Object.FindObjectOfType(t) as Component : null;
            if (c != null) receiver = c.gameObject;
        }
        if (receiver == null) Debug.Log("CmBillingAndroid: no object " + pushObjectName + " to sign in");
        else receiver.SendMessage(loginCallbackName, account, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The SDK's payment screen for one item (its pay code): the player's answer goes to the receiver's callback as
    /// "type|state|item" (state 1 paid, 2 failed, 3 cancelled). Nothing can be paid here: every order is answered cancelled.
    /// </summary>
    public void Pay(string payType, string payCode, string order, GameObject receiver, string callbackName)
    {
        Debug.Log("CmBillingAndroid: order " + order + " for item " + payCode + " not paid (cancelled)");
        receiver.SendMessage(callbackName, payType + "|3|" + payCode, SendMessageOptions.DontRequireReceiver);
    }

    public bool IsMusicEnabled() { return mMusicEnabled; }

    /// <summary>The SDK's exit dialog always confirms: the game quits.</summary>
    public void ExitWithUI() { Application.Quit(); }
}
