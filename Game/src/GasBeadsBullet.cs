/*
 * An enemy bullet that moves along its up axis every frame and can be sent onto a random curve
 * that later steers it toward the player. Curve turns it, shows the tail and starts LookAtPlayer.
 * DestroyBullet undoes the tail and transform changes and puts the object back in the manager's
 * gas-bead pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GasBeadsBullet : BaseBullet
{
	public GameObject m_objTail;
	
	/// <summary>
	/// Moves this instance.
	/// </summary>
	protected override IEnumerator Move()
	{
		while (true)
		{
			//按 角度和时间 移动
			this.m_traCache.Translate(this.m_traCache.up * Time.deltaTime * this.m_speed);
			yield return null;
		}
	}	
	public void Curve()
	{	
		int nDir = UnityEngine.Random.Range(0,2) == 0 ? 1 : -1;
		// Integer Random.Range excludes the maximum, so the turn is 130 to 169 degrees, to the
		// left or right depending on nDir.
		float fTo = UnityEngine.Random.Range(130,170) * nDir;
		 this.m_traCache.Rotate(Vector3.up * fTo);
		m_objTail.SetActive(true);
		StartCoroutine(LookAtPlayer(fTo));
	}
	
	IEnumerator LookAtPlayer(float fFrom)
	{
		yield return new WaitForSeconds(0.5f);
		Vector3 v3Target = MainManage.GetPlayer().position;
		float fTo = 90 - Mathf.Atan2((this.m_traCache.position.y - v3Target.y),(v3Target.x - this.m_traCache.position.x)) * Mathf.Rad2Deg;
		float fTarget = fTo - fFrom;
		float fTime = 0;
		// fTime climbs at twice real time, so this half-second phase adds about fTarget degrees in
		// total. The next phase then aims straight at the player for one more second.
		while(fTime < 1f)
		{
			fTime += Time.deltaTime*2f;
			this.m_traCache.Rotate(Vector3.up * fTarget * Time.deltaTime*2f);
			yield return null;
		}
		while(fTime < 2f)
		{
			fTime += Time.deltaTime;
			this.m_traCache.LookAt(MainManage.GetPlayer(),MainManage.GetPlayer().forward);
			yield return null;
		}
	}

	protected override void DestroyBullet()
	{		
		MainManage.GetEffectManage().PlayerBulletEffectDequeue(m_traCache.position,Vector3.one);
		m_objCache.SetActive(false);
		m_objTail.SetActive(false);
		m_traCache.localPosition = Vector3.zero;
		m_traCache.eulerAngles = new Vector3(90f,0f,0f);
		m_bm.EnemyBulletsRemove(m_objCache);
		m_bm.GasBeadBulletEnqueue(m_objCache);
	}
	
	void BulletDestroy()
	{
		StopCoroutine("KillMySelf");
		DestroyBullet();
	}
}
