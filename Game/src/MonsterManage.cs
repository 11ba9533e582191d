/*
 * Keeps one recycle pool per prefab, created on first use and keyed by the prefab component, and
 * tracks what is on the field in three lists: targetable monster transforms, monster AI scripts
 * and steel monsters. The per-kind Dequeue and Enqueue wrappers only pick the prefab.
 * MonsterDequeue adds a monster to both monster lists before its Init, while MonsterEnqueue
 * removes it only from the targetable list, so m_listMonsters keeps it until
 * AllMonsterInSceneRemove is called. Awake must run before anything else, since it caches the
 * transform, the waypoint array and the material table that the other methods read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 怪物管理器：每种怪一个对象池，并管理场上的怪、血条、编号、路径点与怪物材质。
/// A Dequeue takes an inactive object from the kind's pool (or instantiates the prefab), activates
/// it under this object, registers it and runs its Init; an Enqueue deactivates it, puts it back
/// under this object and keeps it for the next Dequeue.
/// </summary>
public class MonsterManage : MonoBehaviour
{
	#region 预设
	public AdventureFrogMonsterAI m_preAdventureFrogMonster;	// 冒险蛙
	public BigDuckMonsterAI m_preBigDuckMonster;		// 大鸭
	public BombMonsterAI m_preBombMonster;			// 炸弹怪
	public BounsMonsterAI m_preBounsMonster;			// 奖励怪
	public BubbleFrogMonsterAI m_preBubbleFrogMonster;	// 泡泡蛙
	public CapMonsterAI m_preCapMonster;				// 帽子怪
	public ComaTurtleMonsterAI m_preComaTurtleMonster;	// 昏迷龟
	public GushMonsterAI m_preCrossGushMonster;		// 交叉喷泉
	public DrumMonsterAI m_preDrumMonster;			// 鼓
	public DuckMonsterAI m_preDuckMonster;			// 鸭子
	public ElectricMonsterAI m_preElectricMonster;	// 电怪
	public ExpMonsterAI m_preExpMonster;				// 经验方块
	public FatDuckMonsterAI m_preFatDuckMonster;		// 肥鸭
	public FishMonsterAI m_preFishMonster;			// 鱼
	public FlyingFishMonsterAI m_preFlyingFishMonster;	// 飞鱼
	public GasBeadMonsterAI m_preGasBeadMonster;		// 气泡
	public GreenDuckMonsterAI m_preGreenDuckMonster;	// 绿鸭
	public GreenFrogMonsterAI m_preGreenFrogMonster;	// 绿蛙
	public GreenTurtleMonsterAI m_preGreenTurtleMonster;	// 绿龟
	public GushMonsterAI m_preGushMonster;			// 喷泉
	public IceBallMonsterAI m_preIceBallMonster;		// 冰球
	public IceColumnMonsterAI m_preIceColumnMonster;	// 冰柱
	public ImpedeMonsterAI m_preImpedeMonster;		// 阻挡怪
	public InkfishMonsterAI m_preInkfishMonster;		// 墨鱼
	public LuckyMonsterAI m_preLuckyMonster;			// 幸运怪
	public MagicMonsterAI m_preMagicMonster;			// 魔法怪
	public MagnetFrogMonsterAI m_preMagnetFrogMonster;	// 磁铁蛙
	public MineMonsterAI m_preMineMonster;			// 水雷
	public NinjaFrogMonsterAI m_preNinjaFrogMonster;	// 忍者蛙
	public NinjaWoodMonsterAI m_preNinjaWoodMonster;	// 忍者木头
	public OrangeFrogMonsterAI m_preOrangeFrogMonster;	// 橙蛙
	public PufferMonsterAI m_prePufferMonster;		// 河豚
	public RayFishMonsterAI m_preRayFishMonster;		// 魟鱼
	public RedFrogMonsterAI m_preRedFrogMonster;		// 红蛙
	public RedTurtleMonsterAI m_preRedTurtleMonster;	// 红龟
	public ShellMonsterAI m_preShellMonster;			// 贝壳
	public WaterDropMonsterAI m_preWaterDropMonster;	// 水滴
	public SteelMonsterAI m_preSteelMonster;		// 钢铁怪人
	public MonsterHp m_preHp;						// 血条
	public MonsterNum m_preMonsterNum;				// 怪物编号
	public NormalBombExplosion m_preNormalBombExplosion;	// 炸弹爆炸
	#endregion

	public Transform m_traWayPoints;				// 路径点的父物件，子物件依序为 0、1、2…号路径点
	public Material[] m_matMonsters;				// 怪物材质，按名称取用
	public int m_nDropOutHpPercent = 10;			// 经验方块被打掉时掉血瓶的几率(%)

	/// <summary>
	/// Holds transforms. MonstersRmove and MonsterEnqueue take entries out, and steel monsters are
	/// never added.
	/// </summary>
	public List<Transform> m_curMonsters = new List<Transform>();		// 场上可被瞄准的怪

	/// <summary>
	/// Random.Range with ints excludes the maximum, so GetWayPoint draws from 0 to 24.
	/// </summary>
	private const int START_POINT_COUNT = 25;		// 0~24 为上方的起点

	private Transform m_traCache;
	/// <summary>
	/// Set only by BossAdd; GetBoss filters out a destroyed or inactive boss.
	/// </summary>
	private GameObject m_objBoss;
	private Transform[] m_traPoints;
	/// <summary>
	/// Filled by MonsterDequeue and emptied only by AllMonsterInSceneRemove.
	/// </summary>
	private List<BaseMonsterAI> m_listMonsters = new List<BaseMonsterAI>();		// 场上的怪
	private List<SteelMonsterAI> m_listSteels = new List<SteelMonsterAI>();		// 场上的钢铁怪人
	/// <summary>
	/// Keyed by the prefab component itself, so each serialized prefab field gets its own pool the
	/// first time Dequeue sees it.
	/// </summary>
	private Dictionary<Component, GameObjectRecyclePool> m_dicPools = new Dictionary<Component, GameObjectRecyclePool>();
	private GameObjectRecyclePool m_poolNormalBomb = new GameObjectRecyclePool();
	private GameObjectRecyclePool m_poolNetting = new GameObjectRecyclePool();
	/// <summary>
	/// Filled in Awake from m_matMonsters by material name. When two materials share a name, the
	/// later one wins, and every array entry must be assigned because its name is read.
	/// </summary>
	private Dictionary<string, Material> m_dicMaterials = new Dictionary<string, Material>();

	void Awake()
	{
		m_traCache = transform;
		// 第 0 个是父物件自己
		Transform[] traAll = m_traWayPoints.GetComponentsInChildren<Transform>(true);
		m_traPoints = new Transform[traAll.Length - 1];
		// Skips source index 0, the root, and copies the remaining Length - 1 transforms in
		// hierarchy order.
		System.Array.Copy(traAll, 1, m_traPoints, 0, m_traPoints.Length);
		foreach (Material mat in m_matMonsters)
		{
			m_dicMaterials[mat.name] = mat;
		}
	}

	/// <summary>
	/// Fills the hp-bar and number pools before play, one pool per frame.
	/// </summary>
	public IEnumerator InitializeMonsters()
	{
		// Each inner coroutine ends with a one-frame wait, and yield return StartCoroutine makes
		// this coroutine wait for it, so the hp pool is full before the number pool starts.
		yield return StartCoroutine(InitializePool(m_preHp, GameDefine.InitializeObjNum));
		yield return StartCoroutine(InitializePool(m_preMonsterNum, GameDefine.InitializeObjNum));
	}

	IEnumerator InitializePool(Component pre, int nCount)
	{
		// All objects are taken out before any is put back. Interleaving the two steps would hand
		// the same object back each time instead of creating nCount instances.
		GameObject[] objs = new GameObject[nCount];
		for (int i = 0; i < nCount; i++)
		{
			// Dequeue also creates the prefab's entry in m_dicPools on the first call, and the
			// Enqueue below relies on that entry.
			objs[i] = Dequeue(pre);
		}
		for (int i = 0; i < nCount; i++)
		{
			Enqueue(pre, objs[i]);
		}
		yield return null;
	}

	#region 对象池
	// 从预设的池里取出一个启用的对象，池空时生成新的
	private GameObject Dequeue(Component pre)
	{
		GameObjectRecyclePool pool;
		// The pool is created lazily on the first request for a prefab, so no pool exists for a
		// prefab that was never dequeued.
		if (!m_dicPools.TryGetValue(pre, out pool))
		{
			pool = new GameObjectRecyclePool(pre.gameObject);
			m_dicPools.Add(pre, pool);
		}
		GameObject obj = pool.Get(m_traCache);
		// Whatever Get returned is parented under this object and activated here, so every caller
		// of Dequeue gets an active object under this manager.
		obj.transform.parent = m_traCache;
		obj.SetActive(true);
		return obj;
	}

	// 停用并放回预设的池
	private void Enqueue(Component pre, GameObject obj)
	{
		// Re-parenting first pulls back objects that were attached elsewhere, such as a number
		// placed under a monster.
		obj.transform.parent = m_traCache;
		// The indexer throws KeyNotFoundException for a prefab that never went through Dequeue, so
		// an object may only come back to the prefab it was taken from.
		m_dicPools[pre].Recycle(obj);
	}

	private BaseMonsterAI MonsterDequeue(BaseMonsterAI pre, Hashtable hashData)
	{
		GameObject objMonster = Dequeue(pre);
		BaseMonsterAI bma = objMonster.GetComponent<BaseMonsterAI>();
		// Registered in both lists before Init runs, so the monster is already listed while it
		// initializes.
		m_curMonsters.Add(objMonster.transform);
		m_listMonsters.Add(bma);
		bma.Init(hashData);
		return bma;
	}

	private void MonsterEnqueue(BaseMonsterAI pre, GameObject objMonster)
	{
		// Removing a transform that is not in the list does nothing, so this may safely follow
		// MonstersRmove.
		m_curMonsters.Remove(objMonster.transform);
		Enqueue(pre, objMonster);
	}
	#endregion

	#region 怪物
	/// <summary>
	/// Each kind pairs one Dequeue with one Enqueue on the same prefab field. CrossGush and Gush
	/// are both GushMonsterAI but use separate prefabs and therefore separate pools, and the lucky
	/// pair drops "Monster" from its names.
	/// </summary>
	public BaseMonsterAI AdventureFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preAdventureFrogMonster, hashData); }
	public void AdventureFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preAdventureFrogMonster, objMonster); }
	public BaseMonsterAI BigDuckMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preBigDuckMonster, hashData); }
	public void BigDuckMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preBigDuckMonster, objMonster); }
	public BaseMonsterAI BombMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preBombMonster, hashData); }
	public void BombMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preBombMonster, objMonster); }
	public BaseMonsterAI BounsMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preBounsMonster, hashData); }
	public void BounsMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preBounsMonster, objMonster); }
	public BaseMonsterAI BubbleFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preBubbleFrogMonster, hashData); }
	public void BubbleFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preBubbleFrogMonster, objMonster); }
	public BaseMonsterAI CapMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preCapMonster, hashData); }
	public void CapMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preCapMonster, objMonster); }
	public BaseMonsterAI ComaTurtleMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preComaTurtleMonster, hashData); }
	public void ComaTurtleMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preComaTurtleMonster, objMonster); }
	public BaseMonsterAI CrossGushMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preCrossGushMonster, hashData); }
	public void CrossGushMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preCrossGushMonster, objMonster); }
	public BaseMonsterAI DrumMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preDrumMonster, hashData); }
	public void DrumMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preDrumMonster, objMonster); }
	public BaseMonsterAI DuckMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preDuckMonster, hashData); }
	public void DuckMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preDuckMonster, objMonster); }
	public BaseMonsterAI ElectricMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preElectricMonster, hashData); }
	public void ElectricMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preElectricMonster, objMonster); }
	public BaseMonsterAI ExpMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preExpMonster, hashData); }
	public void ExpMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preExpMonster, objMonster); }
	public BaseMonsterAI FatDuckMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preFatDuckMonster, hashData); }
	public void FatDuckMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preFatDuckMonster, objMonster); }
	public BaseMonsterAI FishMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preFishMonster, hashData); }
	public void FishMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preFishMonster, objMonster); }
	public BaseMonsterAI FlyingFishMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preFlyingFishMonster, hashData); }
	public void FlyingFishMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preFlyingFishMonster, objMonster); }
	public BaseMonsterAI GasBeadMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preGasBeadMonster, hashData); }
	public void GasBeadMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preGasBeadMonster, objMonster); }
	public BaseMonsterAI GreenDuckMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preGreenDuckMonster, hashData); }
	public void GreenDuckMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preGreenDuckMonster, objMonster); }
	public BaseMonsterAI GreenFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preGreenFrogMonster, hashData); }
	public void GreenFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preGreenFrogMonster, objMonster); }
	public BaseMonsterAI GreenTurtleMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preGreenTurtleMonster, hashData); }
	public void GreenTurtleMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preGreenTurtleMonster, objMonster); }
	public BaseMonsterAI GushMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preGushMonster, hashData); }
	public void GushMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preGushMonster, objMonster); }
	public BaseMonsterAI IceBallMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preIceBallMonster, hashData); }
	public void IceBallMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preIceBallMonster, objMonster); }
	public BaseMonsterAI IceColumnMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preIceColumnMonster, hashData); }
	public void IceColumnMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preIceColumnMonster, objMonster); }
	public BaseMonsterAI ImpedeMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preImpedeMonster, hashData); }
	public void ImpedeMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preImpedeMonster, objMonster); }
	public BaseMonsterAI InkfishMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preInkfishMonster, hashData); }
	public void InkfishMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preInkfishMonster, objMonster); }
	public BaseMonsterAI LuckyDequeue(Hashtable hashData) { return MonsterDequeue(m_preLuckyMonster, hashData); }
	public void LuckyEnqueue(GameObject objMonster) { MonsterEnqueue(m_preLuckyMonster, objMonster); }
	public BaseMonsterAI MagicMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preMagicMonster, hashData); }
	public void MagicMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preMagicMonster, objMonster); }
	public BaseMonsterAI MagnetFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preMagnetFrogMonster, hashData); }
	public void MagnetFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preMagnetFrogMonster, objMonster); }
	public BaseMonsterAI MineMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preMineMonster, hashData); }
	public void MineMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preMineMonster, objMonster); }
	public BaseMonsterAI NinjaFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preNinjaFrogMonster, hashData); }
	public void NinjaFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preNinjaFrogMonster, objMonster); }
	public BaseMonsterAI NinjaWoodMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preNinjaWoodMonster, hashData); }
	public void NinjaWoodMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preNinjaWoodMonster, objMonster); }
	public BaseMonsterAI OrangeFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preOrangeFrogMonster, hashData); }
	public void OrangeFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preOrangeFrogMonster, objMonster); }
	public BaseMonsterAI PufferMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_prePufferMonster, hashData); }
	public void PufferMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_prePufferMonster, objMonster); }
	public BaseMonsterAI RayFishMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preRayFishMonster, hashData); }
	public void RayFishMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preRayFishMonster, objMonster); }
	public BaseMonsterAI RedFrogMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preRedFrogMonster, hashData); }
	public void RedFrogMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preRedFrogMonster, objMonster); }
	public BaseMonsterAI RedTurtleMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preRedTurtleMonster, hashData); }
	public void RedTurtleMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preRedTurtleMonster, objMonster); }
	public BaseMonsterAI ShellMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preShellMonster, hashData); }
	public void ShellMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preShellMonster, objMonster); }
	public BaseMonsterAI WaterDropMonsterDequeue(Hashtable hashData) { return MonsterDequeue(m_preWaterDropMonster, hashData); }
	public void WaterDropMonsterEnqueue(GameObject objMonster) { MonsterEnqueue(m_preWaterDropMonster, objMonster); }

	public List<BaseMonsterAI> GetAllMonsterInScene()
	{
		// Returns the live list, not a copy. Removing from it, directly or through
		// AllMonsterInSceneRemove, while a caller runs foreach over it throws
		// InvalidOperationException.
		return m_listMonsters;
	}

	public void AllMonsterInSceneRemove(BaseMonsterAI bma)
	{
		m_listMonsters.Remove(bma);
	}

	// 怪物不再是可瞄准的目标
	public void MonstersRmove(Transform traMonster)
	{
		// Takes the monster out of targeting while it stays active and in m_listMonsters;
		// MonsterEnqueue later removes it again with no effect.
		m_curMonsters.Remove(traMonster);
	}

	public void BossAdd(GameObject objBoss)
	{
		// Only one boss is held, and a later call replaces the earlier one.
		m_objBoss = objBoss;
	}

	// 场上的Boss，没有时为 null
	public GameObject GetBoss()
	{
		// Unity's null check also catches a destroyed object, so a destroyed or deactivated boss
		// reads as no boss.
		return m_objBoss != null && m_objBoss.activeInHierarchy ? m_objBoss : null;
	}
	#endregion

	#region 钢铁怪人
	public SteelMonsterAI SteelMonsterDequeue(bool bLeft, float fSpeed, Vector3 position)
	{
		// Steel monsters use the same prefab-keyed pool as the others but are added to neither
		// m_curMonsters nor m_listMonsters.
		GameObject objSteel = Dequeue(m_preSteelMonster);
		// Placed before Init so that Init starts from the given position.
		objSteel.transform.position = position;
		SteelMonsterAI steel = objSteel.GetComponent<SteelMonsterAI>();
		m_listSteels.Add(steel);
		steel.Init(bLeft, fSpeed);
		return steel;
	}

	public void SteelMonsterEnqueue(GameObject objSteel)
	{
		// Does not touch m_listSteels; AllSteelInSceneRemove does that.
		Enqueue(m_preSteelMonster, objSteel);
	}

	public List<SteelMonsterAI> GetAllSteelInScene()
	{
		// This is the live list, as with GetAllMonsterInScene.
		return m_listSteels;
	}

	public void AllSteelInSceneRemove(SteelMonsterAI steel)
	{
		m_listSteels.Remove(steel);
	}
	#endregion

	#region 血条与编号
	public MonsterHp HpDequeue()
	{
		// The bar comes back active and parented under this object.
		return Dequeue(m_preHp).GetComponent<MonsterHp>();
	}

	public void HpEnqueue(GameObject objHp)
	{
		Enqueue(m_preHp, objHp);
	}

	// 出怪表里的怪（数据带 MonsterNum）头上显示它的编号，其余的怪没有编号，返回 null
	public GameObject MonsterNumDequeue(Hashtable hashData, Transform traMonster)
	{
		// Only the key is tested, so a MonsterNum key holding null passes here and fails the cast
		// below.
		if (!hashData.Contains("MonsterNum"))
		{
			return null;
		}
		GameObject objNum = Dequeue(m_preMonsterNum);
		// Parented to the monster at local zero, so the number sits on the monster's pivot and
		// follows it.
		objNum.transform.parent = traMonster;
		objNum.transform.localPosition = Vector3.zero;
		// The unboxing cast needs a boxed int; a long or a string under MonsterNum throws
		// InvalidCastException.
		objNum.GetComponent<MonsterNum>().Init((int)hashData["MonsterNum"]);
		return objNum;
	}

	public void MonsterNumEnqueue(GameObject objNum)
	{
		// Accepts the null that MonsterNumDequeue returns for unnumbered monsters, so callers can
		// pass its result back unchecked.
		if (objNum != null)
		{
			// Enqueue re-parents the number back under this object before pooling it.
			Enqueue(m_preMonsterNum, objNum);
		}
	}
	#endregion

	#region 炸弹与网
	public GameObject NormalBombExplosionDequeue(Vector3 position)
	{
		GameObject objExplosion = Dequeue(m_preNormalBombExplosion);
		objExplosion.transform.position = position;
		return objExplosion;
	}

	public void NormalBombExplosionEnqueue(GameObject objExplosion)
	{
		Enqueue(m_preNormalBombExplosion, objExplosion);
	}

	public void NormalBombEnqueue(GameObject objBomb)
	{
		objBomb.transform.parent = m_traCache;
		// Goes to its own pool rather than to m_dicPools, so it is not tied to a prefab field.
		m_poolNormalBomb.Recycle(objBomb);
	}

	public void NettingEnqueue(GameObject objNetting)
	{
		objNetting.transform.parent = m_traCache;
		m_poolNetting.Recycle(objNetting);
	}
	#endregion

	#region 路径
	public Transform GetParent()
	{
		// Null until Awake has run.
		return m_traCache;
	}

	/// <summary>
	/// A negative number picks a random start point; a number past the list gives the list's own
	/// position.
	/// </summary>
	public Vector3 GetWayPoint(int nNum)
	{
		if (nNum < 0)
		{
			// For example, with 30 waypoints, -1 becomes a random index from 0 to 24, all valid;
			// with only 20 waypoints, draws of 20 to 24 fall through to m_traWayPoints.position.
			nNum = Random.Range(0, START_POINT_COUNT);
		}
		return nNum < m_traPoints.Length ? m_traPoints[nNum].position : m_traWayPoints.position;
	}

	// 起点到终点，每次返回新的数组，调用者可以修改
	public Vector3[] GetPath(int nStartPoint, int nEndPoint)
	{
		// The path has two points only, start and end, each resolved by GetWayPoint, so a negative
		// start becomes a random top point.
		return new Vector3[] { GetWayPoint(nStartPoint), GetWayPoint(nEndPoint) };
	}
	#endregion

	// 按名称取怪物材质，例如 "Duck0"、"Cube1"、"Num7"；没有时为 null
	public Material GetMonsterMaterial(string strName)
	{
		Material mat;
		m_dicMaterials.TryGetValue(strName, out mat);
		return mat;
	}

	// 这次是否掉落血瓶
	public bool DropOutHp()
	{
		// Range(0, 100) gives 0 to 99, so with the default of 10 the test passes for 10 of 100
		// values. A setting of 0 never drops, and 100 or more always does.
		return Random.Range(0, 100) < m_nDropOutHpPercent;
	}
}
