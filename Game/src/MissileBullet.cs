/*
 * A player homing missile with two launch paths. Move drops it 2 units while it drifts sideways,
 * then fires it along its negative up axis and re-aims it at a random live monster every 0.2 s.
 * ShowMissileAnimation instead grows it fivefold over about a second, with sounds, before
 * shooting. Any trigger except a monster bullet or skill ends it, damaging active monsters and
 * bosses first. DestroyBullet resets the transform and returns it to the missile pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MissileBullet : BaseBullet,TextureAnimationCallBack
{
	private Transform m_traTarget;//追踪的目标
	
	private EffectManage m_em;
	private MonsterManage m_mm;
	private int m_nDamage = 1;
	private int m_nLeft = 1;
	public Transform m_traMissile;
	public MeshRenderer m_mrCache;
	
	private DamageData m_dd = new DamageData();
	
	/// <summary>
	/// Awakes the child.
	/// </summary>
	protected override void ChildAwake()
	{
		m_dd.m_strType = "MissileBullet";
		m_em = MainManage.GetEffectManage();
		m_mm = MainManage.GetMonsterManage();
		m_mrCache.material = m_bm.GetMissileBulletMaterial();
	}
	
	private void SetDamage(int nDamage)
	{
		this.m_nDamage = nDamage;
	}
	
	/// <summary>
	/// m_nLeft sets the sign of the sideways drift in Move: 1 moves toward negative x, and -1
	/// toward positive x.
	/// </summary>
	public void SetLeftOrRight(bool bLeft)
	{
		if(bLeft)
		{
			m_nLeft = 1;
		}
		else
		{
			m_nLeft = -1;
		}			
	}
	
	protected override IEnumerator Move()
	{	
		StartCoroutine(MissileRotate());
		// The descent runs at 4 units/s down and 2 units/s sideways, so the 2-unit drop takes
		// about half a second and shifts x by about 1 unit.
		float fY = m_traCache.position.y - 2f;
		Vector3 v3Temp = m_traCache.position;
		//第一段：火箭向下并往左右偏移
		while(v3Temp.y > fY)
		{
			v3Temp.y -= (Time.deltaTime * 4f);
			v3Temp.x -= (Time.deltaTime * m_nLeft * 2f);
			m_traCache.position = v3Temp;
			yield return null;
		}
		
		//第二段：火箭找目标
		StartCoroutine(MissileShoot());
		GetTarget();
		// With no monsters alive the missile keeps flying straight through MissileShoot and never
		// homes.
		if(m_traTarget != null)
		{		
			StartCoroutine(MissileFollow());//导弹追踪
		}
	}
	
	public void ShowMissileAnimation()
	{
		StartCoroutine(MissileRotate());
		StartCoroutine("KillMySelf");
		StartCoroutine(MissileAnimation());
	}

	IEnumerator MissileAnimation()
	{
		MainManage.GetAudioManage().PlayShowMissileOneSound();
		
		Vector3 v3To = m_traCache.localScale * 5f;
		Vector3 v3Form = m_traCache.localScale;
		float percent = 0f;
		// percent advances by real seconds, so the scale-up lasts about one second and ends at
		// five times the starting scale.
		while (percent < 1f)
		{
			percent += Time.deltaTime;
			m_traCache.localScale = Vector3.Lerp(v3Form,v3To,percent);
			yield return null;
		}
		MainManage.GetAudioManage().PlayShowMissileTwoSound();
		StartCoroutine(MissileShoot());
	}
	
	/// <summary>
	/// Missiles the rotate.
	/// </summary>
	IEnumerator MissileRotate()
	{
		while(true)
		{
			m_traMissile.Rotate(Vector3.up,Time.deltaTime * 500f);
			yield return null;
		}
	}
	
	/// <summary>
	/// Missiles the shoot.
	/// </summary>
	IEnumerator MissileShoot()
	{
		while(true)
		{
			this.m_traCache.Translate(-m_traCache.up * 15f * Time.deltaTime);
			yield return null;
		}
	}
	
	/// <summary>
	/// Gets the target.
	/// </summary>
	private void GetTarget()
	{
		if(m_mm.m_curMonsters.Count > 0)
		{
			// Integer Random.Range excludes the maximum, so the index runs from 0 to Count-1.
			int nIndex = UnityEngine.Random.Range(0,m_mm.m_curMonsters.Count);
			m_traTarget = m_mm.m_curMonsters[nIndex];	
		}
		else
		{
			m_traTarget = null;
		}
	}
	
	/// <summary>
	/// Missiles the follow.
	/// </summary>
	IEnumerator MissileFollow()
	{		
		Vector3 v3Target = Vector3.zero;
		// The loop ends only when GetTarget finds no monsters. A target that has left
		// m_curMonsters triggers a new pick instead of a turn. The target's z is flattened to 0 so
		// that depth does not affect the aim.
		while(m_traTarget != null)
		{	
			if(!m_mm.m_curMonsters.Contains(m_traTarget))
			{
				GetTarget();
			}
			else
			{				
				v3Target = m_traTarget.position;
				v3Target.z = 0;
				this.m_traCache.LookAt(v3Target,m_traCache.up);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name='other'>
	/// Other.
	/// </param>
	protected override void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("MonsterBullet") || other.CompareTag("MonsterSkill"))
		{
			return;
		}
		else if(other.CompareTag("Monster") || other.CompareTag("Boss"))
		{
			if(other.gameObject.activeSelf)
			{
				m_em.PlayerBulletEffectDequeue(m_traCache.position,Vector3.one);
				MainManage.GetAudioManage().PlayMissileBulletHitSound();
				m_dd.m_nDamage = m_nDamage;
				other.SendMessageUpwards("Damage",m_dd,SendMessageOptions.DontRequireReceiver);
			}			
		}
		// This is reached for every collider except monster bullets and skills, so the missile is
		// used up even by things it does not damage.
		StopCoroutine("KillMySelf");
		DestroyBullet();
	}
	

	/// <summary>
	/// Recovers the bullet.
	/// </summary>
	protected override void DestroyBullet()
	{
		m_objCache.SetActive(false);
		m_traCache.parent = m_bm.GetTransform();
		m_traCache.localPosition = Vector3.zero;
		m_traCache.eulerAngles = new Vector3(-90,0,0);
		m_traCache.parent = m_bm.GetTransform();
		m_bm.MissileBulletEnqueue(m_objCache);
	}
	
	private void BulletDestroy()
	{
		StopCoroutine("KillMySelf");
		DestroyBullet();
	}

	public void OnPlayEnd(int nWhichOne)
	{
	}
}
