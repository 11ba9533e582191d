/*
 * A pooled enemy bullet driven by MonsterBulletData. Init subscribes to the drop system's fast and
 * normal events, applies the data's texture animation, tail, collider size and spin, and starts
 * movement plus the coroutine named KillMySelf. DestroyBullet unsubscribes, resets the transform,
 * restores the default data and returns the object to the monster bullet pool. Any custom m_mbd
 * therefore has to be assigned before each Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 怪物子弹
/// </summary>
public class MonsterBullet : BaseBullet
{
	#region member
	/// <summary>
	/// 怪物子弹的数据
	/// </summary>
	public MonsterBulletData m_mbd = new MonsterBulletData();
	
	private bool m_bIsFast;
	
	private float m_fChangeSpeed = 1f;
	
	private Vector3 m_v3EulerAngles = Vector3.zero;
	
	public Transform m_traTexture;
	
	public UVAnimation m_uv;
	
	public BoxCollider m_colliderCache;
	
	public GameObject m_objTail;
	public ParticleSystem m_psTail;
	#endregion

	#region new  method
	public override void Init()
	{
		m_fChangeSpeed = 1f;
		m_bIsFast = false;
		MainManage.GetGetdrop().fast += Fast;
		MainManage.GetGetdrop().normal += Normal;
		// If the speed-up is already active when the bullet spawns, it has missed the fast event,
		// so the speed change is applied immediately here.
		if (MainManage.GetGetdrop().IsFast())
			Fast();
		GetBulletData();
		StartCoroutine(Move());
		StartCoroutine("KillMySelf");
	}
	
	void GetBulletData()
	{
		// With more than one texture index the tiles play as an animation; otherwise a single tile
		// is shown.
		if(m_mbd.m_textureIndexs.Length > 1)
		{
			m_uv.ShowPartAnimation(m_mbd.m_textureIndexs,true,0.5f);
		}	
		else
		{
			m_uv.ShowSingle(m_mbd.m_textureIndexs);
		}
		m_objTail.SetActive(m_mbd.m_bHaveTail);
		
		m_colliderCache.size = m_mbd.m_v3ColliderSize;
		m_psTail.startColor = m_mbd.m_colorTail;
		
		if(m_mbd.m_bRotate)
		{
			StartCoroutine(BulletRotate());
		}
	}
	#endregion
	
	#region override

	protected override void ChildAwake()
	{
		m_v3EulerAngles = m_traCache.localEulerAngles;
		m_mbd = new MonsterBulletData(){m_fSpeed = 4f,m_textureIndexs = new Vector2[]{new Vector2(1,4)},m_v3ColliderSize = Vector3.one * 0.25f};
	}
	/// <summary>
	/// 移动
	/// </summary>
	protected override IEnumerator Move()
	{
		while(true)
		{
			//按 角度和时间 移动
			this.m_traCache.Translate(this.m_traCache.up * Time.deltaTime * m_mbd.m_fSpeed * m_fChangeSpeed);
			yield return null;
		}
	}
	
	/// <summary>
	/// 子弹自转
	/// </summary>
	/// <returns>
	/// The rotate.
	/// </returns>
	IEnumerator BulletRotate()
	{
		while(true)
		{
			m_traTexture.Rotate(Vector3.up * -500f * Time.deltaTime * m_fChangeSpeed,Space.World);
			yield return null;
		}
	}
	
	public virtual void Fast()
	{
		// m_bIsFast makes Fast and Normal idempotent, so repeated events keep the multiplier at 1
		// or 3 instead of compounding to 9 or 1/3.
		if (!m_bIsFast)
		{
			m_bIsFast = true;
			m_fChangeSpeed *= 3f;
		}
	}

	public virtual void Normal()
	{
		if (m_bIsFast)
		{
			m_bIsFast = false;
			m_fChangeSpeed /= 3f;
		}
	}
	/// <summary>
	/// 摧毁子弹，并且放入PoolLib里面
	/// </summary>
	protected override void DestroyBullet()
	{
		// Init subscribes again on every reuse, so unsubscribing here stops pooled, inactive
		// bullets from reacting to speed changes and stops handlers from piling up.
		MainManage.GetGetdrop().fast -= Fast;
		MainManage.GetGetdrop().normal -= Normal;

		MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position,Vector3.one);
		
		m_traCache.parent = m_bm.GetTransform();
		
		m_traCache.localPosition = Vector3.zero;
		m_traCache.localEulerAngles = m_v3EulerAngles;
		m_traTexture.localEulerAngles = new Vector3(0,180, 0);
		m_objCache.SetActive(false);
		m_mbd = new MonsterBulletData(){m_fSpeed = 4f,m_textureIndexs = new Vector2[]{new Vector2(1,4)},m_v3ColliderSize = Vector3.one * 0.25f};
		m_bm.EnemyBulletsRemove(m_objCache);
		m_bm.MonsterBulletEnqueue(m_objCache);
	}
	
	private void BulletDestroy()
	{
		StopCoroutine("KillMySelf");
		DestroyBullet();
	}
	
	#endregion
	
}
