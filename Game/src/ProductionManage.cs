/*
 * Runs the timed spawning of monsters, items and events for a level. The schedules come from
 * ProductionArray components built from prefabs. GetStartProductionArray must run first: it builds
 * the starting level's array at once and builds the event and infinity arrays later, in a
 * coroutine. InitProductionMonster picks a level's list, and StartProduction then starts the
 * ProductionMonster coroutine. That coroutine waits until a scaled clock reaches the next entry's
 * time, spawns every entry due at that time, and loops back through StartProduction until the list
 * runs out and the boss scene starts. Entries of head type 10 open an event scene and halt this
 * loop; event scenes run their own lists through callbacks and close with EventEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dravalix.MWKShareLib;

public class ProductionManage : MonoBehaviour 
{
	//出怪的單位
	public GameObject[] m_preProductionArrays;
	/// <summary>
	/// Prefabs for the event schedules; each is instantiated into the matching ProductionArray
	/// array below.
	/// </summary>
	public GameObject[] m_preFatDuckEventProductions;
	public GameObject[] m_preFlyingFishEventProductions;
	public GameObject m_preProductionInfinityArrays;
	public GameObject m_preTest;
	/// <summary>
	/// Filled per slot as prefabs are instantiated, indexed by level minus one; a slot stays null
	/// until its level is loaded.
	/// </summary>
	private ProductionArray[] m_productionArrays;
	private ProductionArray[] m_fatDuckEventProductions;
	private ProductionArray[] m_flyingFishEventProductions;
	private ProductionArray m_productionInfinityArrays;
	/// <summary>
	/// Holds a reference to the chosen ProductionArray's list and is never copied, so it reads that
	/// array's current data.
	/// </summary>
	private List<ProductionMonsterData> m_listMonsters = new List<ProductionMonsterData>(); 
	private List<ProductionMonsterData> m_listFatDuckEvents = new List<ProductionMonsterData>(); 
	private List<ProductionMonsterData> m_listFlyingFishEvents = new List<ProductionMonsterData>(); 
	//關卡號
	private int m_nCurLevel = 0;
	//怪物加速
	private float m_fProductionSpeed = 1f;
	//怪物
	private int m_nCurMonsterNum = 0;
	/// <summary>
	/// Clock for the level, advanced by frame time times m_fProductionSpeed. It is not reset
	/// between entries, so entry times are measured from the start of the level.
	/// </summary>
	private float m_fCurMonsterTime = 0;
	private float m_fTargetMonsterTime = 0;
	//脂肪鴨事件
	private int m_nCurFatDuckEventNum = 0;
	private float m_fCurFatDuckEventTime = 0;
	private float m_fTargetFatDuckEventTime = 0;
	//飛魚事件
	private int m_nCurFlyingFishEventNum = 0;
	private float m_fCurFlyingFishEventTime = 0;
	private float m_fTargetFlyingFishEventTime = 0;
	/// <summary>
	/// Parent for every instantiated ProductionArray.
	/// </summary>
	private Transform m_traCache;
	private ProductionMonsterData m_productionMonsterData;
	private MonsterManage m_mm;
	private ItemManage m_im;
	private GamePlayUI m_gpu;
	//關卡出怪完 玩家贏 對話
	public delegate void MonstersGo();
	/// <summary>
	/// Invoked by ProductionMonster after every batch of spawned entries, not just after the last
	/// one.
	/// </summary>
	public MonstersGo monstersGo;
	//時間到進入飛魚幻境多久
	private int m_nIntoFlyFishTime = 600;
	//隨機事件
	private short m_nRandomEventNum = 0;

	/// <summary>
	/// The subscriptions are made in Awake, so Fast and Normal change the spawn speed from the
	/// first frame on.
	/// </summary>
	void Awake () 
	{
		m_traCache = transform;
		MainManage.GetGetdrop ().fast += Fast;
		MainManage.GetGetdrop ().normal += Normal;
	}

	/// <summary>
	/// The managers cached here are used by InitProductionMonster and ToProductionMonster, so those
	/// calls need Start to have run.
	/// </summary>
	void Start () 
	{
		m_gpu = MainManage.GetGamePlayUI ();
		m_mm = MainManage.GetMonsterManage ();
		m_im = MainManage.GetItemManage ();
	}
	#region  加載出怪
	/// <summary>
	/// Sizes the arrays to match the prefab counts. Only the starting level's slot is filled here;
	/// GetCurProductionArray fills the other level slots later.
	/// </summary>
	public void GetStartProductionArray()
	{
		m_productionArrays = new ProductionArray[m_preProductionArrays.Length];
		m_fatDuckEventProductions = new ProductionArray[m_preFatDuckEventProductions.Length];
		m_flyingFishEventProductions = new ProductionArray[m_preFlyingFishEventProductions.Length];
		#region 正常出怪關卡緩存
		GetCurProductionArray (MainManage.g_nStartSceneNum);
		#endregion
		#region 飛魚事件緩存
		StartCoroutine (GetEventProductionArray ());
		#endregion
	}

	/// <summary>
	/// Builds one array for each one-second wait. With 2 flying-fish and 3 fat-duck prefabs, the
	/// infinity array exists only after 6 seconds.
	/// </summary>
	IEnumerator GetEventProductionArray()
	{
		for(int i = 0;i < m_preFlyingFishEventProductions.Length;i++)
		{
			yield return new WaitForSeconds(1f);
			GameObject flyingFishEvent = Instantiate(m_preFlyingFishEventProductions[i]) as GameObject;
			flyingFishEvent.transform.parent = m_traCache;
			m_flyingFishEventProductions[i] = flyingFishEvent.GetComponent<ProductionArray>();
			m_flyingFishEventProductions[i].GetProductionData();
		}
		for(int i = 0;i < m_preFatDuckEventProductions.Length;i++)
		{
			yield return new WaitForSeconds(1f);
				GameObject fatDuckEvent = Instantiate(m_preFatDuckEventProductions[i]) as GameObject;
				fatDuckEvent.transform.parent = m_traCache;
				m_fatDuckEventProductions[i] = fatDuckEvent.GetComponent<ProductionArray>();
				m_fatDuckEventProductions[i].GetProductionData();
		}
		yield return new WaitForSeconds(1f);
		GameObject Infinity = Instantiate(m_preProductionInfinityArrays) as GameObject;
		Infinity.transform.parent = m_traCache;
		m_productionInfinityArrays = Infinity.GetComponent<ProductionArray>();
		m_productionInfinityArrays.GetProductionData();
	}
	//序號要 cur - 1
	public void GetCurProductionArray(int nLevel)
	{
		// Turns the 1-based level into a slot index, so level 3 loads slot 2. A level past the
		// prefab count loads nothing.
		nLevel -= 1;
		if(m_preProductionArrays.Length > nLevel)
		{
			GameObject curProductionArray = Instantiate(m_preProductionArrays[nLevel]) as GameObject;
			curProductionArray.transform.parent = m_traCache;
			m_productionArrays[nLevel] = curProductionArray.GetComponent<ProductionArray>();
			m_productionArrays[nLevel].GetProductionData();
		}
	}
	#endregion

	#region 開始出怪
	//獲取本關卡號
	public int GetCurLevel()
	{
		return m_nCurLevel;
	}

	//初始化關卡,量產怪物產生時間資訊
	public void InitProductionMonster(int nLevel)
	{
		m_nCurLevel = nLevel;
		// With 10 level arrays, levels 1–10 use their own arrays, levels 11–20 use the infinity
		// array, and level 21 ends the run through PlayerDeath(true).
		if(nLevel > m_productionArrays.Length * 2)
		{
			m_gpu.PlayerDeath(true);
			return;
		}
		//無線怪
		if(nLevel > m_productionArrays.Length)
		{
			// New random data is generated first, so each infinite level gets a fresh list.
			m_productionInfinityArrays.GetRandomProductionData();
			m_listMonsters = m_productionInfinityArrays.m_listProductionDatas;
		}
		else
		{
			// Needs GetCurProductionArray to have been called for this level beforehand, or the
			// slot is null.
			m_listMonsters = m_productionArrays[m_nCurLevel - 1].m_listProductionDatas;
		}
		StartProduction();
	}
	
	//開始量產怪物資訊
	public void StartProduction()
	{
		// m_nCurMonsterNum indexes the next entry not yet spawned; once it reaches Count, the
		// level's list is done.
		if(m_nCurMonsterNum < m_listMonsters.Count)
		{
			//為最上面的怪出現時間
			m_fTargetMonsterTime = m_listMonsters[m_nCurMonsterNum].m_fProductionTime;
			//到達怪物出現時間時出怪
			StartCoroutine("ProductionMonster");
		}
		//怪出完
		else
		{
			// Clears the counters and the clock so the next level starts again from entry 0 at
			// time 0.
			m_fCurMonsterTime = 0;
			m_fTargetMonsterTime = 0;
			m_nCurMonsterNum = 0;
			m_gpu.m_sm.EnterBossScene();
		}
	}
	//繼續量產
	public void ContinueProduction()
	{
		StartProduction();
	}

	public void Fast()
	{
		// Triples the clock rate: an entry at time 6 arrives after 2 real seconds instead of 6.
		this.m_fProductionSpeed = 3f;
	}

	public void Normal()
	{
		this.m_fProductionSpeed = 1f;
	}

	//量產怪
	IEnumerator ProductionMonster()
	{
		bool bStopProduction = false;
		// Waits frame by frame until the scaled clock reaches the target time.
		while(m_fCurMonsterTime < m_fTargetMonsterTime)
		{
			m_fCurMonsterTime += Time.deltaTime * m_fProductionSpeed;
			yield return null;
		}
		// Spawns, one per frame, each entry whose time is within 0.01 of the target, and stops at
		// the first entry that differs. With times 2, 2, 5, the first pass spawns two entries and
		// the next target is 5.
		int i = m_nCurMonsterNum;
		while(i < m_listMonsters.Count)
		{
			//怪物量產資訊
			m_productionMonsterData = m_listMonsters[m_nCurMonsterNum];
			//是否有同時出現的怪物
			if(Mathf.Abs(m_productionMonsterData.m_fProductionTime - m_fTargetMonsterTime) < 0.01f)
			{
				//生成不同種類的怪
				bStopProduction = ToProductionMonster(m_productionMonsterData, m_nCurMonsterNum) ? true : bStopProduction;
				m_nCurMonsterNum = i + 1;
			}
			else
				break;
			yield return null;
			i++;
		}
		if (this.monstersGo != null) 
		{
			this.monstersGo();
		}
		// After an event, production restarts only through ContinueProduction.
		if(!bStopProduction)
		{
			StartProduction();
		}
	}

	public void StopProductionMonster()
	{
		StopCoroutine ("ProductionMonster");
	}
	
	//生成怪 xml把怪設定好 xml轉成productionMonsterData 將data生成各種怪 怪物出現更改Play animation和layer level
	private bool ToProductionMonster(ProductionMonsterData productionMonsterData, int nMonsterNum)
	{
		bool bCreateEvent = false;
		#region 加入怪物序號
		// The first index stored for this data object is kept; later calls with the same object do
		// not overwrite it.
		if(!productionMonsterData.m_hashData.ContainsKey("MonsterNum"))
		{
			productionMonsterData.m_hashData.Add("MonsterNum", nMonsterNum);
		}
		#endregion
		switch(productionMonsterData.m_nHeadType)
		{
		case 0:
			// Head type 0 dequeues two experience monsters, one from each GetExpCube index.
			m_mm.ExpMonsterDequeue(productionMonsterData.GetExpCube(0));
			m_mm.ExpMonsterDequeue(productionMonsterData.GetExpCube(1));
			break;
		case 1:
			m_mm.BounsMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 2:
			m_mm.LuckyDequeue(productionMonsterData.m_hashData);
			break;
		case 3:
			switch(productionMonsterData.m_nLittleType)
			{
			case 0:
			case 2:
				m_mm.DuckMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 1:
				m_mm.GreenDuckMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 3:
				m_mm.BigDuckMonsterDequeue(productionMonsterData.m_hashData);
				break;
			default:
				break;
			}
			break;
		case 4:
			m_mm.BombMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 5:
			m_mm.FlyingFishMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 6:
			m_mm.FatDuckMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 7:
			m_mm.IceBallMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 8:
			m_mm.IceColumnMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 9:
			switch(productionMonsterData.m_nLittleType)
			{
			case 0:
				// Items are dequeued at Vector3.zero, and the entry's m_nStartPoint selects the
				// spawn point.
				m_im.HpDequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			case 1:
				m_im.DoubleFireDequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			case 2:
				m_im.DoubleBonusDequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			case 3:
				m_im.MaxLvDequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			case 4:
				m_im.ProtectDequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			case 5:
				m_im.MagnetDequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			case 6:
				m_im.Fast150Dequeue(Vector3.zero, true, productionMonsterData.m_nStartPoint);
				break;
			}
			break;
		case 10:
			//正常出怪
			if(m_gpu.GetGameTotalPlayTime() <= m_nIntoFlyFishTime)
			{
				switch(productionMonsterData.m_nLittleType)
				{
					//脂肪鴨事件
				case 0:
					m_gpu.m_sm.EnterEventScene(m_nCurLevel, false, false, new SceneManage.SceneEventCallBack(InitProductionFatDuckEvent));
					break;
					//黄金鴨事件
				case 1:
						m_gpu.m_sm.EnterEventScene(m_nCurLevel, true, true, new SceneManage.SceneEventCallBack(InitProductionGoldDuckEvent));
					break;
				case 2:
					//試玩的話則無加速事件

					if(SingletonSystem<GameData>.Instance.BattleFriend != null)
					{
						// Random.Range with ints excludes the maximum, so this picks 0 or 1, the
						// fat duck or gold duck case, before the recursive call handles it.
						productionMonsterData.m_nLittleType = (byte)UnityEngine.Random.Range(0,2);
						ToProductionMonster(productionMonsterData, nMonsterNum);
					}
					else
					{
						//加速事件
						m_gpu.m_sm.EnterEventScene(m_nCurLevel, true, true, new SceneManage.SceneEventCallBack(InitPoductionHastilyRodsEvent));
					}
					break;
				case 3:
					//隨機事件
					if(SingletonSystem<GameData>.Instance.BattleFriend != null)
					{
						// The server picks the event so both sides of a friend battle get the same
						// one. m_nRandomEventNum counts how many have been taken and goes up only
						// on success. On failure no event runs and production goes on with the
						// next entry.
						BaseServerWork<BattleServerWork>.Instance.GetRandomEvent(m_nRandomEventNum,(ServerResultData ssr)=>
						                                                         {
							if(ssr.isResultSuccess)
							{
								m_nRandomEventNum++;
								var result = ssr.result as Action_BattleGetRandomEventResult;
								productionMonsterData.m_nLittleType = result.RandomEventNo;
								ToProductionMonster(productionMonsterData, nMonsterNum);
							}
							else
							{
								ContinueProduction();
							}
						});
						// Returns true at once because the server reply arrives later; the reply
						// either starts the event or resumes production.
						return true;
					}
					// Picks 0, 1 or 2 for the recursive call. This call's return value still comes
					// from bCreateEvent being set below.
					productionMonsterData.m_nLittleType = (byte)UnityEngine.Random.Range(0,3);
					ToProductionMonster(productionMonsterData, nMonsterNum);
					break;
				}
			}
			//出飛魚事件
			else
			{
					// Once play time passes m_nIntoFlyFishTime, every type 10 entry opens the
					// flying-fish event; that event's init resets the play time.
					m_gpu.m_sm.EnterEventScene(m_nCurLevel, true, true, new SceneManage.SceneEventCallBack(InitProductionFlyingFishEvent));
					return true;
			}
			bCreateEvent = true;
			break;
		case 12:
			switch(productionMonsterData.m_nLittleType)
			{
			case 0:

				m_mm.GushMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 1:
				m_mm.CrossGushMonsterDequeue(productionMonsterData.m_hashData);
				break;
			
			}
			break;
		case 13:
			m_mm.WaterDropMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 14:
			m_mm.ShellMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 15:
			switch(productionMonsterData.m_nLittleType)
			{
			case 0:
				m_mm.GreenFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 1:
				m_mm.RedFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 2:
				m_mm.OrangeFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 3:
				m_mm.MagnetFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 4:
				m_mm.AdventureFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 5:
				m_mm.BubbleFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			case 6:
				m_mm.NinjaFrogMonsterDequeue(productionMonsterData.m_hashData);
				break;
			}
			break;
		case 16:
			m_mm.RayFishMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 17:
			m_mm.GreenTurtleMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 18:
			m_mm.InkfishMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 19:
			m_mm.ElectricMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 20:
			m_mm.PufferMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 21:
			m_mm.MineMonsterDequeue(productionMonsterData.m_hashData);
			break;
		case 22:
			m_mm.MagicMonsterDequeue(productionMonsterData.m_hashData);
			break;
		}
		return bCreateEvent;
	}
	#endregion

	#region 脂肪鴨事件
	//初始化關卡,量產怪物產生時間資訊
	public void InitProductionFatDuckEvent(int nSceneNum)
	{
		// Each event run starts its own clock and index at zero, apart from the main level
		// counters, which keep their values for when the level resumes.
		m_nCurFatDuckEventNum = 0;
		m_fCurFatDuckEventTime = 0;
		m_fTargetFatDuckEventTime = 0;
		// Uses the fat duck schedule for the current level, so that slot must already have been
		// built by GetEventProductionArray.
		m_listFatDuckEvents = m_fatDuckEventProductions[m_nCurLevel - 1].m_listProductionDatas;
		StartProductionFatDuckEvent();
	}
	public void StartProductionFatDuckEvent()
	{
		if(m_nCurFatDuckEventNum < m_listFatDuckEvents.Count)
		{
		    m_fTargetFatDuckEventTime = m_listFatDuckEvents[m_nCurFatDuckEventNum].m_fProductionTime;
			StartCoroutine(ProductionFatDuckEvent());
		}
		else
		{
			m_fTargetFatDuckEventTime = 0f;
			// When the list is finished, the event scene is closed through EventEnd(5f).
			m_gpu.m_sm.EventEnd(5f);
		}
	}
	IEnumerator ProductionFatDuckEvent()
	{
		while(m_fCurFatDuckEventTime < m_fTargetFatDuckEventTime)
		{
			// Event clocks run at real frame time and ignore m_fProductionSpeed.
			m_fCurFatDuckEventTime += Time.deltaTime * 1;
			yield return null;
		}
		int i = m_nCurFatDuckEventNum;
		// Same batching as ProductionMonster, except that a whole batch spawns in one frame and
		// the return values are ignored, so events inside an event list do not halt it.
		while(i < m_listFatDuckEvents.Count)
		{
			//獲取怪物生成資訊
			m_productionMonsterData = m_listFatDuckEvents[m_nCurFatDuckEventNum];
			//是否有同時出現的怪物
			if(Mathf.Abs(m_productionMonsterData.m_fProductionTime - m_fTargetFatDuckEventTime) < 0.01f)
			{
				//生成不同種類的怪
				ToProductionMonster(m_productionMonsterData, m_nCurFatDuckEventNum);
				m_nCurFatDuckEventNum = i + 1;
			}
			else
				break;
			i++;
		}
		StartProductionFatDuckEvent();
	}
	#endregion

	#region 飛魚事件
	public void InitProductionFlyingFishEvent(int nSceneNum)
	{
		//更換為吸航空寶箱
		MainManage.GetPlayerAI().m_scSuction.radius = 4;
		//恢復遊戲遊玩時間
		m_gpu.ResetGameTotalPlayTime();
		m_nCurFlyingFishEventNum = 0;
		m_fCurFlyingFishEventTime = 0;
		m_fTargetFlyingFishEventTime = 0;
		// Picks any flying-fish schedule with equal chance, since the int Random.Range excludes
		// Length.
		int nRandom = UnityEngine.Random.Range(0, m_flyingFishEventProductions.Length);
		m_listFlyingFishEvents = m_flyingFishEventProductions[nRandom].m_listProductionDatas;
		StartProductionFlyingFishEvent();
	}
	public void StartProductionFlyingFishEvent()
	{
		if(m_nCurFlyingFishEventNum < m_listFlyingFishEvents.Count)
		{
		    m_fTargetFlyingFishEventTime = m_listFlyingFishEvents[m_nCurFlyingFishEventNum].m_fProductionTime;
			StartCoroutine(ProductionFlyingFishEvent());
		}
		else
		{
			m_fTargetFlyingFishEventTime = 0f;
			//恢復吸取範圍
			MainManage.GetPlayerAI().m_scSuction.radius = 2;
			m_gpu.m_sm.EventEnd(5f);
		}
	}
	IEnumerator ProductionFlyingFishEvent()
	{
		while(m_fCurFlyingFishEventTime < m_fTargetFlyingFishEventTime)
		{
			m_fCurFlyingFishEventTime += Time.deltaTime * 1;
			yield return null;
		}
		int i = m_nCurFlyingFishEventNum;
		while(i < m_listFlyingFishEvents.Count)
		{
			//獲取怪物生成資訊
			m_productionMonsterData = m_listFlyingFishEvents[m_nCurFlyingFishEventNum];
			//是否有同時出現的怪物
			if(Mathf.Abs(m_productionMonsterData.m_fProductionTime - m_fTargetFlyingFishEventTime) < 0.01f)
			{
				//生成不同種類的怪
				ToProductionMonster(m_productionMonsterData, m_nCurFlyingFishEventNum);
				m_nCurFlyingFishEventNum = i + 1;
			}
			else
				break;
			i++;
		}
		StartProductionFlyingFishEvent();
	}
	#endregion

	#region 事件設定
	public void InitProductionGoldDuckEvent(int nSceneNum)
	{
		// Scene 2 gives 1401 + 20000 = 21401 as the monster setting ID.
		int nBaseMonsterID = 1401 + nSceneNum * 10000;
		MONSTER_SETTING  monster_setting = ConstDataHelp.Get<MONSTER_SETTING> (24, nBaseMonsterID);
		EventManage.LoadGoldDuckEvent(monster_setting.n_HP, monster_setting.f_MOVE_SPEED, monster_setting.f_MOVE_SPEED, nSceneNum, monster_setting.n_GET_SCORE);
	}
	public void InitPoductionHastilyRodsEvent(int nSceneNum)
	{
		// Stops skill gain before the event loads.
		MainManage.GetGamePlayUI().m_psu.StopSkillAdd();
		EventManage.LoadHastilyRodsEvent(1f, nSceneNum);
	}
	#endregion
}
