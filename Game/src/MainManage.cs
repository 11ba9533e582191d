/*
 * A static service locator: each getter returns a cached component and creates it the first time
 * it is asked for. Most components come from a prefab of the same name under Resources, while the
 * game UI and the player are found in the scene by tag. The loading screen, server data, audio
 * manager and Android plugins are marked DontDestroyOnLoad so their cached references outlive
 * scene changes. The other cached objects are tied to their scene, and because Unity's overloaded
 * == makes a destroyed object compare equal to null, the next call after an unload builds or finds
 * a fresh one. A few values are also stored in PlayerPrefs: total play time and the guide switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainManage : MonoBehaviour {

    public static int g_nStartSceneNum = 1;
    //关卡状态
    public static int g_nCurUnityLevel = 0;//0 为登录 1为游戏
    public static string g_sCMGAccount = string.Empty;

    /// <summary>
    /// Cached result of GuideSwitchOn; each call to that method reloads it from PlayerPrefs, so the
    /// initializer only matters before the first call.
    /// </summary>
    private static bool m_bGuideSwitchOn = true;

    //游戏出现问题后，记录所花的时间，作为自动进入主界面的依据；
    public static float g_fGameTotalPlayTime
    {
        get {
            // Zero stands for "not loaded yet", so a saved total of exactly 0 causes a PlayerPrefs
            // lookup on every read; the result is still 0.
            if (_gameTotalPlayTime == 0)
            {                //仅当_gameTotalPlayTime第一次读取的时候，
                if (PlayerPrefs.HasKey("GameTotalPlayTime"))
                { //从文件中读取
                    _gameTotalPlayTime = PlayerPrefs.GetFloat("GameTotalPlayTime");
                }
                else
                {
                    // Writes the key with 0 so later reads find it and the value starts at zero on
                    // a fresh install.
                    PlayerPrefs.SetFloat("GameTotalPlayTime", 0); //设置文件中的
                }
            }
            return _gameTotalPlayTime; 
        }
        set
        {
            _gameTotalPlayTime = value;
            // Every assignment writes through to PlayerPrefs; PlayerPrefs.Save is not called here.
            PlayerPrefs.SetFloat("GameTotalPlayTime", _gameTotalPlayTime);
        }
    }
    private static float _gameTotalPlayTime = 0.0f;

    //新手引导开关
    public static bool GuideSwitchOn()
    {
        if (PlayerPrefs.HasKey("GuideSwitchOn"))
        {
            // Any stored non-zero int means on, so 1, 2 or -1 all turn the guide on.
            m_bGuideSwitchOn = PlayerPrefs.GetInt("GuideSwitchOn") == 0 ? false : true;
        }
        else
        {
            // The first call on a new install writes 1, making the guide on by default.
            PlayerPrefs.SetInt("GuideSwitchOn", 1);
            m_bGuideSwitchOn = true;
        }
        return m_bGuideSwitchOn;
    }

    //没有网络
    public static bool NoNetWork()
    {
        // Only NotReachable counts as offline; both carrier data and local area network
        // reachability count as connected.
        return Application.internetReachability == NetworkReachability.NotReachable ? true : false;
    }

    private static Transform m_traPlayer = null;
    private static MonsterManage m_monsterManage = null;
    private static ProductionManage m_productionManage = null;
    private static EffectManage m_effectManage = null;
    private static BulletManage m_bulletManage = null;
    /// <summary>
    /// A second BulletManage, built from the same prefab as m_bulletManage but cached separately,
    /// so the two pools never share an instance.
    /// </summary>
    private static BulletManage m_bm_nextgrade = null;
    private static ItemManage m_itemManage = null;

    private static GamePlayUI m_gamePlayUI = null;
    private static AudioManage m_audioManage = null;
    private static ParticleManage m_particleManage = null;
    private static NumDisplayManage m_numDisplayManage = null;
    private static LuckyUI m_luckyUI = null;

    private static PlayerAI m_playerAI = null;
    private static GetDrop m_getDrop = null;
    private static Share m_share = null;
    private static Push m_push = null;

    private static UIServerData m_serverData = null;

    private static AssetManager m_assetManager = null;

    #region Android Plugins
    private static GameObject m_objAndroidPlugins = null;
    #endregion

    #region 载入界面
    private static UIGameLoading m_objLoading = null;
    #endregion

        #region 提示文字
    private static UIPromptBounced m_PromptTextBounce = null;
    #endregion

    #region 提示框
    private static MessageBoxManager m_MessageBoxManager = null;
    #endregion

    #region 支付宝支付
    private static Alipay m_Alipay = null;

	/// <summary>
	/// 第一次游戏。
	/// 这个标记，主要是控制 AndroidPlugins.InitializeApp，AndroidPlugins.CMGLogin 等变量，
	/// 只调用一次。 因为当从老界面用回退按钮回到游戏界面的时候，会再次调用 LoginButton.Awake 这样
	/// GameOBJ.Destroy 就会调用 MainManage.QuitApplication.
	/// 现在这个问题被修复了。是因为 LoginButton.Awake --->  MainManage.GetGamePlayUI() 如果还有 GamePlayUI 的话，
	/// 就不会再次调用  GameObject.Instantiate 了。可能是因为 Instantiate 会调用 Destroy 导致的问题。
	/// 还没有找到 QuitApplication  的真正原因。
	/// </summary>
	private static bool m_bFirstInitializeApp = true;

    #endregion
    /// <summary>
    /// Initializing Application.
    /// 游戏初始化.
    /// </summary>
	public static void InitializeApp() {
		// The static flag makes only the first call reach the billing SDK, even if later Awake
		// calls run this again; it resets only when the app restarts.
		if(m_bFirstInitializeApp){
            m_bFirstInitializeApp = false;
            // The first four arguments are passed empty, and the last two are fixed strings handed
            // to the SDK unchanged.
            CmBillingAndroid.Instance.InitializeApp(
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                "Push",
                "CMGLoginCallBack");	
	
		}
	}

    public static UIPromptBounced GetPromptTextBounce()
    {
        GameObject objPromptTextBounce = null;
        if (m_PromptTextBounce == null)
        {
            objPromptTextBounce = Instantiate(Resources.Load("PromptTextObject")) as GameObject;
            // The parent depends on the current level. In the login level (0) the prompt goes
            // beside the loading UI at scale 1; in any other level it goes under the GamePlayUI
            // plane at scale 8.
            if (MainManage.g_nCurUnityLevel == 0)
            {

                objPromptTextBounce.transform.parent = UIManage.m_UIManageInstance.m_UILoaing.transform.parent;
                objPromptTextBounce.transform.localScale = Vector3.one;


            }
            else
            {


                // This branch needs GetGamePlayUI to have found a MainCamera that carries a
                // GamePlayUI.
                objPromptTextBounce.transform.parent = MainManage.GetGamePlayUI().m_objPlane.transform;
                objPromptTextBounce.transform.localScale = Vector3.one * 8;
            }
            // Both branches share the same local offset, -100 on z, relative to whichever parent
            // was chosen.
            objPromptTextBounce.transform.localPosition = new Vector3(0, 0, -100);
            objPromptTextBounce.transform.name = "PromptTextObject";
            m_PromptTextBounce = objPromptTextBounce.GetComponent<UIPromptBounced>();
        }
        return m_PromptTextBounce;
    }

    public static UIServerData GetServerData()
    {
        if (m_serverData == null)
        {
            GameObject UIServerDataObj = GameObject.Instantiate(Resources.Load("UIServerData")) as GameObject;
            m_serverData = UIServerDataObj.GetComponent<UIServerData>();
            // Keeping this object across scene loads keeps m_serverData valid, so the prefab is
            // instantiated only once per run.
            GameObject.DontDestroyOnLoad(UIServerDataObj);
        }
        return m_serverData;
    }

    public static Share GetShare()
    {
        if (m_share == null)
        {
            // Share and Push are not prefabs of their own; they are looked up among the children
            // of the shared AndroidPlugins object, and the first call creates that object.
            m_share = AndroidPlugins().GetComponentInChildren<Share>();
        }
        return m_share;
    }

    public static Push GetPush()
    {
        if (m_push == null)
        {
            m_push = AndroidPlugins().GetComponentInChildren<Push>();
        }
        return m_push;
    }
    #region Android plugins
    public static GameObject AndroidPlugins()
    {
        if (MainManage.m_objAndroidPlugins == null)
        {
            MainManage.m_objAndroidPlugins = Instantiate(Resources.Load("AndroidPlugins")) as GameObject;
            GameObject.DontDestroyOnLoad(MainManage.m_objAndroidPlugins);
        }
        return MainManage.m_objAndroidPlugins;
    }
    #endregion

    public static MonsterManage GetMonsterManage()
    {
        // Not marked DontDestroyOnLoad, so after a scene unload the cached reference compares null
        // and a new MonsterManage is instantiated; the other prefab getters without
        // DontDestroyOnLoad behave the same way.
        if (m_monsterManage == null)
        {
            GameObject objMonsterManage = Instantiate(Resources.Load("MonsterManage")) as GameObject;
            m_monsterManage = objMonsterManage.GetComponent<MonsterManage>();
        }
        return m_monsterManage;
    }

    public static ProductionManage GetProductionManage()
    {
        if (m_productionManage == null)
        {
            GameObject objMonsterManage = Instantiate(Resources.Load("ProductionManage")) as GameObject;
            m_productionManage = objMonsterManage.GetComponent<ProductionManage>();
        }
        return m_productionManage;
    }

    public static EffectManage GetEffectManage()
    {
        if (m_effectManage == null)
        {
            GameObject objMonsterManage = Instantiate(Resources.Load("EffectManage")) as GameObject;
            m_effectManage = objMonsterManage.GetComponent<EffectManage>();
        }
        return m_effectManage;
    }

    public static BulletManage GetBulletManage()
    {
        if (m_bulletManage == null)
        {
            Object load = Resources.Load("BulletManage");
            GameObject objBulletManage = Instantiate(load) as GameObject;
            m_bulletManage = objBulletManage.GetComponent<BulletManage>();
        }
        return m_bulletManage;

    }
    public static BulletManage GetBulletManagenext()
    {
        if (m_bm_nextgrade == null)
        {
            GameObject objBulletManage = Instantiate(Resources.Load("BulletManage")) as GameObject;
            m_bm_nextgrade = objBulletManage.GetComponent<BulletManage>();
        }
        return m_bm_nextgrade;

    }

    public static ItemManage GetItemManage()
    {
        if (m_itemManage == null)
        {
            GameObject objItemManage = Instantiate(Resources.Load("ItemManage")) as GameObject;
            m_itemManage = objItemManage.GetComponent<ItemManage>();
        }
        return m_itemManage;
    }

    public static GamePlayUI GetGamePlayUI()
    {
        // Nothing is instantiated here; if no object tagged MainCamera exists, null is returned
        // and the search runs again on the next call.
        if (m_gamePlayUI == null) {
            GameObject objCamera = GameObject.FindWithTag("MainCamera");
            if (objCamera != null) {
                m_gamePlayUI = objCamera.gameObject.GetComponent<GamePlayUI>();
            }
        }
        return m_gamePlayUI;
    }

    public static AudioManage GetAudioManage()
    {
        if (m_audioManage == null)
        {
            GameObject objMonsterManage = Instantiate(Resources.Load("AudioManage")) as GameObject;
            m_audioManage = objMonsterManage.GetComponent<AudioManage>();
            GameObject.DontDestroyOnLoad(objMonsterManage);
        }
        return m_audioManage;
    }

    public static ParticleManage GetParticleManage()
    {
        if (m_particleManage == null)
        {
            GameObject objMonsterManage = Instantiate(Resources.Load("ParticleManage")) as GameObject;
            m_particleManage = objMonsterManage.GetComponent<ParticleManage>();
        }
        return m_particleManage;
    }

    public static NumDisplayManage GetNumDisplayManage()
    {
        if (m_numDisplayManage == null)
        {
            // Taken from a field of GamePlayUI rather than created, so this needs GetGamePlayUI to
            // return a non-null value; GetLuckyUI works the same way with m_lu.
            m_numDisplayManage = GetGamePlayUI().m_ndm;
        }
        return m_numDisplayManage;
    }

    public static LuckyUI GetLuckyUI()
    {
        if (m_luckyUI == null)
        {
            m_luckyUI = GetGamePlayUI().m_lu;
        }
        return m_luckyUI;
    }

    public static UIGameLoading GetLoading()
    {
        if (m_objLoading == null)
        {

            GameObject gameLoadingObj = Instantiate(Resources.Load("Loading")) as GameObject;
            m_objLoading = gameLoadingObj.GetComponent<UIGameLoading>();
            // Marked DontDestroyOnLoad so the loading screen stays up while scenes change; LoadEnd
            // is what removes it.
            GameObject.DontDestroyOnLoad(m_objLoading.gameObject);
        }
        return m_objLoading;
    }

    //隐藏载入界面
    public static void LoadEnd()
    {
        if (m_objLoading != null)
        {
            // The reference is kept, but once the object is destroyed it compares null, so the
            // next GetLoading instantiates a fresh loading screen.
            Destroy(m_objLoading.gameObject);
        }
    }

    //震动
    public static void Shake()
    {
    }

    public static Transform GetPlayer()
    {
        if (m_traPlayer == null)
        {
            // Needs an active object tagged Player in the scene. GetPlayerAI and GetGetdrop build
            // on this through GetPlayer, then PlayerAI, then m_gd.
            m_traPlayer = GameObject.FindWithTag("Player").transform;
        }
        return m_traPlayer;
    }

    public static PlayerAI GetPlayerAI()
    {
        if (m_playerAI == null)
        {
            m_playerAI = GetPlayer().GetComponent<PlayerAI>();
        }
        return m_playerAI;
    }

    private static BattleFriendAI m_battleFriendAI = null;
    public static BattleFriendAI battleFriendAI
    {
        set
        {
            m_battleFriendAI = value;
        }
        get
        {
            return m_battleFriendAI;
        }
    }
    public static GetDrop GetGetdrop()
    {
        if (m_getDrop == null)
        {
            m_getDrop = GetPlayerAI().m_gd;
        }
        return m_getDrop;
    }

    public static AssetManager GetAssetManager()
    {
        if (m_assetManager == null)
        {
            GameObject objAssetManager = Instantiate(Resources.Load("AssetManager")) as GameObject;
            m_assetManager = objAssetManager.GetComponent<AssetManager>();
        }
        return m_assetManager;
    }

    public static MessageBoxManager GetMessageBoxManager()
    {
        if (m_MessageBoxManager == null)
        {
            // The prefab is kept in its own variable so its localPosition can be copied onto the
            // new instance after Instantiate.
            GameObject objMessageBoxManagerPrefab = Resources.Load("MessageBoxManager") as GameObject;
            GameObject objMessageBoxManager = Instantiate(objMessageBoxManagerPrefab) as GameObject;
            // The scale is reset to one and the position is taken from the prefab.
            objMessageBoxManager.transform.localScale = Vector3.one;
            objMessageBoxManager.transform.localPosition = objMessageBoxManagerPrefab.transform.localPosition;
            m_MessageBoxManager = objMessageBoxManager.GetComponent<MessageBoxManager>();
        }
        return m_MessageBoxManager;
    }

    public static void TestActor()
    {
        // Fills GameData with a minimal actor and role only when no ActorData exists yet, so real
        // loaded data is never overwritten. Preloading the constant data comes first; after that
        // the lists are reset to empty and role ID 5 at level 1 is set as both the used and the
        // current role.
        if (SingletonSystem<GameData>.Instance.ActorData == null)
        {
            Singleton<ResourceManager>.Instance.EditorPreloadConstData();

            SingletonSystem<GameData>.Instance.RoleList = new List<RoleData>();
            SingletonSystem<GameData>.Instance.PetList = new List<PetData>();
            SingletonSystem<GameData>.Instance.ItemList = new List<Item>();
            SingletonSystem<GameData>.Instance.ActorData = new Actor();
            SingletonSystem<GameData>.Instance.ActorData.UseRoleID = 5;
            SingletonSystem<GameData>.Instance.CurrentRole = new RoleData();
            SingletonSystem<GameData>.Instance.CurrentRole.ConstDataID = 5;
            SingletonSystem<GameData>.Instance.CurrentRole.Level = 1;
        }
    }

    private static List<float> fTimePoints = new List<float>();
    /// <summary>
    /// 用于调试第一次进入游戏的性能。
    /// </summary>
    public static List<float> SaveTimePoint()
    {
        // Each call records Time.time and logs the gap since the previous call; for example, calls
        // at 1.2 s and 3.5 s log 2.3. The first call logs nothing because there is no earlier
        // point.
        fTimePoints.Add(Time.time);
        int nCount = fTimePoints.Count;
        if(nCount > 1)
        {
            Debug.Log(fTimePoints[nCount - 1] - fTimePoints[nCount - 2]);
        }
        return fTimePoints;
    }

    /// <summary>
    /// Creates a bare GameObject and adds Alipay to it. It is not marked DontDestroyOnLoad, and the
    /// cache is static even though this method is an instance member.
    /// </summary>
    public Alipay GetAliPay()
    {
        if(m_Alipay == null)
        {
            GameObject gameObj = new GameObject();
            m_Alipay = gameObj.AddComponent<Alipay>();
        }

        return m_Alipay;
    }

    public static bool IsBattleFriendExsit
    {
        get 
        {
            // True whenever something has assigned a non-null value through the battleFriendAI
            // setter.
            if (battleFriendAI != null)
            {
                return true;
            }

            return false;
        }
    }
}
