/*
 * A homing enemy projectile. After Init gives it its timings and home parent, it turns toward the
 * player for m_fFollowTime seconds while moving forward at 5 units per second. It keeps moving for
 * five seconds beyond that, then reattaches to its parent and deactivates. Touching the player
 * character bans player fire for m_fStopFireTime seconds and ends the bullet early.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class MagicBullet : MonoBehaviour {
	
	public GameObject m_objTail;
	
	/// <summary>
	/// The m_ps effect.
	/// </summary>
	public ParticleSystem m_psEffect;
	
	#region private variable
	/// <summary>
	/// The m_tra cache.
	/// </summary>
	private Transform m_traCache;
	
	private Transform m_traParent;
	
	/// <summary>
	/// The m_obj cache.
	/// </summary>
	private GameObject m_objCache;
	
	private float m_fFollowTime = 1f;
	
	private float m_fStopFireTime = 3f;
	
	#endregion

	#region Init and Awake

	// Use this for initialization
	void Start () {
		// The coroutines and RecoverBullet depend on these cached references.
		m_traCache = this.transform;
		m_objCache = this.gameObject;
	}

	#endregion
	
	#region Init
	public void Init(float fFollowTime,float fStopFireTime,Transform traParent){		
		m_fFollowTime = fFollowTime;
		m_fStopFireTime = fStopFireTime;
		m_traParent = traParent;
		m_objTail.SetActive(true);
		StartCoroutine(Follow());
		StartCoroutine(Shoot());	
	}
	#endregion
	
	#region Coroutine
	/// <summary>
	/// Follow this instance.
	/// </summary>
	private IEnumerator Follow()
	{
		float fTime = 0f;
		while(fTime < m_fFollowTime)
		{
			fTime += Time.deltaTime;
			this.m_traCache.LookAt(MainManage.GetPlayer(),m_traCache.up);
			yield return null;
		}
	}
	
	/// <summary>
	/// Shoot this instance.
	/// </summary>
	private IEnumerator Shoot()
	{
		float fTime = 0f;
		// Shoot runs alongside Follow, so the bullet keeps flying five seconds past the end of
		// homing. With a follow time of 1 s, for example, it is recovered after about 6 s.
		while(fTime < m_fFollowTime + 5f)
		{
			fTime += Time.deltaTime;
			this.m_traCache.Translate(Vector3.forward * Time.deltaTime * 5f);
			yield return null;
		}
		
		RecoverBullet();
	}
	#endregion
	
	#region UnityEvent
	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Character"))
		{
			MainManage.GetPlayerAI().BanFire(m_fStopFireTime);
			RecoverBullet();
		}
	}
	#endregion

	#region Other methods
	private void SkillKill()
	{
		RecoverBullet();
	}
		
	/// <summary>
	/// Recovers the bullet.
	/// </summary>
	private void RecoverBullet()
	{
		m_psEffect.Clear();
		m_objTail.SetActive(false);		
		m_traCache.parent = m_traParent;
		m_objCache.SetActive(false);
	}
	#endregion
}
