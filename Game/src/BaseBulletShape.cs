/*
 * Runs a pooled enemy bullet emitter that its subclasses turn into specific patterns. Init resets
 * the speed multiplier and hooks the Getdrop fast/normal events. It then stores the count and
 * speeds, parents the emitter under the boss-skill or regular root from BulletManage, and calls
 * the subclass's CreateShape. Subclasses draw bullets through InitBullet or GetBullet; both take a
 * bullet from the boss or monster pool by m_bIsBoss and append its BaseBullet to m_listBB in
 * creation order. BaseRecover undoes Init, and each subclass then returns the emitter to its own
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 弹幕形状基类
/// </summary>
public class BaseBulletShape : MonoBehaviour
{
	/// <summary>
	/// Read by each subclass in its own way: some fire exactly this many bullets, others multiply
	/// it by a group size.
	/// </summary>
	protected int m_nBulletCount;

	protected float m_fSpeedCache;
	protected float m_fSpeedBullet;
	/// <summary>
	/// Stays 1 normally and becomes 2 while the fast effect is on; the m_bIsFast guard in Fast and
	/// Normal keeps it from compounding.
	/// </summary>
	protected float m_fChangeSpeed = 1;

	/// <summary>
	/// Captured once in Awake from the prefab so Recover methods can put a reused emitter back to
	/// its starting rotation.
	/// </summary>
	protected Vector3 m_v3EulerAngles = Vector3.zero;

	/// <summary>
	/// GetBullet fills this and m_listObjBullets together, so a subclass that uses only GetBullet
	/// can index both lists with the same i.
	/// </summary>
	protected List<BaseBullet> m_listBB = new List<BaseBullet>();
	protected List<GameObject> m_listObjBullets = new List<GameObject>();
	protected List<Transform> m_listTraBullets = new List<Transform>();

	protected bool m_bIsFast;
	protected bool m_bFollow;

	protected bool m_bIsBoss;

	protected Transform m_traCache;
	protected Transform m_traPlayer;
	protected GameObject m_objCache;

	protected GamePlayUI m_gpu;

	protected BulletManage m_bm;

	/// <summary>
	/// Caches scene references once per pooled object; ChildAwake runs last so subclasses can
	/// already use them.
	/// </summary>
	void Awake()
	{
		m_objCache = gameObject;

		m_traCache = transform;

		m_traPlayer = MainManage.GetPlayer();

		m_gpu = MainManage.GetGamePlayUI();

		m_bm = MainManage.GetBulletManage();

		m_v3EulerAngles = m_traCache.eulerAngles;

		ChildAwake();
	}

	//子类的awake
	protected virtual void ChildAwake()
	{

	}

	/// <summary>
	/// 初始化基类
	/// </summary>
	/// <param name="nBulletCount"></子弹数量>
	/// <param name="fSpeedCache"></子弹对象移动速度>
	/// <param name="fSpeedBullet"></子弹移动速度>
	/// <param name="bIsBoss"></param>
	public void Init(int nBulletCount, float fSpeedCache, float fSpeedBullet, bool bIsBoss)
	{
		//初始化减速
		m_fChangeSpeed = 1;

		// A reused emitter starts unboosted here; the Fast call below raises it to 2 again if the
		// effect is still running.
		m_bIsFast = false;

		//翻转时间变缓
		MainManage.GetGetdrop().fast += Fast;

		//翻转时间变正常
		MainManage.GetGetdrop().normal += Normal;

		//如果翻转时间效果减速没有结束，则对子弹减速
		if (MainManage.GetGetdrop().IsFast())
		{
			// The handlers are hooked before this check so an effect already in progress applies
			// immediately; Fast's guard stops a second doubling when the event also fires.
			Fast();
		}

		m_nBulletCount = nBulletCount;

		m_fSpeedCache = fSpeedCache;

		m_fSpeedBullet = fSpeedBullet;

		m_bIsBoss = bIsBoss;

		if(m_bIsBoss)
		{
			// Parenting happens before CreateShape, so bullets attached to m_traCache end up under
			// the chosen root.
			m_traCache.parent = m_bm.GetBossSkillTransform();
		}
		else
		{
			m_traCache.parent = m_bm.GetTransform();
		}

		// Called last so the subclass sees the count, speeds and boss flag already set.
		CreateShape();
	}

	//生成弹幕
	protected virtual void CreateShape()
	{

	}
	
	/// <summary>
	/// 初始化子弹基类
	/// </summary>
	/// <param name="positon"></初始位置>
	/// <param name="bFollow"></是否归零角度>
	/// <returns></Transform></returns>
	protected Transform InitBullet(Vector3 positon, bool bFollow)
	{
		//出队子弹对象
		GameObject obj = null;
		// The boss flag picks the pool for each bullet; GetBullet makes the same choice.
		if(m_bIsBoss)
		{
			obj = m_bm.BossBulletDequeue(positon);
		}
		else
		{
			obj = m_bm.MonsterBulletDequeue(positon);
		}
		
		Transform tra = obj.transform;

		// Parented to the emitter, the bullet follows its movement and rotation until a subclass
		// reparents it.
		tra.parent = m_traCache;

		//是否归零角度
		if (bFollow)
		{
			// Zero local angles make the bullet face exactly like the emitter; with false the
			// bullet keeps the world rotation it had when reparented.
			tra.localEulerAngles = Vector3.zero;
		}

		BaseBullet bb = obj.GetComponent<BaseBullet>();
		m_listBB.Add(bb);

		// The speed is set before Init so the bullet starts with this pattern's speed.
		bb.m_speed = m_fSpeedBullet;

		bb.Init();

		return tra;
	}

	/// <summary>
	/// 获得一个子弹
	/// </summary>
	/// <param name="positon"></初始位置>
	/// <returns></Transform></returns>
	protected Transform GetBullet(Vector3 positon)
	{
		GameObject obj=  null;
		if(m_bIsBoss)
		{
			obj = m_bm.BossBulletDequeue(positon);
		}
		else
		{
			obj = m_bm.MonsterBulletDequeue(positon);
		}

		// Unlike InitBullet, this leaves parent, rotation, speed and Init to the caller, and also
		// records the GameObject so callers can later test activeSelf at the same index.
		m_listObjBullets.Add(obj);

		Transform tra = obj.transform;

		BaseBullet bb = obj.GetComponent<BaseBullet>();
		m_listBB.Add(bb);

		return tra;
	}

    /// <summary>
    /// 速度加倍
    /// </summary>
    public virtual void Fast()
    {
        if (!m_bIsFast)
        {
            m_bIsFast = true;

            m_fChangeSpeed *= 2;
        }
    }

    /// <summary>
    /// 速度恢复
    /// </summary>
    public virtual void Normal()
    {
        if (m_bIsFast)
        {
            m_bIsFast = false;

            m_fChangeSpeed = m_fChangeSpeed / 2;
        }
    }

    /// <summary>
    /// 女神炸蛋销毁
    /// </summary>
    public virtual void GoddessBomb()
    {
        // Does nothing by default; the pattern subclasses override it to stop their coroutine and
        // release the emitter early.
        return;
    }

	/// <summary>
	/// 基类回收
	/// </summary>
	protected void BaseRecover()
	{
		//移除减速
		MainManage.GetGetdrop().fast -= Fast;

		// Removing both handlers keeps an inactive pooled emitter from reacting to the effect and
		// prevents the next Init from subscribing a second time.
		MainManage.GetGetdrop().normal -= Normal;

		m_listObjBullets.Clear();
		m_listTraBullets.Clear();
		m_listBB.Clear();

		// Even a boss emitter goes back under the regular root; Init sets the right parent again
		// on reuse.
		m_traCache.parent = m_bm.GetTransform();

		m_objCache.SetActive(false);

		// Runs after the emitter is deactivated and its lists are emptied.
		m_bm.EnemyBulletsRemove(m_objCache);
	}
}
