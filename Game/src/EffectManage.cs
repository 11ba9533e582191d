/*
 * Keeps one pool of effect objects per kind of effect, each built from its own prefab and parented
 * under this object. InitializeEffects fills some of the pools ahead of play. Each public Dequeue
 * call takes a pooled object, or makes a new one when its pool is empty, then starts it through
 * its BaseEffect and returns that component. The matching Enqueue call puts an object back for
 * reuse. Every path goes through the shared fields m_objEffect and m_bf, which only hold the
 * object being handled during one synchronous call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManage : MonoBehaviour
{
	public GameObject m_prePlayerBulletEffect;				// 玩家子弹特效的预设
	public GameObject m_preMonsterDeadEffect;				// 怪物死亡的预设
	public GameObject m_preBossDeadEffect;					// boss死亡的预设
	public GameObject m_preBossShootEffect;					// boss发射子弹的预设
	public GameObject m_preBossJumpEffect;					// boss跳跃的预设
	public GameObject m_preBossPowerEffect;					// boss使用能力的预设
	public GameObject m_preGoddessBombEffect;				// 炸弹消灭的预设
	/// <summary>
	/// Cached in Awake and used as the parent of every pooled or newly created effect, so it must
	/// be set before InitializeEffects or any Dequeue runs.
	/// </summary>
	private Transform m_traCache;
	/// <summary>
	/// Scratch fields shared by InitializeEffect and both EffectDequeue overloads; they are
	/// overwritten on each call and carry no state between calls.
	/// </summary>
	private GameObject m_objEffect;							// 使用的特效
	private BaseEffect m_bf;								// 基本特效
	private Queue<GameObject> m_playerBulletEffect = new Queue<GameObject>();	// 玩家子弹伤害特效队列
	private Queue<GameObject> m_monsterDeadEffect = new Queue<GameObject>();	// 怪物死亡特效队列
	private Queue<GameObject> m_bossDeadEffect = new Queue<GameObject>();		// bossBoss死亡特效队列
	private Queue<GameObject> m_bossShootEffect = new Queue<GameObject>();		// boss射击特效队列
	private Queue<GameObject> m_bossJumpEffect = new Queue<GameObject>();		// boss跳跃特效队列
	private Queue<GameObject> m_bossPowerEffect = new Queue<GameObject>();		// boss特殊能力特效队列
	private Queue<GameObject> m_goddessBombEffect = new Queue<GameObject>();	// 炸弹伤害特效队列

	void Awake()
	{
		m_traCache = transform;
	}

	public Transform GetTransform()
	{
		return m_traCache;
	}

	/// <summary>
	/// Runs the fills one after another, each waiting for the previous one, so 5 + 5 + 10 + 1 + 1 =
	/// 22 objects are made over several frames. The monster death and boss power pools are not
	/// filled here, so their first requests create new instances.
	/// </summary>
	public IEnumerator InitializeEffects()
	{
		yield return StartCoroutine(InitializeEffect(m_bossDeadEffect, m_preBossDeadEffect, 5));					// 初始化boss死亡特效队列
		yield return StartCoroutine(InitializeEffect(m_goddessBombEffect, m_preGoddessBombEffect, 5));				// 初始化炸弹伤害特效队列
		yield return StartCoroutine(InitializeEffect(m_playerBulletEffect, m_prePlayerBulletEffect, 10));			// 初始化玩家子弹伤害特效队列
		yield return StartCoroutine(InitializeEffect(m_bossShootEffect, m_preBossShootEffect, 1));					// 初始化boss射击特效队列
		yield return StartCoroutine(InitializeEffect(m_bossJumpEffect, m_preBossJumpEffect, 1));				// 初始化boss跳跃特效队列
	}

	/// <summary>
	/// Creates all nCount copies in the same frame, hides each one and queues it, then yields once
	/// so the caller moves on a frame later; with nCount 0 it only yields.
	/// </summary>
	IEnumerator InitializeEffect(Queue<GameObject> queueEffect, GameObject preEffect, int nCount)
	{
		m_objEffect = null;
		for ( int i = 0; i < nCount; i++)
		{
			m_objEffect = Instantiate(preEffect) as GameObject;
			m_objEffect.transform.parent = m_traCache;
			m_objEffect.SetActive(false);
			queueEffect.Enqueue(m_objEffect);
		}
		yield return null;
	}

	/// <summary>
	/// When the queue has an object, it is reactivated and reused. Otherwise a new instance is made
	/// and parented, but SetActive is not called on it, so it starts in whatever active state the
	/// prefab has. This overload passes size on to BaseEffect.Effect; the one below calls
	/// ParticleEffect without a size.
	/// </summary>
	BaseEffect EffectDequeue(Queue<GameObject> queueEffect, GameObject preEffect, Vector3 initPoint, Vector3 size, bool bLoop)
	{
		m_objEffect = null;
		if ( queueEffect.Count > 0 )
		{
			m_objEffect = queueEffect.Dequeue();
			m_objEffect.SetActive(true);
		}
		else
		{
			m_objEffect = Instantiate(preEffect) as GameObject;
			m_objEffect.transform.parent = m_traCache;
		}
		m_bf = m_objEffect.GetComponent<BaseEffect>();
		m_bf.Effect(initPoint, size, bLoop);
		return m_bf;
    }

    /// <summary>
    /// Every public Dequeue wrapper in this class goes through this overload, so the effect is
    /// started by BaseEffect.ParticleEffect.
    /// </summary>
    BaseEffect EffectDequeue(Queue<GameObject> queueEffect, GameObject preEffect, Vector3 initPoint, bool bLoop)
    {
        m_objEffect = null;
        if (queueEffect.Count > 0)
        {
            m_objEffect = queueEffect.Dequeue();
            m_objEffect.SetActive(true);
        }
        else
        {
            m_objEffect = Instantiate(preEffect) as GameObject;
            m_objEffect.transform.parent = m_traCache;
        }
        m_bf = m_objEffect.GetComponent<BaseEffect>();
        m_bf.ParticleEffect(initPoint, bLoop);
        return m_bf;
    }

	public BaseEffect PlayerBulletEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop = false)
	{
		return EffectDequeue(m_playerBulletEffect, m_prePlayerBulletEffect, initPoint, bLoop);
	}

	/// <summary>
	/// Only stores the reference. It does not call SetActive(false) or change the parent, and a
	/// later Dequeue calls SetActive(true) on it again. A pool grows only through these returns or
	/// through Dequeue's fallback instantiation.
	/// </summary>
	public void PlayerBulletEffectEnqueue(GameObject effect)
	{
		m_playerBulletEffect.Enqueue(effect);
	}
	
	public BaseEffect MonsterDeadEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop = false)
	{
		return EffectDequeue(m_monsterDeadEffect, m_preMonsterDeadEffect, initPoint, bLoop);
	}
	
	public void MonsterDeadEffectEnqueue(GameObject effect)
	{
		m_monsterDeadEffect.Enqueue(effect);
	}
	
	public BaseEffect BossDeadEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop)
	{
		return EffectDequeue(m_bossDeadEffect, m_preBossDeadEffect, initPoint, bLoop);
	}
	
	public void BossDeadEffectEnqueue(GameObject effect)
	{
		m_bossDeadEffect.Enqueue(effect);
	}
	
	/// <summary>
	/// The boss big attack sound plays on every call, whether the effect comes from the pool or is
	/// newly created.
	/// </summary>
	public BaseEffect BossShootEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop)
	{
		MainManage.GetAudioManage().PlayBossBigAttackSound();
		return EffectDequeue(m_bossShootEffect, m_preBossShootEffect, initPoint, bLoop);
	}
	
	public void BossShootEffectEnqueue(GameObject effect)
	{
		m_bossShootEffect.Enqueue(effect);
	}
	
	public BaseEffect BossJumpEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop)
	{
		return EffectDequeue(m_bossJumpEffect, m_preBossJumpEffect, initPoint, bLoop);
	}
	
	public void BossJumpEffectEnqueue(GameObject effect)
	{
		m_bossJumpEffect.Enqueue(effect);
	}
	
	public BaseEffect BossPowerEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop)
	{
		return EffectDequeue(m_bossPowerEffect, m_preBossPowerEffect, initPoint, bLoop);
	}
	
	public void BossPowerEffectEnqueue(GameObject effect)
	{
		m_bossPowerEffect.Enqueue(effect);
	}
	
	public BaseEffect GoddessBombEffectDequeue(Vector3 initPoint, Vector3 size, bool bLoop)
	{
		return EffectDequeue(m_goddessBombEffect, m_preGoddessBombEffect, initPoint, bLoop);
	}
	
	public void GoddessBombEffectEnqueue(GameObject effect)
	{
		m_goddessBombEffect.Enqueue(effect);
	}
}
