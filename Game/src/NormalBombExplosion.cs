using UnityEngine;
using System.Collections;

/// <summary>
/// Holds a pooled explosion area for m_fLifeTime seconds, then returns it to MonsterManage's pool.
/// The bomb decides whether its trigger starts enabled. The first object to enter switches it off,
/// so each blast registers at most one hit.
/// </summary>
public class NormalBombExplosion : MonoBehaviour {
	public float m_fLifeTime = 1f;
	private GameObject m_objCache;
	private Collider m_colliderCache;
	private MonsterManage m_mm;

	private void Awake () {
		m_objCache = gameObject;
		m_colliderCache = collider;
		m_mm = MainManage.GetMonsterManage();
	}

	public void Init () {
		StartCoroutine(Life());
	}

	/// <summary>
	/// 爆炸計時
	/// </summary>
	private IEnumerator Life () {
		yield return new WaitForSeconds(m_fLifeTime);
		m_mm.NormalBombExplosionEnqueue(m_objCache);
	}

	/// <summary>
	/// 爆炸區域碰撞事件
	/// </summary>
	private void OnTriggerEnter (Collider other) {
		ExplosionCollider(false);
	}
	
	/// <summary>
	/// 爆炸區域碰撞開關
	/// </summary>
	public void ExplosionCollider(bool bEnabled){
		m_colliderCache.enabled = bEnabled;
	}

}
