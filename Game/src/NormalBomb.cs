/*
 * Runs a pooled bomb that either drifts randomly or travels to an aimed target, then shows a 3-2-1
 * countdown and explodes. Its collider stays off until it settles, so it can only be hit during
 * the countdown. Every end path funnels through Explosion, which returns the countdown label and
 * the bomb to their pools and spawns a NormalBombExplosion. The caller then picks whether the
 * blast can hurt: on for Damage and the timer, off for MonsterOut and SkillKill. Damage and
 * SkillKill also drop a coin and add one point. GoddessBomb removes the bomb with no blast at all.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NormalBomb : MonoBehaviour, TextureAnimationCallBack {
	public AnimationCurve m_acJump;
	public Transform m_traBomb;
	public Transform m_traReciprocal;
	public GameObject m_objWarn;
	private GameObject m_objCache;
	private GameObject m_objExplosion;
	private GameObject m_objNum3D;
	private Transform m_traCache;
	private Collider m_colliderCache;
	private UILabel m_labReciprocal;
	private ItemManage m_im;
	private MonsterManage m_mm;
	private GamePlayUI m_gpu;
	private NumDisplayManage m_ndm;
	private Vector3 m_v3Target = Vector3.zero;
	private NormalBombExplosion m_nbe;

	private void Awake () {
		m_objCache = gameObject;
		m_traCache = transform;
		m_colliderCache = collider;
		// Disabled here and re-enabled only when movement ends, so the bomb cannot be hit while it
		// is still travelling.
		m_colliderCache.enabled = false;
		m_im = MainManage.GetItemManage();
		m_mm = MainManage.GetMonsterManage();
		m_gpu = MainManage.GetGamePlayUI();
		m_ndm = MainManage.GetNumDisplayManage();
	}

	/// <summary>
	/// 炸彈隨機移動
	/// </summary>
	public void Init () {
		// The bounce and the drift run side by side. The bounce moves only the child m_traBomb,
		// and the drift moves the root.
		StartCoroutine(Jump(1f, 0.8f, false));
		StartCoroutine(Move());
	}

	/// <summary>
	/// 炸彈瞄準角色移動
	/// </summary>
	public void Shoot (Vector3 v3Target) {
		m_v3Target = v3Target;
		StartCoroutine(ShootTo());
	}

	/// <summary>
	/// 瞄準角色	
	/// </summary>
	private IEnumerator ShootTo () {
		float fTime = 0f;
		Vector3 v3Origin = m_traCache.position;
		while (fTime < 1f) {
			fTime += Time.deltaTime;
			// fTime doubles as the lerp factor, so the trip always takes about one second whatever
			// the distance.
			m_traCache.position = Vector3.Lerp(v3Origin, m_v3Target, fTime);
			yield return null;
		}
		m_colliderCache.enabled = true;
		m_objNum3D = m_ndm.Num3DDequeue(m_traReciprocal.position, Vector3.one * 300);
		m_labReciprocal = m_objNum3D.GetComponent<UILabel>();
		m_labReciprocal.color = Color.red;
		m_labReciprocal.text = "3";
		StartCoroutine(Suicide());
	}

	/// <summary>
	/// 隨機移動
	/// </summary>
	private IEnumerator Move () {
		Vector3 v3Offset = m_traCache.position;
		Vector2 v2Point = Random.insideUnitCircle * 3f;
		float fTime = 0f;
		// Drifts at a random velocity of up to 3 units per second for about 1.5 s, which covers at
		// most about 4.5 units.
		while (fTime <= 1.5f) {
			fTime += Time.deltaTime;
			v3Offset.x += v2Point.x * Time.deltaTime;
			v3Offset.y += v2Point.y * Time.deltaTime;
			m_traCache.position = v3Offset;
			yield return null;
		}
		// Pushes the bomb to z 5 once it settles. Damage and SkillKill later set z back to 0
		// before spawning the coin.
		v3Offset.z = 5;
		m_traCache.position = v3Offset;
		m_colliderCache.enabled = true;
		m_objNum3D = m_ndm.Num3DDequeue(m_traReciprocal.position, Vector3.one * 300);
		m_labReciprocal = m_objNum3D.GetComponent<UILabel>();
		m_labReciprocal.color = Color.red;
		m_labReciprocal.text = "3";
		StartCoroutine(Suicide());
	}

	/// <summary>
	/// 上下跳動
	/// </summary>
	private IEnumerator Jump (float fStartHigh, float fEndHigh, bool bIsStop) {
		Vector3 v3Local = m_traBomb.localPosition;
		float fTime = 0f;
		while (fTime <= 0.5f) {
			fTime += Time.deltaTime;
			// The curve is sampled from 0 to 0.5 here and scaled by fStartHigh. The second half,
			// 0.5 to 1, is scaled by fEndHigh.
			v3Local[1] = m_acJump.Evaluate(fTime) * fStartHigh;
			m_traBomb.localPosition = v3Local;
			yield return null;
		}
		if (!bIsStop) {
			while (fTime <= 1f) {
				fTime += Time.deltaTime;
				v3Local[1] = m_acJump.Evaluate(fTime) * fEndHigh;
				m_traBomb.localPosition = v3Local;
				yield return null;
			}
			// The follow-up bounce reuses the first half of the curve at the lower height with
			// bIsStop true, so Init gives bounces of 1, 0.8, then 0.8 dropping to 0.6 for half a
			// bounce.
			StartCoroutine(Jump(fEndHigh, fEndHigh - 0.2f, true));
		}
	}

	/// <summary>
	/// 爆炸
	/// </summary>
	private void Explosion () {
		// Assumes the countdown label exists, which is true only after ShootTo or Move has
		// finished.
		m_ndm.Num3DEnqueue(m_objNum3D);
		m_colliderCache.enabled = false;
		MainManage.GetBulletManage().EnemyBulletsRemove(m_objCache);
		m_mm.NormalBombEnqueue(m_objCache);
		Vector3 v3Pos = m_traCache.position;
		v3Pos.z = 0;
		// The blast is placed at z 0 regardless of the bomb's depth.
		m_objExplosion = m_mm.NormalBombExplosionDequeue(v3Pos);
		m_nbe = m_objExplosion.GetComponent<NormalBombExplosion>();
		m_nbe.Init();
	}

	/// <summary>
	/// 受到攻擊傷害
	/// </summary>
	private void Damage (int nDamage) {
		Explosion();
		// Must come after Explosion, which is what assigns m_nbe.
		m_nbe.ExplosionCollider(true);
		Vector3 v3Pos = m_traCache.position;
		v3Pos.z = 0;
		m_traCache.position = v3Pos;
		m_im.CoinDequeue(m_traCache.position, false, 0);
		m_gpu.AddScore(1);
	}

	/// <summary>
	/// 怪物出玻璃區域直接爆炸
	/// </summary>
	private void MonsterOut () {
		Explosion();
		m_nbe.ExplosionCollider(false);
	}

	/// <summary>
	/// 技能清場
	/// </summary>
	private void SkillKill () {
		Explosion();
		m_nbe.ExplosionCollider(false);
		Vector3 v3Pos = m_traCache.position;
		v3Pos.z = 0;
		m_traCache.position = v3Pos;
		m_im.CoinDequeue(m_traCache.position, false, 0);
		m_gpu.AddScore(1);
	}

	/// <summary>
	/// 自殺計時
	/// </summary>
	private IEnumerator Suicide () {
		m_objWarn.SetActive(true);
		yield return new WaitForSeconds(1f);
		m_labReciprocal.text = "2";
		yield return new WaitForSeconds(1f);
		m_labReciprocal.text = "1";
		yield return new WaitForSeconds(1f);
		Explosion();
		m_objWarn.SetActive(false);
		m_nbe.ExplosionCollider(true);
	}

	public void OnPlayEnd (int nWhichOne) {}

	/// <summary>
	/// 女神降臨
	/// </summary>
	private void GoddessBomb () {
		m_colliderCache.enabled = false;
		// The label exists only after movement ends, so a bomb removed mid-flight has none to
		// return.
		if (m_objNum3D != null) {
			m_ndm.Num3DEnqueue(m_objNum3D);
		}
		m_objWarn.SetActive(false);
		MainManage.GetBulletManage().EnemyBulletsRemove(m_objCache);
		m_mm.NormalBombEnqueue(m_objCache);
	}

}
