/*
 * Shared hit, death and recycling logic for monsters, which subclasses drive through virtual
 * hooks. Awake caches components and managers. Init resets flags and HP for each use and then
 * calls ChildInitData. Damage and DamagePercent check HP and the receive flag, then run
 * FirstBlood, HurtEvent and AddSkillPoint, and DeadEvent once HP reaches zero; DeadEvent drops
 * items, adds score and experience and tells the AI the monster is out. Removal and HP-bar
 * recovery are each guarded by a flag, so they run once per Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 怪物受伤基类 
public class BaseDamage : MonoBehaviour {

	// 子类中会用到的状态
	protected bool						m_bIsRemoveMonster = false;			// 怪物是否进入回收操作
	/// <summary>
	/// Init sets this false, so Damage, DamagePercent and DeadEvent do nothing until
	/// SetReceiveDamage(true) is called.
	/// </summary>
	protected bool						m_bIsReceiveDamage = false;			// 是否接受程度伤害
	protected bool						m_bIsHpRecover = false;				// 是否执行血量回收操作
	protected bool						m_bIsHaveHp = false;				// 是否拥有血条

	protected Collider					m_collider;							// 碰撞体
	protected Transform					m_traCache;							// 怪物Transform缓存
	protected GameObject				m_objCache;							// 怪物GameObject缓存

	// 书主要操作
	protected GetDrop					m_gd;								// getDrop物品获得类
	protected MonsterHp					m_mh;								// 血条工具类
	protected BaseMonsterAI				m_bma;								// 怪物基类
	protected ItemManage				m_im;								// ItemManage资源获得类
	protected GamePlayUI				m_gpu;								// GamePlayUI类
	protected AudioManage				m_am;								// 音效播放类
	protected MonsterManage				m_mm;								// 怪物管理器
	protected ProductionManage			m_pm;								// 制造工厂

	/// <summary>
	/// The HurtEvent overrides subtract the full damage, so HP can go below zero; Damage and
	/// DamagePercent treat any value at or below zero as dead.
	/// </summary>
	protected int m_nCurHp = 10;											// Boss当前的HP值
	protected int m_nTotalHp = 10;											// Boss总的HP值

    protected Hashtable				    m_hashSpecialDamage = new Hashtable();    // 抵抗的技能  伤害类型={伤害枚举}
	protected Hashtable					m_hashMonsterData = new Hashtable();	// 怪物基础数据
	protected MONSTER_SETTING			m_monsterSetting = new MONSTER_SETTING();	// 怪物基础设置值

	// 掉落列表值
	private List<int>					m_listDropOutChance = new List<int>();
	private List<int>					m_listDropOutCount = new List<int>();

	// 初始化操作
	protected virtual void Awake()
	{
		// Cached once here so that later calls avoid repeated component lookups on this object.
		m_collider = collider;
		m_traCache = transform;
		m_objCache = gameObject;
		
		m_gd = MainManage.GetGetdrop ();
		m_gpu = MainManage.GetGamePlayUI ();
		m_im = MainManage.GetItemManage ();
		m_mm = MainManage.GetMonsterManage ();
		m_pm = MainManage.GetProductionManage ();
		m_am = MainManage.GetAudioManage ();
	}

	// 初始化数据
	public void Init ( Hashtable data , MONSTER_SETTING setting , BaseMonsterAI bma ,bool bHp = true)
	{
		// 定义初始化操作
		if (bHp) {
			m_mh = m_mm.HpDequeue ();
			m_mh.Init (m_traCache, setting.n_HP);	// 初始化血条
		}
		
		m_bma = bma;
		m_bIsRemoveMonster = false;
		m_bIsReceiveDamage = false;
		m_bIsHpRecover = false;
		m_bIsHaveHp = bHp;
		m_nTotalHp = setting.n_HP;
		m_nCurHp = setting.n_HP;

		// 获取怪兽设置值
		m_hashMonsterData = data;
		m_monsterSetting = setting;

		// Runs last so that subclass setup sees the new settings, HP and flags.
		ChildInitData ();
	}

	// 初始化数据(有偏移的BOSS)
	public void Init ( Hashtable data , MONSTER_SETTING setting , BaseMonsterAI bma ,bool bHp , Vector3 position)
	{
		// 定义初始化操作
		if (bHp) {
			// Same steps as the other Init, except that the HP bar also receives the position
			// offset.
			m_mh = m_mm.HpDequeue ();
			m_mh.Init (m_traCache, setting.n_HP, position);	// 初始化血条
		}
		
		m_bma = bma;
		m_bIsRemoveMonster = false;
		m_bIsReceiveDamage = false;
		m_bIsHpRecover = false;
		m_bIsHaveHp = bHp;
		m_nTotalHp = setting.n_HP;
		m_nCurHp = setting.n_HP;
		
		// 获取怪兽设置值
		m_hashMonsterData = data;
		m_monsterSetting = setting;
		
		ChildInitData ();
	}

	// 子类初始化操作，次操作为必须进行初始化操作
	protected virtual void ChildInitData()
	{
	}

	// 设置是否接受伤害
	public void SetReceiveDamage (bool bReceive)
	{
		m_bIsReceiveDamage = bReceive;
	}

	// 命中效果
	protected virtual void HitEffect()
	{
	}

	// 基类受伤害公用方法
	public void Damage 	(DamageData dd)
	{
		// The hit effect plays before the HP and receive checks, so dead monsters and monsters not
		// yet accepting damage still show it.
		HitEffect ();
		
		// 民兵死亡后不再进行下列操作
		if (m_nCurHp <= 0 || !m_bIsReceiveDamage) {
			return;
		}

        // A subclass veto: false skips HP loss, the skill point and death, but the hit effect has
        // already played.
        if(!ToDamage(dd))return;
 
		FirstBlood ();
		HurtEvent (dd.m_nDamage);
		AddSkillPoint ();

		// Death is checked after the skill point is added, so a killing hit still awards the
		// point.
		if (m_nCurHp <= 0)
		{
			DeadEvent ();
		}
	}

    /// <summary> 是否受伤 </summary>
    protected virtual bool ToDamage(DamageData dd)
    {
        return true;
    }


	// 基类受伤害公用方法(按比例扣血)
	public void DamagePercent (DamageData dd)
	{
		// Unlike Damage, this plays no hit effect and does not consult ToDamage.
		if (m_nCurHp <= 0 || !m_bIsReceiveDamage ) {
			return;
		}

		FirstBlood ();
		// Damage is a fraction of total HP, rounded up. A total of 10 with percent 0.25 gives 2.5,
		// which becomes 3, and any positive fraction removes at least 1.
		int nDamage = Mathf.CeilToInt (m_nTotalHp * dd.m_fPercentDamage);
		HurtEvent (nDamage);
		AddSkillPoint ();
		
		if (m_nCurHp <= 0)
		{
			DeadEvent ();
		}
	}

	// 攻击时进行初始化操作
	protected virtual void FirstBlood()
	{
	}

	// 受到伤害事件
	protected virtual void HurtEvent(int nDamage)
	{
	}

	// 女神死亡后的独特扣血及产生道具位置
	// 怪兽死亡事件
	public void GoddessBombDamage()
	{
		// 出现道具
		DropOut ();
		
		// 增加分数
		m_gpu.AddScore (m_monsterSetting.n_GET_SCORE);
		
		// 添加点数
		m_gpu.AddExp (m_monsterSetting.n_GET_EXP);
		
		// 怪兽死亡
		m_bma.MonsterOut ();
	}
	
	// 怪兽死亡事件(原有)
	protected virtual void DeadEvent()
	{
		// Rewards are granted only while damage is accepted; otherwise this death yields nothing
		// here.
		if ( m_bIsReceiveDamage ) 
		{
			// 出现道具
			DropOut ();
			
			// 增加分数
			m_gpu.AddScore (m_monsterSetting.n_GET_SCORE);
			
			// 添加点数
			m_gpu.AddExp (m_monsterSetting.n_GET_EXP);
			
			// 怪兽死亡
			m_bma.MonsterOut ();
		}
	}

	// 攻击怪物后添加点数
	protected virtual void AddSkillPoint()
	{
		// Each accepted hit adds exactly one skill point, whatever the damage.
		m_gpu.m_psu.AddSkillAPoint (1);
	}

	// 掉落道具
	protected void DropOut()
	{
		// 显示点数
		m_gd.ShowDoubleNum (m_traCache.position);
		// When a companion is present, it shows the same number at the monster's position.
		if(MainManage.battleFriendAI != null)
		{
			MainManage.battleFriendAI.ShowDoubleNum (m_traCache.position);
		}
		// 设置掉落几率
		GetDropChance (out m_listDropOutChance , out m_listDropOutCount);

		// Style 1 picks one item type by weighted draw and drops its count. Style 2 rolls each
		// type independently. Any other style drops nothing.
		if ( m_monsterSetting.n_CHANCE_STYLE == 1 ) 
		{
			// 概率工具类
			ProbabilityUtil pu = new ProbabilityUtil ();
			for (int i = 0; i < m_listDropOutChance.Count; i++) {
				// The list index is stored as the result and later cast to ItemType, so the add
				// order in GetDropChance decides which item each chance belongs to.
				pu.AddDataPercent (m_listDropOutChance[i] , i);
			}

			// 概率工具类为空，直接返回
			if (pu.IsNull()) {
				// When the utility reports no data, nothing drops.
				return;
			}

			// 获得随机结果
			int nResult = pu.GetRandomData<int> ();

			// 出现道具	一个道具
			int nDropCount = m_listDropOutCount[nResult];
			ItemType it = (ItemType)nResult;
			for (int i = 0; i < nDropCount; i++) {
				GameObject obj = m_im.ItemDequeue (it, m_traCache.position,false);
				SetDropOut (obj);
			}
		}
		else if( m_monsterSetting.n_CHANCE_STYLE == 2 )
		{
			// 独立的概率计算表（概率转盘）
			int nResult = 0;
			for (int i = 0; i < m_listDropOutChance.Count; i++) {
				// With ints, Random.Range excludes 100 and gives 0 to 99. A chance of 30 therefore
				// drops in 30 of 100 rolls, 0 never drops, and 100 or more always drops.
				nResult = Random.Range (0, 100);
			
				if ( nResult < m_listDropOutChance[i] ) {
					ItemType it = (ItemType)i;
					
					for (int k = 0; k < m_listDropOutCount[i]; k++) {
						GameObject obj = m_im.ItemDequeue (it, m_traCache.position,false);
						SetDropOut (obj);
					}
				}
			}
		}
	}

	// 子类重写此方法
	protected virtual void SetDropOut (GameObject objItem)
	{
	}

	// 设置掉落物品属性
	private void GetDropChance(out List<int> chance , out List<int> count)
	{
		// Fourteen entries in a fixed order; the chance and count lists stay aligned by index.
		chance = new List<int> ();
		count = new List<int> ();

		chance.Add (m_monsterSetting.n_STAR_CHANCE);
		count.Add (m_monsterSetting.n_STAR_NUMBER);

		chance.Add (m_monsterSetting.n_GOLDEN_CHANCE);
		count.Add (m_monsterSetting.n_GOLDEN_NUMBER);

		chance.Add (m_monsterSetting.n_REDGEM_CHANCE);
		count.Add (m_monsterSetting.n_REDGEM_NUMBER);

		chance.Add (m_monsterSetting.n_GREENGEM_CHANCE);
		count.Add (m_monsterSetting.n_GREENGEM_NUMBER);

		chance.Add (m_monsterSetting.n_BLUEGEM_CHANCE);
		count.Add (m_monsterSetting.n_BLUEGEM_NUMBER);

		chance.Add (m_monsterSetting.n_2XPOWER_CHANCE);
		count.Add (m_monsterSetting.n_2XPOWER_NUMBER);

		chance.Add (m_monsterSetting.n_2XREWARD_CHANCE);
		count.Add (m_monsterSetting.n_2XREWARD_NUMBER);

		chance.Add (m_monsterSetting.n_FAST_CHANCE);
		count.Add (m_monsterSetting.n_FAST_NUMBER);

		chance.Add (m_monsterSetting.n_MAGNET_CHANCE);
		count.Add (m_monsterSetting.n_MAGNET_NUMBER);

		chance.Add (m_monsterSetting.n_BIGBOOM_CHANCE);
		count.Add (m_monsterSetting.n_BIGBOOM_NUMBER);

		chance.Add (m_monsterSetting.n_SHIELD_CHANCE);
		count.Add (m_monsterSetting.n_SHIELD_NUMBER);

		chance.Add (m_monsterSetting.n_HEART_CHANCE);
		count.Add (m_monsterSetting.n_HEART_NUMBER);

		chance.Add (m_monsterSetting.n_LVMAX_CHANCE);
		count.Add (m_monsterSetting.n_LVMAX_NUMBER);

		chance.Add (m_monsterSetting.n_L_CHANCE);
		count.Add (m_monsterSetting.n_L_NUMBER);
	}

	// 设置颜色
	public virtual void SetColor (Color color)
	{
	}

	// 打开碰撞体
	public void OpenCollider ()
	{
		m_collider.enabled = true;
	}

	// 关闭碰撞体
	public void CloseCollider ()
	{
		m_collider.enabled = false;
	}


	// 怪物清除出对象池
	public void MonstersRmove()
	{
		// The flag lets only the first call after Init reach the manager.
		if (!m_bIsRemoveMonster) 
		{
			m_bIsRemoveMonster = true;

			m_mm.MonstersRmove (m_traCache);
		}
	}

	// 血量位置回收
	public void RecoverHP()
	{
		// Returns the bar only once per Init, and only if Init dequeued one.
		if (!m_bIsHpRecover && m_bIsHaveHp) 
		{
			m_bIsHpRecover = true;
			m_mh.HpRecover ();
		}
	}

	// 怪物回收,子类有特殊回收机制
	public virtual void RecoverMonsterBD ()
	{
	}
}
