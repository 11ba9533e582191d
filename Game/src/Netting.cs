/*
 * Drives a pooled net that flies to a random point near the origin while spinning, lingers,
 * shrinks, and returns itself to MonsterManage's pool. If it touches the player first, it sends
 * PlayerLoseControl with the stored count and returns to the pool at once.
 */
using UnityEngine;
using System.Collections;

public class Netting : MonoBehaviour {
	private GameObject m_objCache;
	private Transform m_traCache;
	private MonsterManage m_mm;
	public float m_speed = 5f;
	/// <summary>
	/// Passed to the player on hit. Init does not reset it, so a value set by LoseControlTime stays
	/// across reuse.
	/// </summary>
	private int m_nLoseControlTime = 1;

	private void Awake () {
		m_traCache = transform;
		m_objCache = gameObject;
		m_mm = MainManage.GetMonsterManage();
	}

	/// <summary>
	/// 初始化
	/// </summary>
	public void Init () {
		// Resets the scale because the shrink at the end of Move leaves a smaller object in the
		// pool.
		m_traCache.localScale = Vector3.one * 2.5f;
		StartCoroutine(Move());
	}

	/// <summary>
	/// 控制失敗次數
	/// </summary>
	/// <param name="nTime">次數.</param>
	public void LoseControlTime (int nTime) {
		m_nLoseControlTime = nTime;
	}

	/// <summary>
	/// 移動
	/// </summary>
	private IEnumerator Move () {
		// The target lies within radius 3 of the origin in x/y, at a fixed z of -2.5.
		Vector2 v2Point = Random.insideUnitCircle * 3f;
		Vector3 v3Target = new Vector3(v2Point.x, v2Point.y, -2.5f);
		// Only y is compared, so the flight ends once the height is within 0.1 even if x or z
		// still differ.
		while (Mathf.Abs(m_traCache.position.y - v3Target.y) > 0.1f) {
			m_traCache.position = Vector3.MoveTowards(m_traCache.position, v3Target, m_speed * Time.deltaTime);
			m_traCache.Rotate(Vector3.up * -500f * Time.deltaTime, Space.Self);
			yield return null;
		}
		yield return new WaitForSeconds(2f);
		float fTime = 0f;
		// Shrinks by 8 units per second for about 0.2 s, taking the scale from 2.5 down to roughly
		// 0.9.
		while (fTime < 0.2f) {
			fTime += Time.deltaTime;
			m_traCache.localScale -= Vector3.one * Time.deltaTime * 8f;
			yield return null;
		}
		m_mm.NettingEnqueue(m_objCache);
	}

	/// <summary>
	/// 碰撞事件
	/// </summary>
	private void OnTriggerEnter (Collider other) {
		if (other.CompareTag("Character")) {
			// RequireReceiver makes Unity log an error if nothing up the hierarchy handles
			// PlayerLoseControl.
			other.SendMessageUpwards("PlayerLoseControl", m_nLoseControlTime, SendMessageOptions.RequireReceiver);
			m_mm.NettingEnqueue(m_objCache);
		}
	}

	/// <summary>
	/// 技能清場
	/// </summary>
	private void SkillKill () {
		m_mm.NettingEnqueue(m_objCache);
	}

}
