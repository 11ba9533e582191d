/*
 * Runs the opening of a battle scene. Awake builds the player model and starts LoadObject, which
 * waits for every manager's loading coroutine and, in a battle with a partner, for a server ready
 * signal. InitializeGame then builds the partner model when there is an assist or battle partner,
 * and starts StartGame. StartGame plays the entry animations and, with a partner, the 2D fusion
 * sequence, then lifts the player into place. StartPlayerFire runs when PetBattleManage raises
 * mDelPetEnterGameSuc. It starts firing, spawning and the UI, then unsubscribes and destroys this
 * object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour
{
	public Transform m_traPlayer;						// 玩家坐标
	public Transform m_traBattleFriend;					// 良师益友坐标
	public Transform m_traCharacter;					// 角色坐标
	public Transform m_traFriend;						// 合体角色坐标
	public Transform m_traFusionAnimation;				// 合体动画坐标
	public Transform m_traPlayer2D;						// 左边2D角色坐标
	public Transform m_traFriend2D;						// 右边2D角色坐标
	public MeshRenderer m_mrStartBlack;					// 开幕黑色
	public MeshRenderer m_mrEndBlack;					// 结束黑色
	public Material[] m_matMountOutline;				// 坐骑外发光描
	public MeshRenderer m_matPlayer;					// 角色图片贴图
	public MeshRenderer m_matFriend;					// 合体角色图片贴图
	public UILabel m_labPlayer;							// 角色名称文本
	public UILabel m_labFriend;							// 合体角色名称文本

	/// <summary>
	/// Role IDs are stored zero-based, as RoleID - 1, and 1 is added back whenever the AssetManager
	/// is asked for a picture or prefab.
	/// </summary>
	int m_nUseRoleID;									// 玩家角色
	int m_nFriendRoleID;								// 合体角色
	/// <summary>
	/// This default is always replaced in Awake by MainManage.g_nStartSceneNum.
	/// </summary>
	int m_nEnterScene = 1;								// 进入场景号
	bool m_bHaveAssist;									// 是否有合体
	bool m_bHaveBattle;									// 是否有良师益友
	/// <summary>
	/// Holds the transform of the most recently created model; InstantiationRoleModel overwrites it
	/// on each call.
	/// </summary>
	Transform m_traCurRole;								// 创建模型坐标
	Transform m_traCache;								// 缓存坐标
	Transform m_traFriendRole;							// 缓存合体角色坐标
	GameObject m_objFusionParticle;						// 合体启动的粒子
	Animation m_animaCache;								// 缓存动画
	Animation m_animaFriend;
	AudioManage m_am;									// 音效管理
	GamePlayUI m_gpu;									// UI管理
	ProductionManage m_pm;								// 生产管理

	void Awake()
	{
		MainManage.g_nCurUnityLevel = 1;				// 当前是游戏场景
		MainManage.TestActor();							// 测试角色
		m_traCache = transform;							// 缓存坐标
		// Animation on this object; StartGame plays it and waits for it to finish before the
		// fusion and rise steps.
		m_animaCache = animation;
		m_animaFriend = m_traFriend.GetComponent<Animation>();
		m_am = MainManage.GetAudioManage();				// 音效管理
		m_gpu = MainManage.GetGamePlayUI();				// UI管理
		m_pm = MainManage.GetProductionManage();		// 生产管理
		m_nEnterScene = MainManage.g_nStartSceneNum;	// 设置进入场景号
		m_nUseRoleID = SingletonSystem<GameData>.Instance.ActorData.UseRoleID-1;
		// The player model is built at once, before loading starts, and it is the only model where
		// case 0 turns the left 2D picture and the player label.
		InstantiationRole(m_traCharacter, m_nUseRoleID, m_traPlayer2D, true);
		m_labPlayer.text = SingletonSystem<GameData>.Instance.ActorData.Name;
		StartCoroutine(LoadObject());					// 开始加载
	}

	IEnumerator LoadObject()
	{
		// Every Initialize coroutine is created here and handed to the queue; StartProgress then
		// drives them, and the loop below polls isFinished once per frame.
		Singleton<ProgressQueue>.Instance.Init(5);		// 初始化进度队列
		Singleton<ProgressQueue>.Instance.AddProgress(MainManage.GetMonsterManage().InitializeMonsters(), null);						// 初始化怪
		Singleton<ProgressQueue>.Instance.AddProgress(MainManage.GetEffectManage().InitializeEffects(), null);							// 初始化特效
		Singleton<ProgressQueue>.Instance.AddProgress(MainManage.GetGamePlayUI().m_sm.InitializeScenen(), null);						// 初始化背景
		Singleton<ProgressQueue>.Instance.AddProgress(MainManage.GetItemManage().InitializeItems(), null);								// 初始化道具贴图
		Singleton<ProgressQueue>.Instance.AddProgress(MainManage.GetGamePlayUI().m_ndm.InitializeNums(), null);							// 初始化数字
		Singleton<ProgressQueue>.Instance.AddProgress(MainManage.GetBulletManage().InitializeBullets(), null);							// 初始化子弹和特效
		Singleton<ProgressQueue>.Instance.StartProgress();																					// 开始处理进度队列
		while(!Singleton<ProgressQueue>.Instance.isFinished)                                                                              // 进度队列完成
		{
			yield return null;
		}
        // Monsters from the start production array are produced only after every pool above has
        // been filled.
        m_pm.GetStartProductionArray();                                                                                                 // 开始时候生产怪
		
		//若是良师益友，同步一下准备时间
		if (SingletonSystem<GameData>.Instance.BattleFriend != null)
		{
			// The callback ignores the result, and the coroutine instead waits on
			// GameData.bIsReadyGo. The flag is set back to false afterwards, so a later match
			// waits for the signal again.
			BaseServerWork<BattleServerWork>.Instance.BattleReadyGo((int)MainManage.g_fGameTotalPlayTime, 
                (ServerResultData result) =>
                {
                    return;
                }
			);
			while (!SingletonSystem<GameData>.Instance.bIsReadyGo)
			{
				yield return null;
			}
			SingletonSystem<GameData>.Instance.bIsReadyGo = false;
		}
		
        // Half a second passes before the loading screen closes and the game is set up.
        yield return new WaitForSeconds(0.5f);                                                                                          // 停止0.5秒
		MainManage.LoadEnd();                                                                                                           // 把加载界面关掉
		InitializeGame();                                                                                                               // 初始化游戏
	}
	
	/// <summary>
	/// When both partners exist the assist friend wins, because the battle branch is an else-if.
	/// Either branch sets the two 2D pictures, builds the partner model and sets the partner label.
	/// </summary>
	void InitializeGame()																												// 初始化游戏
	{
		if (SingletonSystem<GameData>.Instance.AssistFriend != null)																	// 有合体
		{
			m_bHaveAssist = true;																										// 有合体
			m_nFriendRoleID = SingletonSystem<GameData>.Instance.AssistFriend.RoleID-1;													// 合体角色1-6之间的值
			m_matPlayer.material = MainManage.GetAssetManager().GetRolePicMaterial(m_nUseRoleID+1);										// 角色图片
			m_matFriend.material = MainManage.GetAssetManager().GetRolePicMaterial(m_nFriendRoleID+1);									// 合体角色图片
			m_traFriendRole = InstantiationRole(m_traFriend, m_nFriendRoleID, m_traFriend2D, false);									// 创建合体角色
			m_labFriend.text = SingletonSystem<GameData>.Instance.AssistFriend.Name;													// 合体角色名称
		}
		else if (SingletonSystem<GameData>.Instance.BattleFriend != null)		
		{
			m_bHaveBattle = true;																										// 良师益友为true
			m_nFriendRoleID = SingletonSystem<GameData>.Instance.BattleFriend.RoleID-1;													// 良师益友角色0-5之间
			m_matPlayer.material = MainManage.GetAssetManager().GetRolePicMaterial(m_nUseRoleID+1);										// 角色图片
			m_matFriend.material = MainManage.GetAssetManager().GetRolePicMaterial(m_nFriendRoleID+1);									// 良师益友图片
			m_traFriendRole = InstantiationRole(m_traFriend, m_nFriendRoleID, m_traFriend2D, false);									// 创建良师益友角色
			m_labFriend.text = SingletonSystem<GameData>.Instance.BattleFriend.Name;													// 良师益友名称
		}

		StartCoroutine(StartGame());																									// 开始启动
		// StartPlayerFire removes itself from this event when it runs, so it runs at most once for
		// each subscription.
		PetBattleManage.Instance.mDelPetEnterGameSuc += StartPlayerFire;                                                                // 引导精灵进入
	}

	/// <summary>
	/// Models are placed by the zero-based ID. Case 0 also turns the matching 2D picture and its
	/// label, the player's side when bPlayer is true and the partner's otherwise. Cases 3 to 5
	/// share one placement. Any other ID creates nothing and returns null.
	/// </summary>
	Transform InstantiationRole(Transform m_traParent, int nRoleID, Transform tra2D, bool bPlayer)										// 创建模型
	{
		Transform tra = null;																											// 临时坐标
		GameObject go = MainManage.GetAssetManager().GetRolePrefab(nRoleID+1, false);													// 模型

        switch( nRoleID )
		{
		case 0:
            tra = InstantiationRoleModel(go, m_traParent, Vector3.zero, new Vector3(290, 180, 180), Vector3.one * 1.2f);								// 角色
			if (bPlayer)
			{
				tra2D.localEulerAngles = new Vector3(90, 180, 0);																				// 旋转
				m_labPlayer.transform.eulerAngles = Vector3.zero;
			}
			else 
			{
				tra2D.localEulerAngles = new Vector3(90, 0, 0);																					// 旋转
				m_labFriend.transform.eulerAngles = Vector3.zero;
			}
			break;
		case 1:
            tra = InstantiationRoleModel(go, m_traParent, new Vector3(0.05f, -0.2f, 0), new Vector3(280, 180, 180), Vector3.one * 1.1f);					// 爆发女王
			break;
		case 2:
            tra = InstantiationRoleModel(go, m_traParent, new Vector3(0, -0.4f, 0), new Vector3(280, 180, 180), Vector3.one * 1.1f);							// 沉睡恶魔
			break;
		case 3:
		case 4:
		case 5:
            tra = InstantiationRoleModel(go, m_traParent, new Vector3(0, 0, 0.35f), new Vector3(290, 180, 180), Vector3.one * 1.1f);							// 误闯入者
			break;
		default:
			break;
		}
		return tra;
	}

	/// <summary>
	/// The parent is assigned before the local position, rotation and scale, so all three values
	/// are relative to traParent.
	/// </summary>
	Transform InstantiationRoleModel(GameObject pre, Transform traParent, Vector3 position, Vector3 eulerAngles, Vector3 size)		// 创建角色
	{
		GameObject go = Instantiate(pre) as GameObject;																		// 模型
		m_traCurRole = go.transform;
		m_traCurRole.parent = traParent;																					// 模型父类
		m_traCurRole.localPosition = position;																				// 坐标
		m_traCurRole.localEulerAngles = eulerAngles;																		// 旋转
		m_traCurRole.localScale = size;																						// 大小
		return go.transform;																								// 返回角色坐标
	}
	
	/// <summary>
	/// Slides both 2D pictures toward each other at 20 units per second on x, with the partner
	/// taking the mirrored step each frame. For example, with the player starting at x = -5, it
	/// reaches x &gt;= 1 after about 0.3 seconds. After a 0.7 second pause the slide continues in
	/// the same direction until the player passes x = 10.
	/// </summary>
	IEnumerator Animation2D()																										// 2D角色动画
	{
		Vector3 v3Player = m_traPlayer2D.localPosition;																			// 玩家角色动画时候的坐标
		Vector3 v3Friend = m_traFriend2D.localPosition;																			// 合体角色动画时候的坐标
		yield return new WaitForSeconds(0.5f);																					// 停止0.5秒
		while (v3Player.x < 1)																									// 渐渐向中间直线移动
		{
			v3Player.x += Time.deltaTime*20;																					// 移动
			v3Friend.x -= Time.deltaTime*20;																					// 移动
			m_traPlayer2D.localPosition = v3Player;																				// 设置移动后的坐标
			m_traFriend2D.localPosition = v3Friend;																				// 设置移动后的坐标
			yield return null;																									// 跳到下一帧
		}
		yield return new WaitForSeconds(0.7f);																					// 停止0.7秒
		while (v3Player.x < 10)																									// 两个角色渐渐消失化
		{
			v3Player.x += Time.deltaTime*20;																					// 移动
			v3Friend.x -= Time.deltaTime*20;																					// 移动
			m_traPlayer2D.localPosition = v3Player;																				// 设置移动后的坐标
			m_traFriend2D.localPosition = v3Friend;																				// 设置移动后的坐标
			yield return null;																									// 跳到下一帧
		}
	}
	
	/// <summary>
	/// Touch stays disabled from the start of this coroutine until StartPlayerFire calls
	/// TouchValid.
	/// </summary>
	IEnumerator StartGame()
	{
		PlayerAI pa = m_traPlayer.GetComponent<PlayerAI>();																		// 玩家角色ai
		pa.TouchInvalid();																										// 玩家触摸无效
		if (m_bHaveAssist || m_bHaveBattle)																						// 如果有合体或者良师益友
		{
			m_am.PlayFusionBGM();																								// 合体背景音乐
			// Detaches the 2D pictures' parent group from its own parent; StartFusion later
			// destroys that group.
			m_traPlayer2D.parent.parent = null;																					// 父类为空
			m_mrStartBlack.material.SetColor("_Color", Color.black);															// 设置颜色
			m_objFusionParticle = MainManage.GetParticleManage().FusionParticleDequeue(Vector3.zero, Vector3.one);				// 出队合体的的粒子
			yield return StartCoroutine(Animation2D());																			// 2D角色动画
		}
		else
		{
			m_gpu.PlaySceneBGM();																								// 播放场景声音，还没有播放背景声音
			yield return new WaitForSeconds(0.5f);																				// 停止0.5秒
		}
		m_animaCache.Play();																									// 播放动画

		// The partner's model animation runs at speed 6, and the scene-level partner animation
		// runs alongside it.
		if (m_bHaveAssist || m_bHaveBattle)																							// 如果玩家角色和合体角色不为空
		{
			m_traFriend.gameObject.SetActive(true);																				// 设置场景里的合体角色激活
			Animation friend = m_traFriendRole.GetComponent<Animation>();														// 读取合体动画
			friend[friend.clip.name].speed = 6;																					// 合体动画的播放速度
			friend.Play();																										// 播放合体动画
			m_animaFriend.Play();																								// 播放场景里的合体动画
			m_am.PlayCharacterEnterSound(m_nFriendRoleID);																		// 合体角色播放声音
		}
		m_am.PlayCharacterEnterSound(m_nUseRoleID);																				// 播放角色进入声音
		yield return new WaitForSeconds(0.9f);																					// 停止0.9秒
		
		m_am.PlayGoSound();																										// GO声音
		// The fusion and rise steps wait until this object's entry animation has ended.
		while (m_animaCache.isPlaying)																							// 加载的动画在播放中
		{
			yield return null;
		}
	
		if (m_bHaveAssist || m_bHaveBattle)																						// 如果玩家角色和合体角色不为空
		{
			yield return StartCoroutine(StartFusion());																			// 2D合体
			m_gpu.PlaySceneBGM();
		}
		
		m_am.PlayReadySound();																									// ready声音
		yield return new WaitForSeconds(1);																						// 停止1秒
		
		Vector3 position = new Vector3(0, -10, 0);																				// 初始化坐标
        // With a pet present, PetEnterGame is called before the rise. Otherwise the call is made
        // at the end, after the player is detached.
        if ( PetBattleManage.Instance.IsExistPet())
        {
            PetBattleManage.Instance.PetEnterGame();
        }
		if (m_bHaveBattle)																										// 如果良师益友不为空
		{
			PlayerDamage pd = m_traPlayer.GetComponentInChildren<PlayerDamage>();												// 玩家伤害
			// The outline materials are indexed by the zero-based role ID, so the array needs one
			// entry for each role that can be played.
			pd.m_mrMount.material = m_matMountOutline[m_nUseRoleID];															// 设置坐骑外发光材质
			// The inviter starts at x = -3 and the partner at +3; the other side gets the mirrored
			// positions.
			if(SingletonSystem<GameData>.Instance.bIsInviter)																	// 如果为邀请方
			{
				m_traPlayer.localPosition = new Vector3(-3f,0f,0f);																// 玩家初始位置
				if (m_traBattleFriend != null)
				{
					m_traBattleFriend.localPosition = new Vector3(3f,0f,0f);													// 良师益友的初始位置
				}
			}
			else
			{
				m_traPlayer.localPosition = new Vector3(3f,0f,0f);																// 玩家初始位置
				if (m_traBattleFriend != null)
				{
					m_traBattleFriend.localPosition = new Vector3(-3f,0f,0f);													// 良师益友的初始位置
				}
			}
		}
		m_traCache.eulerAngles = Vector3.zero;																					// 缓存坐标的旋转
		m_traCache.localScale = Vector3.one;																					// 缓存坐标的大小
		// Lifts the root from y = -10 at 10 units per second for 0.5 seconds, so it rises by about
		// 5. Frame times rarely add up to exactly 0.5, so y is then set to exactly -5.
		float fTime = 0.5f;																										// 上升的时间
		while (fTime > 0)																										// 安排上移
		{
			fTime -= Time.deltaTime;																							// 每帧减去时间
			position.y += 10*Time.deltaTime;																					// 上升位置
			m_traCache.position = position;																						// 设置上升后的位置
			yield return null;																										// 跳到下一帧
		}
		position.y = -5;																										// 设置最终的位置
		m_traCache.position = position;																							// 设置最终的位置
		// The player is detached from the root, so it stays where it is when this object is
		// destroyed in StartPlayerFire.
		m_traPlayer.parent = null;																								// 父类为空
		if (m_bHaveBattle)
		{
			pa.Indicate();																										// 指导
			if (m_traBattleFriend != null)
			{
				m_traBattleFriend.parent = null;																				// 父类为空
			}
		}

		if (!PetBattleManage.Instance.IsExistPet())
		{
			PetBattleManage.Instance.PetEnterGame();
		}
	}
	
	/// <summary>
	/// Fades the end black to opaque, and with a battle partner turns the partner model into a
	/// combat ally. Then it removes the fusion objects, moves the root off screen and fades the
	/// black out again.
	/// </summary>
	IEnumerator StartFusion()																									// 开始合体
	{
		yield return StartCoroutine(Fusion(0f, 2f));																			// 合体
		if (m_bHaveBattle)																										// 如果有良师益友
		{
			// The partner's PlayerDamage is replaced with BattleFriendDamage, and the model is
			// moved to layer 21.
			PlayerDamage pd = m_traFriendRole.GetComponent<PlayerDamage>();														// 友方角色伤害
			Destroy(pd);																										// 摧毁合体角色伤害
			m_traFriendRole.gameObject.AddComponent<BattleFriendDamage>();														// 添加良师益友伤害
			m_traFriendRole.gameObject.layer = 21;																				// 设置良师益友所在层
			// Assigning parent keeps the world rotation, so the local angles are read first and
			// applied again to keep the same orientation relative to m_traBattleFriend.
			Vector3 v3EulerAngles = m_traFriendRole.localEulerAngles;															// 改变队友朝向
			m_traFriendRole.parent = m_traBattleFriend;																			// 设置队友的parent
			m_traFriendRole.localPosition = Vector3.zero;																		// 设置队友位置
			m_traFriendRole.localEulerAngles = v3EulerAngles;																	// 设置朝向
			m_traBattleFriend.gameObject.SetActive(true);																		// 设置队友可见
			BattleFriendAI bfa = m_traBattleFriend.GetComponent<BattleFriendAI>();												// 获得队友AI
			MainManage.battleFriendAI = bfa;																					// 初始化队友AI
		}

		// Detaching first keeps these objects alive if they sit under the hierarchies destroyed
		// next, since Destroy also removes children.
		m_traCache.parent = null;																								// 父类为空
		m_mrEndBlack.transform.parent = null;																					// 父类为空
		Destroy(m_traFusionAnimation.gameObject);																				// 删除合体动画
		Destroy(m_mrStartBlack.gameObject);																						// 删除黑屏
		Destroy(m_traPlayer2D.parent.gameObject);																				// 删除2D对象
		MainManage.GetParticleManage().FusionParticleEnqueue(m_objFusionParticle);												// 回收对象

		// Puts the root at y = -10 below the start point used by StartGame, which later begins its
		// rise from y = -10.
		m_traCache.position = new Vector3(0, -20, 0);																			// 把主角送出屏幕
		Color color = m_mrEndBlack.material.GetColor("_Color");																	// 改变黑屏颜色
		// Alpha drops by one per second of frame time, so a fully opaque black clears in about one
		// second and is then destroyed.
		while (color.a > 0)																										// alpha>0
		{
			color.a -= Time.deltaTime;																							// alpha减去帧的时间
			m_mrEndBlack.material.SetColor("_Color", color);																	// 设置颜色
			yield return null;
		}
		Destroy(m_mrEndBlack.gameObject);																						// 删除黑屏
	}
	
	/// <summary>
	/// Raises the end black's alpha by speed per second after the delay; StartFusion passes 0 and
	/// 2, so 0 to 1 takes about 0.5 seconds.
	/// </summary>
	IEnumerator Fusion(float fDelayTime, float speed)																			// 合体
	{
		yield return new WaitForSeconds(fDelayTime);																			// 等待时间
		Color color = m_mrEndBlack.material.GetColor("_Color");																	// 得到黑屏颜色
		while (color.a < 1)																										// 得到最大alpha
		{
			color.a += Time.deltaTime*speed;																					// alpha加上帧的时间 * 速度
			m_mrEndBlack.material.SetColor("_Color", color);																	// 设置颜色
			yield return null;
		}
	}

	/// <summary>
	/// Runs through mDelPetEnterGameSuc and unsubscribes itself before returning. Without a partner
	/// it destroys the fusion animation here, because StartFusion, which destroys it otherwise, did
	/// not run. In a battle it also starts the partner AI and turns on the player's auto-aim
	/// update.
	/// </summary>
	void StartPlayerFire()
	{
		PlayerAI pa = m_traPlayer.GetComponent<PlayerAI>();																		// 玩家AI
		
		if (!m_bHaveAssist && !m_bHaveBattle)																					// 如果没有合体和良师益友
		{
			Destroy(m_traFusionAnimation.gameObject);																			// 删除合体动画
		}
		else if (m_bHaveBattle)
		{
			MainManage.battleFriendAI.PlaytAnimation(0, MainManage.battleFriendAI.m_fAnimationSpeed);							// 播放动画
			MainManage.battleFriendAI.ToFire();																					// 开动队友
			pa.UpdatePositionOn();																								// 更新玩家自动瞄准
		}
		pa.Properties();																										// 把玩家属性给玩家
		MainManage.GetGamePlayUI().ShowHpUI();                                                                                  // 设置玩家的生命值
		m_gpu.m_gb.Init();																										// 初始化炸弹UI
		m_gpu.m_sm.CurScene().SceneRun();																						// 滚动背景
		m_gpu.m_sm.GameStartScene();																							// 设置背景图
		pa.ToFire();																											// 开动玩家
        PetBattleManage.Instance.SetPetBattle(true, PetBattleManage.SetWhosePet.SetAll );                                              // 生物开始战斗
        m_gpu.m_psu.Init();                                                                                                     // 粒子管理器开始游戏

        // Monster production and the item steps are skipped only when the guide is on and
        // TeachingNum is 8.
        if (!MainManage.GuideSwitchOn() || PlayerPrefs.GetInt("TeachingNum") != 8)
        {
            m_pm.InitProductionMonster(m_nEnterScene);  

            Item magicBox = SingletonSystem<GameData>.Instance.GetItem(1);

            if (magicBox != null && magicBox.Count > 0)
            {
                // The count is copied before the server call, so the callback acts on the count as
                // it was when the item was used.
                int nNum = magicBox.Count;
                Singleton<ServerResultManager>.Instance.UseItem(magicBox.ItemID,
                    (bool state, object data) =>
                    {
                        if (state)
                        {
                            // On a successful use, counts 2 to 5 each give their own bonus, and
                            // any other count gives no extra bonus. In every successful case, the
                            // score and experience from store table 28 for this item are added.
                            switch (nNum)
                            {
                                case 2:
                                    m_gpu.m_gb.AddBombCount();
                                    m_gpu.m_ufi.ShowFastItem();
                                    break;
                                case 3:
                                    MainManage.GetGetdrop().OpenFastByServer(false, GameSetting.g_fMiddleFastTime);
                                    break;
                                case 4:
                                    MainManage.GetGetdrop().OpenFastByServer(false, GameSetting.g_fHighFastTime);
                                    break;
                                case 5:
                                    MainManage.GetGamePlayUI().m_ufi.ShowFastItem(); //真蓝钻
                                    break;
                            }
                            STORE_ITEM_SETTING detail = ConstDataHelp.Get<STORE_ITEM_SETTING>(28, magicBox.ItemID);
                            m_gpu.AddScore(detail.n_GET_SCORE);
                            m_gpu.AddExp(detail.n_GET_EXP);
                        }
                    }
                );
            }
            else
            {
                // Without the item, the fast item UI is shown directly.
                m_gpu.m_ufi.ShowFastItem();
            }
            m_gpu.m_iu.AddItemTime();																								// 初始化道具时间
        }
         
		pa.TouchValid();																										// 玩家触摸有效
		// Destroy removes this object only at the end of the frame, so the UI calls and the
		// unsubscription below still run.
		Destroy(gameObject);																									// 删除游戏对象
        m_gpu.m_gpu.ShowGamePauseButton();                                                                                      // 显示暂停按钮
		m_gpu.m_gb.ShowGoddessBomb();																							// 显示炸弹
		m_gpu.m_eiu.ShowEquips();																								// 显示装备道具
		// 引导精灵特殊进入
		PetBattleManage.Instance.mDelPetEnterGameSuc -= StartPlayerFire;

		GameEquipManage.Instance.ExcuteEquipEffect();
	}
}
