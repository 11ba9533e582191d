/*
 * A boss bullet that tweens to a target point in half a second, then spreads its three sub-bullets
 * to the corners of a triangle, turns on the lightning objects and spins while falling at m_speed.
 * SetTargetPoint must be called before Move starts. DestroyBullet acts once per flight: it removes
 * the bullet from the enemy list, then after 0.1 s resets the children and returns it to its pool.
 */
using UnityEngine;
using System.Collections;

public class TriangleLightningBullet : BaseBullet
{
	
	
	private Vector3 m_v3TargetPoint  = Vector3.zero;
	
	bool m_bCanDestroy;
	
	private Vector3[] m_v3Points = new Vector3[3];
	
	public Transform m_traRotate;
	
	public Transform[] m_traBulletsTexture;
	
	public MeshRenderer[] m_mrBullets;
	
	public GameObject[] m_objBullets;
	
	private Transform[] m_traBullets = new Transform[3];
	
	public GameObject[] m_objLightnings;

	protected override void ChildAwake()
	{
		// These are the corners of an equilateral triangle with side 2, centred on the origin:
		// 0.577 and 1.154 are one third and two thirds of its height, 1.732.
		m_v3Points[0] = new Vector3(-1f, -0.577f, 0);
		m_v3Points[1] = new Vector3(1f, -0.577f, 0);
		m_v3Points[2] = new Vector3(0, 1.154f, 0);
		for (int i = 0; i < m_objBullets.Length; i++)
		{
			m_traBullets[i] = m_objBullets[i].transform;
		}
	}
	
	private void OnEnable()
	{
		for (int i = 0; i < m_mrBullets.Length; i++)
		{
			// Disabling the object stops its coroutines, so each time it is enabled again the
			// renderers take the manager's boss bullet material and the texture spin restarts.
			m_mrBullets[i].sharedMaterial = m_bm.GetBossBulleMaterial();	
		}
		StartCoroutine(RotateBullet());
	}

	IEnumerator RotateBullet()
	{
		while (true)
		{
			m_traBulletsTexture[0].Rotate(Vector3.up * 500f * Time.deltaTime,Space.World);
			m_traBulletsTexture[1].Rotate(Vector3.up * 500f * Time.deltaTime,Space.World);
			m_traBulletsTexture[2].Rotate(Vector3.up * 500f * Time.deltaTime,Space.World);
			yield return null;
		}
	}
	
	/// <summary>
	/// Sets the target point.
	/// </summary>
	/// <param name='v3TargetPoint'>
	/// V3.
	/// </param>
	public void SetTargetPoint(Vector3 v3TargetPoint)
	{
		m_v3TargetPoint = v3TargetPoint;
	}	
	
	/// <summary>
	/// Moves this instance.
	/// </summary>
	protected override IEnumerator Move()
	{
		
		m_bCanDestroy = true;
		iTween.MoveTo(m_objCache,iTween.Hash("time",0.5f,"position",m_v3TargetPoint,"easetype",iTween.EaseType.linear));
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(Evolve());
		
		Vector3 v3TempPos = m_traCache.position;
		while(true)
		{
			//按 角度和时间 移动
			v3TempPos.y -= Time.deltaTime * m_speed;
			m_traCache.position = v3TempPos;
			yield return null;
		}
	}
	
	private IEnumerator Evolve()
	{
		Vector3 v3TargetAngles = Vector3.one * -90;
		for (int i = 0; i < m_objBullets.Length; i++)
		{
			// Starting at -90 and adding 120 per child gives x angles of 30, 150 and 270, one
			// orientation per corner, while y and z stay at -90.
			v3TargetAngles.x += 120;
			m_traBullets[i].localEulerAngles = v3TargetAngles;
			TweenPosition.Begin(m_objBullets[i],0.5f,m_v3Points[i]);
		}
		yield return new WaitForSeconds(0.5f);
		
		for (int i = 0; i < m_objLightnings.Length; i++)
		{
			m_objLightnings[i].SetActive(true);
		}
		float fRotateSpeed = UnityEngine.Random.Range(100,200);
		while(true)
		{
			m_traRotate.Rotate(Vector3.forward* fRotateSpeed * Time.deltaTime);
			yield return null;
		}
	}
	
	IEnumerator DestroySkill()
	{
		yield return new WaitForSeconds(0.1f);
		for (int i = 0; i < m_objBullets.Length; i++)
		{
			m_objLightnings[i].SetActive(false);
			m_traBullets[i].localPosition = Vector3.zero;
		}
		m_traRotate.localEulerAngles = Vector3.zero;
		m_objCache.SetActive(false);
		m_bm.TriangleLightningBulletEnqueue(m_objCache);
	}

	protected override void DestroyBullet()
	{
		// m_bCanDestroy is set only when Move starts, so a destroy before launch, or a repeat
		// during the 0.1 s delay, is ignored.
		if(m_bCanDestroy)
		{
			m_bCanDestroy = false;
			m_bm.EnemyBulletsRemove(m_objCache);
			StartCoroutine(DestroySkill());
		}
	}
}
