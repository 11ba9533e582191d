// Stand-in for the China Mobile billing SDK (CmBillingAndroid): it sells nothing, keeps the music flag (on) and quits the game on exit.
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

    /// <summary>There is no China Mobile service, so no login or push ever calls back.</summary>
    public void InitializeApp(string appName, string companyName, string telephone, string appId, string pushObjectName, string loginCallbackName) { }

    public bool IsMusicEnabled() { return mMusicEnabled; }

    /// <summary>The SDK's exit dialog always confirms: the game quits.</summary>
    public void ExitWithUI() { Application.Quit(); }
}
