/*
 * Pools the game's bullets: each bullet kind has a prefab field and a Queue of inactive instances
 * under this object. InitializeBullets fills the player, player-max, optional battle-friend and
 * most enemy pools one batch per frame, after PlayerBulletData and BattleFriendBulletData have set
 * the levels, damages and materials those batches need. Each Dequeue method takes a pooled
 * instance and activates it, or instantiates a new one when the queue is empty, then places it
 * and, for player-side kinds, sets damage; the matching Enqueue method puts it back. Enemy kinds
 * are also recorded in a shared in-use list that callers read and must trim themselves. Boss-skill
 * kinds are parented under a container made in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BulletManage : MonoBehaviour {
    public  GameObject  m_prePlayerMax;
	// bullet
	public GameObject[] m_prePlayerBullets = new GameObject[50];
	public GameObject m_preMissileBullet;
	public GameObject m_preButterflyBullet;			// 蝴蝶子弹
	public GameObject m_preSparkBullet;				// 飞机子弹技能
	public GameObject m_preLightningBullet;			// 闪电子弹技能
	public GameObject m_preMonsterBullet;
	public GameObject m_preBossBullet;
    public GameObject m_preBossPhysicsBullet;
	public GameObject m_preBubbleBullet;
	public GameObject m_preBossLaser;				// 小怪物攻击技能
	public GameObject m_preBigLaser;
	public GameObject m_preBossArcBullet;			// boss技能    圆弧技能
	public GameObject m_preTriangleLightningBullet;	// boss技能    雷电三角技能
	public GameObject m_preDiffusionLightBullet;	// boss技能    光圆技能
	public GameObject m_preFireworksBullet;			// boss技能    3byte技能
	public GameObject m_preFrogBubbleBullet;		// boss技能    蛙泡泡技能
	public GameObject m_preCardBullet;				// boss技能    纸牌技能
	public GameObject m_preGasBeadBullet;			// boss技能    气泡技能
	public GameObject m_preFireWhirlBullet;			// boss技能    旋风技能
	public GameObject m_preEllipseBossBullet;		// boss技能    椭圆技能 
	public GameObject m_preSmallBeamCannonBullet;	// boss技能	光束小炮技能
    
	public GameObject m_preLongBullet;
	public GameObject m_preBengBullet;

	public GameObject m_preEllipseBullet;			// 椭圆形的子弹
	public GameObject m_preLotusBullet;				// 莲花子弹
	public GameObject m_prePlumBullet;				// 梅花子弹
	public GameObject m_preRowBullet;				// 転子弹
	public GameObject m_preHelixBullet;				// 鳞状子弹
	public GameObject m_preScatterBullet;			// 散射子弹
	public GameObject m_preCircleBullet;			// 圆形子弹
	public GameObject m_preRotateBullet;			// 可旋转子弹
	
	/// <summary>
	/// Instantiated once in Start as the parent for the boss-skill dequeues that attach to it;
	/// m_traBossSkill holds its transform.
	/// </summary>
	public GameObject m_preBossSkill;              // boss技能父物体
	private Transform m_traBossSkill;
	/// <summary>
	/// Indexed directly by m_nBossLv, not by level minus one.
	/// </summary>
	public Material[] m_matBoss;
	private int m_nBossLv = 1;
	
	/// <summary>
	/// Per-role bullet material sets, picked by role ID in PlayerBulletData and
	/// BattleFriendBulletData and passed whole to each new bullet through SetMaterial.
	/// </summary>
	public Material[] m_matWarriors = new Material[4];
	public Material[] m_matPrincess = new Material[4];
	public Material[] m_matPrince = new Material[4];
	public Material[] m_matInventor = new Material[4];
	public Material[] m_matMermaid = new Material[4];
	public Material[] m_matMaster = new Material[4];
	/// <summary>
	/// Indexed by the assist friend's RoleID minus one in GetMissileBulletMaterial.
	/// </summary>
	public Material[] m_matMissile = new Material[6];

	int m_nAttackLv = 1;		// 玩家装备等级
	int m_nMaxLv;				// 玩家最大等级
	int m_nBattleFriendMaxLv;	// 助战玩家最大等级
	
	int m_nDamage;				// 玩家伤害
	int m_nAssistorDamage;		// 助手玩家伤害
	int m_nBattleFriendDamage;	// 助战玩家伤害
	int m_nMaxDamage;			// 玩家最大伤害
	int m_nBattleFriendMaxDamage;	// 助战玩家最大伤害
	/// <summary>
	/// Left unchanged, and so null before the first match, when the role ID is outside 1 to 6.
	/// </summary>
	Material[] m_matCur;		// 玩家当前材质
	Material[] m_matBattleFriend;	// 助战玩家材质
	
	/// <summary>
	/// Each queue holds inactive pooled instances; an instance is out of its queue while in play
	/// and returns only through the matching Enqueue method.
	/// </summary>
	Queue<GameObject> m_playerBullets     = new Queue<GameObject>();	// 玩家子弹 
	Queue<GameObject> m_BattleBullets	  = new Queue<GameObject>();	// 助战玩家子弹
	Queue<GameObject> m_playerMaxBullets  = new Queue<GameObject>();	// 玩家最大子弹
	Queue<GameObject> m_BattleMaxBullets  = new Queue<GameObject>();	// 助战玩家最大子弹
	Queue<GameObject> m_missileBullets    = new Queue<GameObject>();
	Queue<GameObject> m_butterflyBullet   = new Queue<GameObject>();    // 蝴蝶子弹
	Queue<GameObject> m_sparkBullet       = new Queue<GameObject>();    // 飞机子弹技能
	Queue<GameObject> m_lightningBullet   = new Queue<GameObject>();    // 闪电子弹技能
	Queue<GameObject> m_monsterBullets    = new Queue<GameObject>();
	Queue<GameObject> m_bossBullets       = new Queue<GameObject>();
    Queue<GameObject> m_bossPhysicsBullets = new Queue<GameObject>();
	Queue<GameObject> m_bubbleBullets     = new Queue<GameObject>();
	Queue<GameObject> m_bossLasers		  = new Queue<GameObject>();	// 小怪物攻击技能
	Queue<GameObject> m_bigLasers		  = new Queue<GameObject>();
	Queue<GameObject> m_bossArcBullet	  = new Queue<GameObject>();	// boss技能    圆弧技能
	Queue<GameObject> m_triangleLightningBullet = new Queue<GameObject>();	// boss技能    雷电三角技能
	Queue<GameObject> m_diffusionLightBullet	= new Queue<GameObject>();	// boss技能    光圆技能
	Queue<GameObject> m_fireworksBulletBullet	= new Queue<GameObject>();	// boss技能    3byte技能
	Queue<GameObject> m_frogBubbleBullet		= new Queue<GameObject>();	// boss技能    蛙泡泡技能
	Queue<GameObject> m_cardBullet				= new Queue<GameObject>();	// boss技能    纸牌技能
	Queue<GameObject> m_gasBeadBullet			= new Queue<GameObject>();	// boss技能    气泡技能
	Queue<GameObject> m_fireWhirlBullet			= new Queue<GameObject>();	// boss技能    旋风技能
	Queue<GameObject> m_ellipseBossBullet		= new Queue<GameObject>();	// boss技能    椭圆技能 
	Queue<GameObject> m_smallBeamCannoBullet    = new Queue<GameObject>();   // boss技能	光束小炮技能
	Queue<GameObject> m_longBullets				= new Queue<GameObject>();
	Queue<GameObject> m_bengBullets				= new Queue<GameObject>();
	Queue<GameObject> m_ellipseBullets			= new Queue<GameObject>();	// 椭圆形的子弹
	Queue<GameObject> m_lotusBullets			= new Queue<GameObject>();	// 莲花子弹
	Queue<GameObject> m_plumBullet				= new Queue<GameObject>();	// 梅花子弹
	Queue<GameObject> m_rowBullet				= new Queue<GameObject>();	// 転子弹
	Queue<GameObject> m_helixBullet				= new Queue<GameObject>();	// 鳞状子弹
	Queue<GameObject> m_scatterBullet			= new Queue<GameObject>();	// 散射子弹
	Queue<GameObject> m_circleBullet			= new Queue<GameObject>();	// 圆形子弹
	Queue<GameObject> m_rotateBullet			= new Queue<GameObject>();	// 可旋转子弹

	/// <summary>
	/// Cached in Awake and used as the default parent, so Awake must have run before any dequeue.
	/// </summary>
	Transform m_traCache;
	/// <summary>
	/// Holds only the bullet from the most recent player-side dequeue; each such call overwrites
	/// it.
	/// </summary>
	PlayerBullet m_pb;
	
	/// <summary>
	/// Enemy bullets in play: EnemyBulletDequeue adds each one, and only EnemyBulletsRemove takes
	/// it out, so enqueueing alone leaves it listed.
	/// </summary>
	List<GameObject> m_listEnemyBullets = new List<GameObject>();		// 使用中的子弹

	/// <summary>
	/// Setting this changes the damage of every later dequeue that reads m_nDamage, not of bullets
	/// already in play.
	/// </summary>
	public int GetPlayerAttackDamage{get{return m_nDamage;}set{m_nDamage = value;}}
	
	void Awake()
	{
		m_traCache = transform;
	}

    /// <summary>
    /// PlayerBulletData must come first because the pools built next read m_nAttackLv, m_nMaxLv and
    /// m_matCur. Each inner coroutine yields once after its loop, so the pools fill at about one
    /// batch per frame.
    /// </summary>
    public IEnumerator InitializeBullets()
	{
		// 玩家子弹
		PlayerBulletData(SingletonSystem<GameData>.Instance.CurrentRole.ConstDataID , SingletonSystem<GameData>.Instance.CurrentRole.Level);
		yield return StartCoroutine(InitializePlayerBullet(10));
		yield return StartCoroutine(InitializePlayerMaxBullet(10));

		// Battle-friend pools are built only when a battle friend exists; otherwise their queues
		// stay empty and their damage fields stay 0.
		if(SingletonSystem<GameData>.Instance.BattleFriend != null)
		{
			BattleFriendBulletData();
			yield return StartCoroutine(InitializeBattleBullet(10));
			yield return StartCoroutine(InitializeBattleMaxBullet(10));
		}

		// Pools not listed here (butterfly, missile, small beam cannon, long, beng and the shape
		// bullets from ellipse to rotate) start empty and are filled by instantiation on their
		// first dequeues.
		yield return StartCoroutine(InitializeEnemyBullet(m_sparkBullet,m_preSparkBullet , 10));
		yield return StartCoroutine(InitializeEnemyBullet(m_lightningBullet , m_preLightningBullet , 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_monsterBullets , m_preMonsterBullet , 10));
		yield return StartCoroutine(InitializeEnemyBullet(m_bossBullets , m_preBossBullet , 10));
        yield return StartCoroutine(InitializeEnemyBullet(m_bossPhysicsBullets, m_preBossPhysicsBullet, 3));	// 可物理子弹 数量应该少
		yield return StartCoroutine(InitializeEnemyBullet(m_bubbleBullets , m_preBubbleBullet , 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_bigLasers , m_preBigLaser , 1));	// 大激光只有一个
		yield return StartCoroutine(InitializeEnemyBullet(m_bossLasers, m_preBossLaser, 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_bossArcBullet, m_preBossArcBullet, 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_triangleLightningBullet, m_preTriangleLightningBullet, 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_diffusionLightBullet, m_preDiffusionLightBullet, 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_fireworksBulletBullet, m_preFireworksBullet, 5));
		yield return StartCoroutine(InitializeEnemyBullet(m_frogBubbleBullet, m_preFrogBubbleBullet, 5));
        yield return StartCoroutine(InitializeEnemyBullet(m_cardBullet, m_preCardBullet, 5));
        yield return StartCoroutine(InitializeEnemyBullet(m_gasBeadBullet, m_preGasBeadBullet, 5));
        yield return StartCoroutine(InitializeEnemyBullet(m_fireWhirlBullet, m_preFireWhirlBullet, 5));
        yield return StartCoroutine(InitializeEnemyBullet(m_ellipseBossBullet, m_preEllipseBossBullet, 5));
	}

	/// <summary>
	/// Prefab index m_nAttackLv - 1 means a level of 0 or less throws; each instance gets m_matCur
	/// through SetMaterial before being deactivated and queued.
	/// </summary>
	IEnumerator InitializePlayerBullet(int nCount)
	{
		GameObject bullet = null;
		for (int i = 0; i < nCount; i++)
		{
			bullet = Instantiate( m_prePlayerBullets[m_nAttackLv - 1]) as GameObject;

			bullet.transform.parent = transform;

			bullet.SendMessage("SetMaterial" , m_matCur);

			bullet.SetActive(false);

			m_playerBullets.Enqueue(bullet);
		}
		yield return null;
	}

	/// <summary>
	/// Same as InitializePlayerBullet but with the role's highest level, m_nMaxLv, which
	/// PlayerBulletData must set first.
	/// </summary>
	IEnumerator InitializePlayerMaxBullet(int nCount)
	{
		for (int i = 0; i < nCount; i++)
		{
			GameObject bullet =  Instantiate( m_prePlayerBullets[m_nMaxLv - 1]) as GameObject;
			
			bullet.transform.parent = transform;
			
			bullet.SendMessage("SetMaterial" , m_matCur);
			
			bullet.SetActive(false);
			
			m_playerMaxBullets.Enqueue(bullet);
		}
		yield return null;
	}

	/// <summary>
	/// Reads BattleFriend.RoleLV directly, so it needs a battle friend, and m_matBattleFriend from
	/// BattleFriendBulletData.
	/// </summary>
	IEnumerator InitializeBattleBullet(int nCount)
	{
		for (int i = 0; i < nCount; i++)
		{
			GameObject bullet =  Instantiate( m_prePlayerBullets[SingletonSystem<GameData>.Instance.BattleFriend.RoleLV - 1]) as GameObject;
			
			bullet.transform.parent = transform;
			
			bullet.SendMessage("SetMaterial" , m_matBattleFriend);
			
			bullet.SetActive(false);
			
			m_BattleBullets.Enqueue(bullet);
		}
		yield return null;
	}

	/// <summary>
	/// Uses m_nBattleFriendMaxLv, set by BattleFriendBulletData.
	/// </summary>
	IEnumerator InitializeBattleMaxBullet(int nCount)
	{
		for (int i = 0; i < nCount; i++)
		{
			GameObject bullet =  Instantiate( m_prePlayerBullets[m_nBattleFriendMaxLv - 1]) as GameObject;
			
			bullet.transform.parent = transform;
			
			bullet.SendMessage("SetMaterial" , m_matBattleFriend);
			
			bullet.SetActive(false);
			
			m_BattleMaxBullets.Enqueue(bullet);
		}
		yield return null;
	}

	/// <summary>
	/// Only instantiates, parents, deactivates and queues; no material or damage is applied, and
	/// placement happens at dequeue time.
	/// </summary>
	IEnumerator InitializeEnemyBullet(Queue<GameObject> queueBullet, GameObject preBullet ,int nCount)
	{
		for (int i = 0; i < nCount; i++)
		{
			GameObject bullet = Instantiate( preBullet ) as GameObject;
			
			bullet.transform.parent = transform;
			
			bullet.SetActive(false);
			
			queueBullet.Enqueue(bullet);
		}
		yield return null;
	}

	/// <summary>
	/// Runs after Awake, so m_traCache is already set when the container is parented to it.
	/// </summary>
	void Start()
	{
		InitBossSkill();
	}

	/// <summary>
	/// Until this runs m_traBossSkill is null, and boss-skill dequeues would put their bullets at
	/// the scene root.
	/// </summary>
	void InitBossSkill()
	{
		GameObject go = Instantiate(m_preBossSkill) as GameObject;
		m_traBossSkill = go.transform;
		m_traBossSkill.parent = m_traCache;
	}

	public Transform GetTransform()
	{
		return m_traCache;
	}

	public Transform GetBossSkillTransform()
	{
		return m_traBossSkill;
	}

	/// <summary>
	/// Returns the live list itself, so changes made by the caller change this record.
	/// </summary>
	public List<GameObject> GetEnemyBullets()
	{
		return m_listEnemyBullets;
	}

	public void EnemyBulletsAdd(GameObject bullet)
	{
		m_listEnemyBullets.Add(bullet);
	}

	/// <summary>
	/// List.Remove takes out only the first match and does nothing if the object is absent.
	/// </summary>
	public void EnemyBulletsRemove(GameObject bullet)
	{
		m_listEnemyBullets.Remove(bullet);
	}

	public void SetBossLv(int nLv)
	{
		m_nBossLv = nLv;
	}

	/// <summary>
	/// Returns m_matBoss[m_nBossLv] without subtracting one: with the default level 1 it is the
	/// second material, and SetBossLv(0) picks the first.
	/// </summary>
	public Material GetBossBulleMaterial()
	{
		return m_matBoss[m_nBossLv];
	}

	/// <summary>
	/// RoleID 1 maps to m_matMissile[0]; this needs an assist friend, and IDs above 6 exceed the
	/// default six-entry array.
	/// </summary>
	public Material GetMissileBulletMaterial()
	{
		return m_matMissile[SingletonSystem<GameData>.Instance.AssistFriend.RoleID - 1];
	}

	/// <summary>
	/// Reuses a queued bullet when there is one; otherwise builds one from the current level's
	/// prefab and only then applies size and m_matCur, so a reused bullet keeps the scale and
	/// material it already had. Position, damage and speed are set in both cases before Init.
	/// </summary>
	public PlayerBullet PlayerBulletDequeue(Vector3 v3InitPoint , float speed , Vector3 size)
	{
		GameObject bullet;
		
		if(m_playerBullets.Count > 0)
		{
			bullet = m_playerBullets.Dequeue();
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_prePlayerBullets[m_nAttackLv - 1]) as GameObject;
			bullet.transform.parent = transform;
			bullet.transform.localScale = size;
			bullet.SendMessage("SetMaterial" , m_matCur);
		}
		
		bullet.transform.position = v3InitPoint;
		
		m_pb = bullet.GetComponent<PlayerBullet>();

		m_pb.SetDamage(m_nDamage);
		m_pb.m_speed = speed;
		m_pb.Init();
		
		return m_pb;
	}

	/// <summary>
	/// Fires at initPoint's world position with m_nMaxDamage and the max flag set before Init;
	/// there is no size argument, so new instances keep the prefab scale.
	/// </summary>
	public PlayerBullet PlayerMaxBulletDequeue(Transform initPoint , float speed)
	{
		GameObject bullet;
		
		if(m_playerMaxBullets.Count > 0)
		{
			bullet = m_playerMaxBullets.Dequeue();
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_prePlayerBullets[m_nMaxLv - 1]) as GameObject;
			bullet.transform.parent = transform;
			
			bullet.SendMessage("SetMaterial" , m_matCur);
		}
		
		bullet.transform.position = initPoint.position;
		
		m_pb = bullet.GetComponent<PlayerBullet>();
		
		m_pb.SetDamage(m_nMaxDamage);
		m_pb.IsMax();
		m_pb.m_speed = speed;
		m_pb.Init();
		
		return m_pb;
	}

	/// <summary>
	/// Battle-friend counterpart of PlayerBulletDequeue: m_nBattleFriendDamage and the
	/// battle-friend flag always, size and m_matBattleFriend only for newly built instances.
	/// </summary>
	public PlayerBullet BattleBulletDequeue(Vector3 v3InitPoint , float speed,Vector3 size)
	{
		GameObject bullet;
		
		if(m_BattleBullets.Count > 0)
		{
			bullet = m_BattleBullets.Dequeue();
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_prePlayerBullets[SingletonSystem<GameData>.Instance.BattleFriend.RoleLV - 1]) as GameObject;
			bullet.transform.parent = transform;
			bullet.transform.localScale = size;
			bullet.SendMessage("SetMaterial" , m_matBattleFriend);
		}
		
		bullet.transform.position = v3InitPoint;
		
		m_pb = bullet.GetComponent<PlayerBullet>();
		
		m_pb.SetDamage(m_nBattleFriendDamage);
		m_pb.IsBattleFriend();
		m_pb.m_speed = speed;
		m_pb.Init();
		
		return m_pb;
	}

	/// <summary>
	/// Sets both flags, battle friend and max, with m_nBattleFriendMaxDamage.
	/// </summary>
	public PlayerBullet BattleMaxBulletDequeue(Transform initPoint , float speed)
	{
		GameObject bullet;
		
		if(m_BattleMaxBullets.Count > 0)
		{
			bullet = m_BattleMaxBullets.Dequeue();
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_prePlayerBullets[m_nBattleFriendMaxLv - 1]) as GameObject;
			bullet.transform.parent = transform;
			
			bullet.SendMessage("SetMaterial" , m_matBattleFriend);
		}
		
		bullet.transform.position = initPoint.position;
		
		m_pb = bullet.GetComponent<PlayerBullet>();
		
		m_pb.SetDamage(m_nBattleFriendMaxDamage);
		m_pb.IsBattleFriend();
		m_pb.IsMax();
		m_pb.m_speed = speed;
		m_pb.Init();
		
		return m_pb;
	}

	/// <summary>
	/// Sets the player level, reads the role's highest level from the ROLE_SETTING row for nID and
	/// looks up attack at both levels, e.g. level 3 and highest 8 give m_nDamage =
	/// GetRoleLVATK(nID, 3) and m_nMaxDamage = GetRoleLVATK(nID, 8). In the switch, 4 maps to
	/// Master and 5 to Inventor, and any other ID keeps the previous set.
	/// </summary>
	public void PlayerBulletData(int nID , int nLevel)
	{
		int nOldID = nID;
		m_nAttackLv = nLevel;
		
		m_nMaxLv = ConstDataHelp.Get<ROLE_SETTING>(20, nID).n_HIGH_LV;
		
		m_nDamage = ConstDataHelp.GetRoleLVATK(nID, m_nAttackLv);
		
		m_nMaxDamage = ConstDataHelp.GetRoleLVATK(nID , m_nMaxLv);
		
		switch(nOldID)
		{
		case 1:		m_matCur = m_matWarriors;		break;
		case 2:		m_matCur = m_matPrincess;		break;
		case 3:		m_matCur = m_matPrince;			break;
		case 4:		m_matCur = m_matMaster;   		break;
		case 5:		m_matCur = m_matInventor;		break;
		case 6:		m_matCur = m_matMermaid;		break;
		default:							break;
		}
	}

	/// <summary>
	/// Needs a non-null BattleFriend; fills the battle-friend level, damage and material fields the
	/// way PlayerBulletData fills the player's, with the same ID-to-material mapping.
	/// </summary>
	public void BattleFriendBulletData()
	{
		int nroleID = SingletonSystem<GameData>.Instance.BattleFriend.RoleID;
		
		ROLE_SETTING roleSetting = ConstDataHelp.Get<ROLE_SETTING>(20, nroleID);

		m_nBattleFriendMaxLv = roleSetting.n_HIGH_LV;
		
		m_nBattleFriendDamage = ConstDataHelp.GetRoleLVATK(nroleID , SingletonSystem<GameData>.Instance.BattleFriend.RoleLV);
		
		m_nBattleFriendMaxDamage = ConstDataHelp.GetRoleLVATK(nroleID , m_nBattleFriendMaxLv);
		
		switch(nroleID)
		{
		case 1:		m_matBattleFriend = m_matWarriors;		break;
		case 2:		m_matBattleFriend = m_matPrincess;		break;
		case 3:		m_matBattleFriend = m_matPrince;		break;
		case 4:		m_matBattleFriend = m_matMaster;   		break;
		case 5:		m_matBattleFriend = m_matInventor;		break;
		case 6:		m_matBattleFriend = m_matMermaid;	    break;
		default:										break;
		}
	}

	/// <summary>
	/// Damage is sent only when a new instance is built, as ten times m_nDamage at that moment (25
	/// gives 250); a reused instance gets no new SetDamage here, while its position is set in both
	/// cases.
	/// </summary>
	public GameObject ButterflyBulletDequeue(Vector3 initPoint)
	{
		// 子弹配置池
		GameObject bullet;

		if(m_butterflyBullet.Count > 0)
		{
			bullet = m_butterflyBullet.Dequeue();
		
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_preButterflyBullet) as GameObject;

			bullet.transform.parent = m_traCache;

			bullet.SendMessage("SetDamage" , m_nDamage * 10);
		}
		
		bullet.transform.position = initPoint;

		return bullet;
	}

	/// <summary>
	/// As with the butterfly dequeue, damage is sent only on creation: (m_nDamage + assist damage)
	/// × 5, so 40 and 20 give 300.
	/// </summary>
	public GameObject MissileBulletDequeue(Vector3 initPoint)
	{
		// 子弹配置池
		GameObject bullet;
		
		if(m_missileBullets.Count > 0)
		{
			bullet = m_missileBullets.Dequeue();
			
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_preMissileBullet) as GameObject;
			
			bullet.transform.parent = m_traCache;
			
			int nDamage = (m_nDamage + GetAssistFriendDamage()) * 5;

			bullet.SendMessage("SetDamage" , nDamage);
		}
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	/// <summary>
	/// Computes the assist friend's attack on first use and caches it; 0 means not yet computed, so
	/// a looked-up value of 0 is fetched again on every call. Requires an assist friend.
	/// </summary>
	int GetAssistFriendDamage()
	{
		if(m_nAssistorDamage == 0)
		{
			int nAssistFriendID = SingletonSystem<GameData>.Instance.AssistFriend.RoleID;
			
			int nAssistFriendLv = SingletonSystem<GameData>.Instance.AssistFriend.RoleLV;
			
			// 助手玩家伤害
			m_nAssistorDamage = ConstDataHelp.GetRoleLVATK(nAssistFriendID , nAssistFriendLv);	
		}
		
		return m_nAssistorDamage;
	}

	/// <summary>
	/// Returns nothing; the bullet is configured in place. bIsMe chooses player or battle-friend
	/// damage and bIsMax the max or normal value; a random factor from 0.2 to 0.5 scales it and the
	/// result rounds up, e.g. 100 × 0.33 gives 33 and 7 × 0.2 = 1.4 gives 2.
	/// </summary>
	public void SparkBulletDequeue(Vector3 initPoint ,bool bLeft ,bool bIsMe ,bool bIsMax)
	{
		// 子弹配置池
		GameObject bullet;
		
		if(m_sparkBullet.Count > 0)
		{
			bullet = m_sparkBullet.Dequeue();
			
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_preSparkBullet) as GameObject;
			
			bullet.transform.parent = m_traCache;
		}
		
		bullet.transform.position = initPoint;

		SparkBullet sb = bullet.GetComponent<SparkBullet>();
		
		float fDamage = 0;
		float speed = Random.Range(0.2f , 0.5f);

		if(bIsMe)
		{
			if(bIsMax)
			{
				fDamage = m_nMaxDamage;
			}
			else				
			{
				fDamage = m_nDamage;			
			}
		}
		else
		{
			if(bIsMax)
			{
                fDamage = m_nBattleFriendMaxDamage;
            }
			else				
			{
				fDamage = m_nBattleFriendDamage;
			}
		}
		sb.SetDamage(Mathf.CeilToInt(fDamage * speed));
		sb.Direction(bLeft);
		sb.Init();
	}

	/// <summary>
	/// Position is set before the parent; assigning Transform.parent keeps world position, so the
	/// bullet stays at initPoint under traParent, and LightningBulletEnqueue moves it back. Damage
	/// is half the sum of player and battle-friend damage rounded up: 30 and 25 give 28, and
	/// without a battle friend it is half the player's.
	/// </summary>
	public GameObject LightningBulletDequeue(Vector3 initPoint , Transform traParent)
	{
		// 子弹配置池
		GameObject bullet;
		
		if(m_lightningBullet.Count > 0)
		{
			bullet = m_lightningBullet.Dequeue();
			
			bullet.SetActive(true);
		}
		else
		{
			bullet = Instantiate(m_preLightningBullet) as GameObject;
		}
		
		bullet.transform.position = initPoint;
	
		bullet.transform.parent = traParent;
		
		LightningBullet lb = bullet.GetComponent<LightningBullet>();
		
		int nDamage = Mathf.CeilToInt((m_nDamage + m_nBattleFriendDamage) * 0.5f);
		
		lb.SetDamage(nDamage);
		
		lb.Init();
		
		return bullet;
	}

	/// <summary>
	/// Shared by every enemy dequeue: takes a pooled instance or instantiates one and records it in
	/// m_listEnemyBullets. It sets no parent or position; each caller does, and a new instance sits
	/// at the scene root until then.
	/// </summary>
	GameObject EnemyBulletDequeue(Queue<GameObject> queueEnemyBullet , GameObject preEnemyBullet)
	{
		GameObject go;
		
		if(queueEnemyBullet.Count > 0)
		{
			go = queueEnemyBullet.Dequeue();
			
			go.SetActive(true);
		}
		else
		{
			go = Instantiate(preEnemyBullet) as GameObject;
		}
		
		EnemyBulletsAdd(go);
		
		return go;
	}


	/// <summary>
	/// Parent is set before localScale so the doubling is relative to the boss-skill container.
	/// </summary>
	public GameObject BossBulletDequeue(Vector3 initPoint)
	{
		GameObject go = EnemyBulletDequeue(m_bossBullets , m_preBossBullet);
		go.transform.parent = m_traBossSkill;
		go.transform.localScale = new Vector3(2 , 2 , 2);
		go.transform.position = initPoint;
		
		return go;
	}

	public GameObject MonsterBulletDequeue(Vector3 initPoint)
	{
		GameObject go = EnemyBulletDequeue(m_monsterBullets , m_preMonsterBullet);

		go.transform.parent = m_traCache;
		// Set after parenting, so the 1.2 scale is relative to this object.
		go.transform.localScale = Vector3.one * 1.2f;
		go.transform.position = initPoint;
		
		return go;
	}

    public GameObject BossPhysicsBulletDequeue(Vector3 initPoint)
    {
        GameObject go = EnemyBulletDequeue(m_bossPhysicsBullets, m_preBossPhysicsBullet);
        go.transform.parent = m_traBossSkill;
        go.transform.position = initPoint;

        return go;
    }

	public GameObject BubbleBulletDequeue(Vector3 initPoint)
	{
		GameObject go = EnemyBulletDequeue(m_bubbleBullets , m_preBubbleBullet);
		go.transform.parent = m_traBossSkill;
		go.transform.position = initPoint;
		
		return go;
	}

	public GameObject BossLaserDequeue(Vector3 InitPoint)
	{
		GameObject go = EnemyBulletDequeue(m_bossLasers , m_preBossLaser);
		go.transform.parent = m_traBossSkill;
		go.transform.position = InitPoint;
		return go;
	}

	/// <summary>
	/// Only x comes from InitPoint; y and z keep the object's current world position, which for a
	/// new instance is where the prefab put it and for a reused one where it last was. E.g.
	/// InitPoint (3, 5, 0) and current (0, -2, 1) give (3, -2, 1).
	/// </summary>
	public GameObject BigLaserDequeue(Vector3 InitPoint)
	{
		GameObject go = EnemyBulletDequeue(m_bigLasers , m_preBigLaser);
		
		go.transform.parent = m_traBossSkill;
		
		Vector3 localPoint = go.transform.position;
		
		localPoint.x = InitPoint.x;
		
		go.transform.position = localPoint;

		return go;
	}

	/// <summary>
	/// Scale is set after parenting, so size is relative to the boss-skill container.
	/// </summary>
	public GameObject BossArcBulletDequeue(Vector3 initPoint , Vector3 size)
	{
		GameObject bullet = EnemyBulletDequeue(m_bossArcBullet , m_preBossArcBullet);
		
		bullet.transform.parent = m_traBossSkill;
		
		bullet.transform.position = initPoint;

		bullet.transform.localScale = size;
		
		return bullet;
	}

	/// <summary>
	/// This and the following enemy dequeues parent to this object rather than the boss-skill
	/// container, then place the bullet at initPoint.
	/// </summary>
	public GameObject TriangleLightningBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_triangleLightningBullet , m_preTriangleLightningBullet);

		bullet.transform.parent = m_traCache;

		bullet.transform.position = initPoint;

		return bullet;
	}

	public GameObject DiffusionLightBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_diffusionLightBullet , m_preDiffusionLightBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;

		return bullet;
	}

	public GameObject FireworkBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_fireworksBulletBullet , m_preFireworksBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;

		return bullet;
	}

	public GameObject FrogBubbleBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_frogBubbleBullet , m_preFrogBubbleBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;

		return bullet;
	}

	public GameObject CardBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_cardBullet , m_preCardBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;

		return bullet;
	}

	public GameObject GasBeadBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_gasBeadBullet , m_preGasBeadBullet);
		
        bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject FireWhirlBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_fireWhirlBullet , m_preFireWhirlBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject EllipseBossBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_ellipseBossBullet , m_preEllipseBossBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject SmallBeamCannonBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_smallBeamCannoBullet , m_preSmallBeamCannonBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject LongBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_longBullets , m_preLongBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject BengBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_bengBullets , m_preBengBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject EllipseBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_ellipseBullets , m_preEllipseBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject LotusBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_lotusBullets , m_preLotusBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject PlumBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_plumBullet , m_prePlumBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject RowBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_rowBullet , m_preRowBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject HelixBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_helixBullet , m_preHelixBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject ScatterBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_scatterBullet , m_preScatterBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject CircleBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_circleBullet , m_preCircleBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}

	public GameObject RotateBulletDequeue(Vector3 initPoint)
	{
		GameObject bullet = EnemyBulletDequeue(m_rotateBullet , m_preRotateBullet);
		
		bullet.transform.parent = m_traCache;
		
		bullet.transform.position = initPoint;
		
		return bullet;
	}
	
	/// <summary>
	/// Enqueue methods only store the object: they neither deactivate nor reset it, and the dequeue
	/// side re-activates it. Enqueueing the same object twice would hand it out twice.
	/// </summary>
	public void PlayerBulletEnqueue(GameObject bullet)
	{
		m_playerBullets.Enqueue(bullet);
	}

	public void PlayerMaxBulletEnqueue(GameObject bullet)
	{
		m_playerMaxBullets.Enqueue(bullet);
	}

	public void BattleFriendBulletEnqueue(GameObject bullet)
	{
		m_BattleBullets.Enqueue(bullet);
	}

	public void BattleFriendMaxBulletEnqueue(GameObject bullet)
	{
		m_BattleMaxBullets.Enqueue(bullet);
	}

	public void ButterflyBulletEnqueue(GameObject bullet)
	{
		m_butterflyBullet.Enqueue(bullet);
	}

	public void MissileBulletEnqueue(GameObject bullet)
	{
		m_missileBullets.Enqueue(bullet);
	}

	public void SparkBulletEnqueue(GameObject bullet)
	{
		m_sparkBullet.Enqueue(bullet);
	}

	/// <summary>
	/// The only enqueue that reparents, undoing the traParent set by LightningBulletDequeue.
	/// </summary>
	public void LightningBulletEnqueue(GameObject bullet)
	{
		bullet.transform.parent = m_traCache;
		
		m_lightningBullet.Enqueue(bullet);
	}

	/// <summary>
	/// Enemy enqueues leave the object in m_listEnemyBullets; EnemyBulletsRemove has to be called
	/// separately.
	/// </summary>
	public void MonsterBulletEnqueue(GameObject bullet)
	{
		m_monsterBullets.Enqueue(bullet);
	}

	public void BossBulletEnqueue(GameObject bullet)
	{
		m_bossBullets.Enqueue(bullet);
	}

    public void BossPhysicsBulletEnqueue(GameObject bullet)
    {
        m_bossPhysicsBullets.Enqueue(bullet);
    }

	public void BubbleBulletEnqueue(GameObject bullet)
	{
		m_bubbleBullets.Enqueue(bullet);
	}

	public void BossLaserEnqueue(GameObject laser)
	{
		m_bossLasers.Enqueue(laser);
	}

	public void BigLaserEnqueue(GameObject laser)
	{
		m_bigLasers.Enqueue(laser);
	}

	public void BossArcBulletEnqueue(GameObject arc)
	{
		m_bossArcBullet.Enqueue(arc);
	}

	public void TriangleLightningBulletEnqueue(GameObject bullet)
	{
		m_triangleLightningBullet.Enqueue(bullet);
	}

	public void DiffusionLightBulletEnqueue(GameObject bullet)
	{
		m_diffusionLightBullet.Enqueue(bullet);
	}

	public void FireWorksBulletEnqueue(GameObject bullet)
	{
		m_fireworksBulletBullet.Enqueue(bullet);
	}

	public void FrogBubbleEnqueue(GameObject bullet)
	{
		m_frogBubbleBullet.Enqueue(bullet);
	}

	public void CardBulletEnqueue(GameObject bullet)
	{
		m_cardBullet.Enqueue(bullet);
	}

	public void GasBeadBulletEnqueue(GameObject bullet)
	{
		m_gasBeadBullet.Enqueue(bullet);
	}

	public void FireWhirlBulletEnqueue(GameObject bullet)
	{
		m_fireWhirlBullet.Enqueue(bullet);
	}

	public void EllipseBossBulletEnqueue(GameObject bullet)
	{
		m_ellipseBossBullet.Enqueue(bullet);
	}

	public void SmallBeamCannonBulletEnqueue(GameObject bullet)
	{
		m_smallBeamCannoBullet.Enqueue(bullet);
	}

	public void LongBulletEnqueue(GameObject bullet)
	{
		m_longBullets.Enqueue(bullet);
	}

	public void BengBulletEnqueue(GameObject bullet)
	{
		m_bengBullets.Enqueue(bullet);
	}

	public void EllipseBulletEnqueue(GameObject bullet)
	{
		m_ellipseBullets.Enqueue(bullet);
	}

	public void LotusBulletEnqueue(GameObject bullet)
	{
		m_lotusBullets.Enqueue(bullet);
	}

	public void PlumBulletEnqueue(GameObject bullet)
	{
		m_plumBullet.Enqueue(bullet);
	}

	public void RowBulletEnqueue(GameObject bullet)
	{
		m_rowBullet.Enqueue(bullet);
	}

	public void HelixBulletEnqueue(GameObject bullet)
	{
		m_helixBullet.Enqueue(bullet);
	}

	public void ScatterBulletEnqueue(GameObject bullet)
	{
		m_scatterBullet.Enqueue(bullet);
	}

	public void CircleBulletEnqueue(GameObject bullet)
	{
		m_circleBullet.Enqueue(bullet);
	}

	public void RotateBulletEnqueue(GameObject bullet)
	{
		m_rotateBullet.Enqueue(bullet);
	}
	
	/// <summary>
	/// Recomputes level, damage and materials for roleSetting.n_ID, then ClearBullet removes the
	/// existing player bullets so later ones are built from the new level's prefab.
	/// </summary>
	public void UpPlayerBullet(ROLE_SETTING roleSetting , int level)
	{
		PlayerBulletData(roleSetting.n_ID , level);
		
		m_nAttackLv	= level;
		
		ClearBullet();

	}

	/// <summary>
	/// Destroys each PlayerBullet returned by GetComponentsInChildren on this object and empties
	/// the player queue, so the next PlayerBulletDequeue instantiates afresh.
	/// </summary>
	public void ClearBullet()
	{
		PlayerBullet[] arrpb = GetComponentsInChildren<PlayerBullet>();

		for (int i = 0; i < arrpb.Length; i++) 
		{
			Destroy(arrpb[i].gameObject);
		}

		m_playerBullets.Clear();
	}

	// 暂时未使用功能
	public void UpPlayerBulletInPlayScene(int nAttackLv)
	{
	}
}
